namespace GiftClient
{
    /// <summary>The game server calls of the app's bonus windows.</summary>
    public static class Client
    {
        /// <summary>The coins for rating the app, paid once per user.</summary>
        public static void GetLikeBonus(RequestSuccess<GetLikeBonusAPIOutput> onSuccess, RequestFail onFail)
        {
            new GiftClientRequest<GetLikeBonusAPIOperation, GetLikeBonusAPIInput, GetLikeBonusAPIOutput>().Request(onSuccess, onFail);
        }

        /// <summary>The gift grab round of the day: the hearts and every stage's four rewards.</summary>
        public static void GiftGrabRefreshStatus(RequestSuccess<GiftGrabRefreshStatusAPIOutput> onSuccess, RequestFail onFail)
        {
            new GiftClientRequest<GiftGrabRefreshStatusAPIOperation, GiftGrabRefreshStatusAPIInput, GiftGrabRefreshStatusAPIOutput>().Request(onSuccess, onFail);
        }

        /// <summary>Ends the round: keeps what the stages up to the finished one won (none at 0).</summary>
        public static void GiftGrabGetReward(GiftGrabGetRewardAPIInput input, RequestSuccess<GiftGrabGetRewardAPIOutput> onSuccess, RequestFail onFail)
        {
            GiftClientRequest<GiftGrabGetRewardAPIOperation, GiftGrabGetRewardAPIInput, GiftGrabGetRewardAPIOutput> request = new GiftClientRequest<GiftGrabGetRewardAPIOperation, GiftGrabGetRewardAPIInput, GiftGrabGetRewardAPIOutput>();
            request.API.input = input;
            request.Request(onSuccess, onFail);
        }
    }

    public class GetLikeBonusAPIOperation : GiftAPIOperation
    {
        public GetLikeBonusAPIOperation()
        {
            method = "POST";
            route = "/bonus/like_bonus/" + Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id;
        }
    }

    public class GetLikeBonusAPIInput : GiftAPIInput
    {
    }

    public class GetLikeBonusAPIOutput
    {
        public int reward;
    }
}
