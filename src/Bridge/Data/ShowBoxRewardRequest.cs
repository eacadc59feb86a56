/*
 * Box style and reward list passed to the native showBoxRewardDialog call.
 */
using GiftCore;

namespace Bridge.Data
{
    public class ShowBoxRewardRequest : BaseRequest
    {
        public string box_style;
        public string reward_list;
    }
}
