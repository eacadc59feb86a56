namespace GiftClient
{
    /// <summary>One API of the game server: its HTTP method and its route.</summary>
    public class GiftAPIOperation
    {
        public string method;
        public string route;
    }

    /// <summary>The body of an API call; its fields are sent as a JSON object.</summary>
    public class GiftAPIInput
    {
    }

    /// <summary>An operation with its input, as a request sends it.</summary>
    public class GiftAPI<TOperation, TInput> where TOperation : GiftAPIOperation, new() where TInput : GiftAPIInput, new()
    {
        public TOperation operation = new TOperation();
        public TInput input = new TInput();
    }

    public delegate void RequestSuccess<T>(T output);

    public delegate void RequestFail(GiftUnityNetwork.NetworkError error);

    public delegate void LogNetworkEvent(string eventId, string key, string value);
}
