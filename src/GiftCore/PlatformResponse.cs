namespace GiftCore
{
    public delegate void Callback(PlatformResponse platformResponse);

    /// <summary>
    /// Native's answer to a bridge call: meta.code 0 is success, and data holds the answer's JSON
    /// text.
    /// </summary>
    public class PlatformResponse
    {
        public Meta meta;
        public string data;
    }

    public class Meta
    {
        public int code;
        public string error_message;
    }
}
