/*
 * POST refresh_status operation with an empty input; the route appends the current user's id when
 * the operation is constructed.
 */
using GiftClient;

namespace NorsaRia.Scripts.Bridge.APIOperation
{
    public class RefreshGameCenterOperation : GiftAPIOperation
    {
        public RefreshGameCenterOperation()
        {
            method = "POST";
            route = "/game_center/refresh_status/" + Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id;
        }
    }
    public class RefreshGameCenterInput : GiftAPIInput
    {

    }
}
