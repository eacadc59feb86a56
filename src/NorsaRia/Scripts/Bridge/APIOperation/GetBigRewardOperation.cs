/*
 * POST get_big_reward operation with an empty input; the route ends with the current user's id,
 * read at construction.
 */
using GiftClient;

namespace NorsaRia.Scripts.Bridge.APIOperation
{
    public class GetBigRewardOperation : GiftAPIOperation
    {
        public GetBigRewardOperation()
        {
            method = "POST";
            route = "/game_center/get_big_reward/" + Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id;
        }
    }

    public class GetBigRewardInput : GiftAPIInput
    {

    }
}
