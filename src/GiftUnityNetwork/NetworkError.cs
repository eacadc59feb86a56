namespace GiftUnityNetwork
{
    /// <summary>Why a game server request failed: the server's error code and message, or no answer.</summary>
    public class NetworkError
    {
        public int code;
        public string message;
    }
}
