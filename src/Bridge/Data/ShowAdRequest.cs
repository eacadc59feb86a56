/*
 * Reward source, count and big-win flag; CommonController.showReward turns these into a reward
 * window.
 */
using System;
using GiftCore;

namespace Bridge.Data
{
    [Serializable]
    public class ShowAdRequest : BaseRequest
    {
        public string reward_from;
        public int reward_count;
        public bool is_big_win;
    }
}
