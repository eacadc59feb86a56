using System.Collections.Generic;

namespace GiftClient
{
    public class GiftGrabRefreshStatusAPIOperation : GiftAPIOperation
    {
        public GiftGrabRefreshStatusAPIOperation()
        {
            method = "POST";
            route = "/gift_grab/refresh_status/" + Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id;
        }
    }

    public class GiftGrabRefreshStatusAPIInput : GiftAPIInput
    {
    }

    /// <summary>The hearts to play on with, and the stages in order, the last a super jackpot.</summary>
    public class GiftGrabRefreshStatusAPIOutput
    {
        public int heart_count;
        public List<GiftGrabStageReward> stage_reward_sequence;
    }

    /// <summary>One stage: its four rewards, one of them hit.</summary>
    public class GiftGrabStageReward
    {
        public string stage_index;
        public bool jackpot;
        public bool super_jackpot;
        public List<GiftGrabSingleStageReward> reward_list;
    }

    /// <summary>A box's reward: its type (cross, coin, heart, card) and amount; hit is the one the tap gets.</summary>
    public class GiftGrabSingleStageReward
    {
        public bool hit;
        public string reward_type;
        public string reward;
    }

    public class GiftGrabGetRewardAPIOperation : GiftAPIOperation
    {
        public GiftGrabGetRewardAPIOperation()
        {
            method = "POST";
            route = "/gift_grab/get_reward/" + Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id;
        }
    }

    public class GiftGrabGetRewardAPIInput : GiftAPIInput
    {
        public int finished_stage_index;
        public int used_heart_count;
    }

    public class GiftGrabGetRewardAPIOutput
    {
        public GiftUserInfo user;
    }
}
