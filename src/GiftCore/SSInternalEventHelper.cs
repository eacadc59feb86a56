using System;

namespace GiftCore
{
    /// <summary>
    /// Where the app's internal events go: AppUnityBridge routes them to native.
    /// </summary>
    public class SSInternalEventHelper : Singleton<SSInternalEventHelper>
    {
        public Action<string, string, string> EventLogger;
    }
}
