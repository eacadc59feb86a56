using UnityEngine;

namespace GiftClient
{
    /// <summary>
    /// Where the game server is: the asset Configs/GiftClientSetting gives its base address, which
    /// the start may point elsewhere.
    /// </summary>
    public class GiftClientSetting : ScriptableObject
    {
        public const string ASSET = "Configs/GiftClientSetting";

        public string base_url;

        private static string _baseUrl;

        public static string BaseUrl
        {
            get
            {
                if (_baseUrl == null)
                {
                    _baseUrl = Resources.Load<GiftClientSetting>(ASSET).base_url;
                }
                return _baseUrl;
            }
            set { _baseUrl = value; }
        }
    }
}
