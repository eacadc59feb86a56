/*
 * Shows a GDPR dialog once to users whose country is in the remote-config list, and logs show,
 * confirm and cancel events. Start requires that no gdpr_operation key is saved and that the
 * config exists, is enabled and lists countries. The key is saved before the dialog opens, so the
 * dialog is not offered again even if the user never answers.
 */
using System;
using GiftClient;
using GiftCore.General;
using SylaLio.UnityG3Core.GoodUser;
using Jalsarix.GDPR;
using UnityEngine;

namespace SylaLio.UnityG3Core.GoodUser.GoodUserNormalCode.Script
{
    public class Gdpr_BackUp : MonoBehaviour
    {
        void Start()
        {
            GdprConfig gdpr = Singleton<GiftConfigCache>.Instance.RemoteConfig.misc_config.gdpr_config;
            if (!PlayerPrefs.HasKey("gdpr_operation") && gdpr != null && gdpr.enable && !String.IsNullOrEmpty(gdpr.country_list)) {
                string[] countries = gdpr.country_list.Split(',');
                string country_code = Singleton<GiftUserInfoCache>.Instance.CurrentUser.country_code;
                // Entries are compared exactly, so the list must hold upper-case codes with no
                // spaces. For example, "DE,FR" matches a user code "fr", but "DE, FR" never
                // matches FR.
                string upper = country_code.ToUpper();
                if (Array.Exists(countries, element => {
                    return element.Equals(upper);
                })) {
                    PlayerPrefs.SetInt("gdpr_operation", 1);
                            PlayerPrefs.Save();
                    BaseCore.Singleton.MonoSingleton<AppUnityBridge>.Instance.OnEvent("gdpr", Singleton<GiftUserInfoCache>.Instance.CurrentUser.ut, "show");
                    new GDPRManager().Show(gdpr.privacy_url, () => {
                        BaseCore.Singleton.MonoSingleton<AppUnityBridge>.Instance.OnEvent("gdpr", Singleton<GiftUserInfoCache>.Instance.CurrentUser.ut, "confirm");
                    }, () => {
                        BaseCore.Singleton.MonoSingleton<AppUnityBridge>.Instance.OnEvent("gdpr", Singleton<GiftUserInfoCache>.Instance.CurrentUser.ut, "cancel");
                    });
                }
            }
        }
    }
}
