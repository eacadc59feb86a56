/*
 * Non-cancelable pop-up that reports coins received. ShowWindow passes its DataGetCoinsInfo
 * context to initView, which shows either the reward block with an animated coin or the no-reward
 * block, then binds the button. Pressing the button shows an ad after the reward; when the ad
 * closes, the window pops navigation, runs the caller's callback and destroys itself.
 */
using View.Data;
using DG.Tweening;
using GiftUtils;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;

namespace View.Window
{
    public class UIGetCoinsWindow : UIWindowBase
    {
        public UILabel coinsFrom, coinsAmout;
        private DataGetCoinsInfo _dataGetCoinsInfo;
        //没获得金币
        public GameObject rewardsBlock, noRewardsBlock;

        public GameObject coolButton;

        public UILabel buttonLabel;
        

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Get_Coins;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            initView(contextData as DataGetCoinsInfo);
        }

        private void initView(DataGetCoinsInfo gameGetCoins)
        {
            _dataGetCoinsInfo = gameGetCoins;
            // A zero or negative amount shows the no-reward block with an "OK" label. A positive
            // amount, for example 50, shows the source, "x 50" and "Cool".
            if (gameGetCoins.coinsAmout <= 0)
            {
                rewardsBlock.SetActive(false);
                noRewardsBlock.SetActive(true);
                buttonLabel.text = "OK";
                
            }
            else
            { 
                rewardsBlock.SetActive(true);
                noRewardsBlock.SetActive(false);
                buttonLabel.text = "Cool";
                
                coinsFrom.text = gameGetCoins.coinsFrom;
                coinsAmout.text = "x " + gameGetCoins.coinsAmout;
                // Finds the coin by the name "Coin" across the scene, so an object with that name
                // must exist. The coin starts at zero scale, follows a 0.7 s curved path through
                // three points and grows to 1.1 over 1 s.
                Transform coinTransform = GameObject.Find("Coin").transform;
                coinTransform.localScale = new Vector3(0, 0, 1);
                DOTween.Sequence().Append(coinTransform.DOLocalPath(new [] {new Vector3(0, -600), new Vector3(0, 600), new Vector3(0, 300)}, 0.7f, PathType.CatmullRom, PathMode.Full3D, 10)).
                    Join(coinTransform.DOScale(1.1f, 1f));
            }
            // Assigned with =, so showing the window again replaces the click handler instead of
            // stacking another.
            UIEventListener.Get(coolButton).onClick = OnCoolBtnClicked;
        }
        

        public void OnCoolBtnClicked(GameObject o)
        {
            GiftAdsShowManager.Instance.ShowAdAfterReward(_dataGetCoinsInfo.coinsFrom,doWhenAdClosed);
        }
        private void doWhenAdClosed()
        {
            UICenterMasterManager.Instance.PopNavigationWindow(null);
            if (_dataGetCoinsInfo.doWhenWindowClosed != null)
            {
                _dataGetCoinsInfo.doWhenWindowClosed();
            }
            NGUITools.DestroyImmediate(this.gameObject);
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
            Cancelable = false;
        }
    }
}
