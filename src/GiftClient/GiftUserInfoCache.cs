using LitJson;
using UnityEngine;

namespace GiftClient
{
    /// <summary>
    /// The logged-in user, kept in PlayerPrefs so the next launch logs in as the same user.
    /// </summary>
    public class GiftUserInfoCache : Singleton<GiftUserInfoCache>
    {
        private const string PREFS_KEY = "gift_user_info";

        private GiftUserInfo _currentUser;

        public GiftUserInfo CurrentUser
        {
            get
            {
                if (_currentUser == null && PlayerPrefs.HasKey(PREFS_KEY))
                {
                    _currentUser = JsonMapper.ToObject<GiftUserInfo>(PlayerPrefs.GetString(PREFS_KEY));
                }
                return _currentUser;
            }
            set
            {
                _currentUser = value;
                PlayerPrefs.SetString(PREFS_KEY, JsonMapper.ToJson(value));
                PlayerPrefs.Save();
            }
        }

        /// <summary>Forgets the user, here and in the prefs.</summary>
        public void Clear()
        {
            _currentUser = null;
            PlayerPrefs.DeleteKey(PREFS_KEY);
            PlayerPrefs.Save();
        }
    }
}
