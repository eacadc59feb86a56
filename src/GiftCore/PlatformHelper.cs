using System;
using LitJson;
using Native;

namespace GiftCore
{
    /// <summary>
    /// Sends a bridge's calls to the native app: the bridge's name, the method and its arguments as
    /// JSON. A call with a callback gets native's answer later as a PlatformResponse; Call returns
    /// the value native gives at once.
    /// </summary>
    public class PlatformHelper
    {
        private readonly string _bridgeName;

        public PlatformHelper(string bridgeName)
        {
            _bridgeName = bridgeName;
        }

        public void CallNative(string method)
        {
            CallNative(method, null, null);
        }

        public void CallNative(string method, object args)
        {
            CallNative(method, args, null);
        }

        public void CallNative(string method, object args, Callback callback)
        {
            Action<string> answer = null;
            if (callback != null)
            {
                answer = json => callback(JsonMapper.ToObject<PlatformResponse>(json));
            }
            NativeApp.Call(_bridgeName, method, Json(args), answer);
        }

        public T Call<T>(string method, object args = null)
        {
            string value = NativeApp.Call(_bridgeName, method, Json(args), null);
            if (typeof(T) == typeof(string))
            {
                return (T)(object)value;
            }
            return string.IsNullOrEmpty(value) ? default(T) : JsonMapper.ToObject<T>(value);
        }

        private static string Json(object args)
        {
            if (args is string || (args != null && args.GetType().IsPrimitive))
            {
                // JSON has no bare value at the top, so a single value travels as a one-item list.
                args = new object[] { args };
            }
            return args == null ? string.Empty : JsonMapper.ToJson(args);
        }
    }
}
