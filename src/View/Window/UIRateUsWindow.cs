/*
 * Rate-us pop-up with a bonus. ShowWindow takes the bonus text and callback from a DataRateUs
 * context, and Start writes that text into the labels named Title and Message. OK opens the app's
 * store page and sets hasJumpToStore. When the app regains focus, the window requests the like
 * bonus once, closes, and passes the reward to OnGetLikeBonus.
 */
using System;
using System.Collections.Generic;
using NorsaRia.Scripts.Module.Analysis;
using GiftClient;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;

namespace View.Window
{
    public class UIRateUsWindow : UIWindowBase
    {
        private Dictionary<string, GameObject> _allobjects;

        [HideInInspector]
        public GiftBonusConfig.LikeBonus RateUsInfo;

        /// <summary>
        /// Set by OK and cleared on the next focus gain, so each store visit triggers one bonus
        /// request.
        /// </summary>
        private bool hasJumpToStore;

        public Action<int> OnGetLikeBonus;

        public UIRateUsWindow()
        {
        }

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_RateUs;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
            _allobjects = GameUIUtils.CollectAllGameObjects(gameObject);
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            var rateUsData = contextData as DataRateUs;
            if (rateUsData != null)
            {
                this.RateUsInfo = rateUsData.LikeBonus;
                this.OnGetLikeBonus = rateUsData.OnGetLikeBonus;
            }
        }

        void OnApplicationFocus(bool focusStatus)
        {
            // On failure the flag is already cleared and the window stays open with a toast, so
            // another OK tap is needed to try again.
            if (focusStatus && this.hasJumpToStore)
            {
                this.hasJumpToStore = false;
                ShowNetworkLoading();
                Client.GetLikeBonus(liekBonus =>
                {
                    HideNetworkLoading();
                    UICenterMasterManager.Instance.PopNavigationWindow();
                    if (this.OnGetLikeBonus != null)
                    {
                        OnGetLikeBonus(liekBonus.reward);
                    }
                }, error =>
                {
                    BaseCore.Singleton.MonoSingleton<GiftCore.General.AppUnityBridge>.Instance.showToast(error.code + " : " + error.message);
                    HideNetworkLoading();
                });
            }
        }

        /// <summary>
        /// Needs RateUsInfo, which only ShowWindow sets from a DataRateUs context, and the name
        /// lookup built in InitWindowOnAwake.
        /// </summary>
        private void Start()
        {
            TrackCenter.Instance.OnRateUsIncentiveShow();
            _allobjects["Title"].GetComponent<UILabel>().text = RateUsInfo.title;
            _allobjects["Message"].GetComponent<UILabel>().text = RateUsInfo.message;
        }

        public void OnBtnCloseClick()
        {
            TrackCenter.Instance.OnRateUsIncentiveClose();
            UICenterMasterManager.Instance.PopNavigationWindow();
        }

        public void OnBtnOkClick()
        {
            hasJumpToStore = true;
            // The flag is set even in the editor, where RateToOther does nothing, so regaining
            // focus there still sends the request.
            RateToOther(Application.identifier);
        }

        
        public static void RateToOther(string appPkg)
        {
            if (!Application.isEditor)
            {
                TrackCenter.Instance.OnRateUsIncentiveJumpStore();
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject =
                    uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + appPkg);
                intentObject.Call<AndroidJavaObject>("setData", uriObject);
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
            }
        }
    }
}
