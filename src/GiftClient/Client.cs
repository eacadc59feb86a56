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
