// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): init calls back at once, app
// activation and app events go to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Ignores onHideUnity and authResponse; the real SDK calls onHideUnity when its dialogs
        /// hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: app activated");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? "" : string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("FB: app event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + " {" + values + "}");
        }
    }
}
