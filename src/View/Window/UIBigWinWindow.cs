/*
 * Non-cancelable pop-up that announces a big win. ShowWindow reads a DataBigWin context and either
 * plays a gift-box shake first or goes straight to OnShakeFinished. OnShakeFinished reveals the
 * win panel and activates one holder: the no-ad holder for the starter reward, the ad holder
 * otherwise. Each holder's close callback leads to DoWhenClosed, which pops navigation, runs the
 * caller's callback and destroys the window.
 */
using System.Collections;
using View.Data;
using View.Holder;
using DG.Tweening;
using GiftUtils;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;

namespace View.Window
{
    public class UIBigWinWindow : UIWindowBase
    {
        public GameObject ShakeBox;
        public GameObject BigWinObject;
        /// <summary>
        /// Set by ShowWindow; later steps read it without checks, so the context must be a non-null
        /// DataBigWin.
        /// </summary>
        private DataBigWin _BigWinData;

        // bigwin holder
        public BigWinNoAdHolder _BigWinNoAdHolder;
        public BigWinAdHolder _BigWinAdHolder;

        /// <summary>
        /// Seconds the box shakes before it starts shrinking; InitView waits this long.
        /// </summary>
        public float ShakeTime;

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_BigWin;
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
            Cancelable = false;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            _BigWinData = contextData as DataBigWin;
            if (_BigWinData.needShakeBox)
            {
                StartCoroutine(InitView());
            }
            else
            {
                OnShakeFinished();
            }
        }

        /// <summary>
        /// Shows the box with a sprite chosen by reward source and hides the win panel. After
        /// ShakeTime seconds it scales the box to 0.8 over 1.2 s, then reveals the win.
        /// </summary>
        private IEnumerator InitView()
        {
            //开始摇晃礼盒
            ShakeBox.SetActive(true);
            ShakeBox.GetComponent<UISprite>().spriteName = ResUtils.getWinBoxSpriteByFrom(_BigWinData.rewardFrom);
            BigWinObject.SetActive(false);
            //摇晃结束
            yield return new WaitForSeconds(ShakeTime);
            ShakeBox.transform
            .DOScale(new Vector3(0.8f, 0.8f), 1.2f)
            .OnComplete(OnShakeFinished);
        }

        private void OnShakeFinished()
        {
            ShakeBox.SetActive(false);
            BigWinObject.SetActive(true);
            AudioController.Instance.SoundPlay("big_win");

            // Only the "StarterReward" source uses the holder without ads; every other source uses
            // the ad holder, with an inner ad when requested.
            if (_BigWinData.rewardFrom.Equals("StarterReward"))
            {
                _BigWinNoAdHolder.gameObject.SetActive(true);
                _BigWinNoAdHolder.reward = _BigWinData.reward;
                _BigWinNoAdHolder.rewardFrom = _BigWinData.rewardFrom;
                _BigWinNoAdHolder.doWhenClosed = DoWhenClosed;
            }
            else
            {
                if (_BigWinData.needInnerAd)
                {
                    GiftAdsShowManager.Instance.ShowBigWinAd(_BigWinData.rewardFrom, null);
                }
                _BigWinAdHolder.reward = _BigWinData.reward;
                // Falls back to the coin icon when the context names no icon.
                _BigWinAdHolder.rewardIcon = string.IsNullOrEmpty(_BigWinData.rewardIcon) ? "coin_@3x" : _BigWinData.rewardIcon;
                _BigWinAdHolder.gameObject.SetActive(true);
                // Closing the ad holder also hides the native big-win ad before the shared close
                // steps run.
                _BigWinAdHolder.DoWhenClosed = () =>
                {
                    GiftNativeAdsBridge.Instance._HideBigWinAd();
                    DoWhenClosed();
                };
            }
        }

        /// <summary>
        /// Pops navigation first, then runs the caller's callback if one was given, then destroys
        /// the object immediately.
        /// </summary>
        private void DoWhenClosed()
        {
            UICenterMasterManager.Instance.PopNavigationWindow(null);
            if (_BigWinData.doWhenWindowClosed != null)
            {
                _BigWinData.doWhenWindowClosed();
            }
            NGUITools.DestroyImmediate(this.gameObject);
        }
    }
}
