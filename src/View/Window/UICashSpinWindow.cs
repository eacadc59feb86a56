/*
 * Prize-wheel pop-up. ShowWindow reads an optional map context that sets the close button,
 * cancelling and the close callback, then lays the configured rewards around the wheel. startSpin
 * opens the get-more window while stars are missing. Otherwise it locks input, starts a free spin
 * and asks the server for the prize; on success a second tween lands on the prize's slot, and
 * onFinishReward shows the reward and clears the stars. closeWindow pops navigation, hands the
 * prize to the callback and destroys the window, while Update ticks a sound every 30 degrees
 * turned.
 */
using Module;
using Module.Game;
using System;
using System.Collections.Generic;
using Commons;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Module.Analysis;
using NorsaRia.Scripts.Util;
using GiftUtils;
using UIFrameWork;
using UIFrameWork.Model;
using NorsaRia.Scripts.Bridge;
using GiftUnityNetwork;
using View.Data;
using View.Holder;
using Bridge.Data;

namespace View.Window
{
    public class UICashSpinWindow : UIWindowBase
    {
        /// <summary>
        /// Reward identifiers in wheel order. initView places slots by index in this list, and
        /// startSpin finds the server prize's index here, so both share the same angle math.
        /// </summary>
        private List<string> _rewardList;
        public UnityEngine.Transform rewardContainer;
        public UnityEngine.GameObject spinContainer;
        private TweenRotation curRotationTween;
        
        public UnityEngine.AnimationCurve StartAnimationCurve;
        /// <summary>
        /// Extra degrees added to every spin; 1800 is five full turns.
        /// </summary>
        private const int Interval = 1800;
        /// <summary>
        /// Z angle at the last tick sound, compared against the current angle in Update.
        /// </summary>
        private float _lastRotationZ;
        public UnityEngine.GameObject closeButton;
        /// <summary>
        /// Called by closeWindow with the received prize, or with null if no prize arrived.
        /// </summary>
        public Action<BigReward> _doWhenGetDailyBonus;
        private BigReward _gameReward;

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Cash_Spin;
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIFrameWork.UIWindowType.PopUp;
            windowData.navigationMode = UIFrameWork.UIWindowNavigationMode.NormalNavigation;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            // Without a map context, the close button and callback keep their earlier state.
            if (contextData is DataMapToCashSpin)
            {
                DataMapToCashSpin dataMapToCashSpin = contextData as DataMapToCashSpin;
                closeButton.SetActive(!dataMapToCashSpin.noMoreGame);
                // When no games remain, the spin is the only way forward: the close button is
                // hidden, cancelling is turned off and the spin's level start is reported.
                if (dataMapToCashSpin.noMoreGame)
                {
                    TrackCenter.Instance.OnMainGameStartLevel("CashSpin", 1, 1);
                    Cancelable = false;
                }
                _doWhenGetDailyBonus = dataMapToCashSpin.doWhenCashSpinClosed;
            }
            
            BigRewardConfig rewardConfig = GameManager.getInstance().BigRewardConfig;
            initView(rewardConfig);
        }

        /// <summary>
        /// Creates one item per reward and rotates it to the clockwise angle for its index, so slot
        /// i of n sits at the angle the spin later aims for.
        /// </summary>
        private void initView(BigRewardConfig rewardConfig)
        {
            _rewardList = rewardConfig.reward_list;
            
            for (int i = 0; i < _rewardList.Count; i++)
            {
                UnityEngine.GameObject rewardItem = Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Prefabs/BigRewardItem"), rewardContainer);
                BigRewardItem bigRewardItem = rewardItem.GetComponent<BigRewardItem>();
                bigRewardItem.UiSprite.spriteName = ResUtils.getCashSpinSpriteByType(_rewardList[i]);
                rewardItem.transform.localEulerAngles =
                    new UnityEngine.Vector3(0, 0, NumberUtils.getClockwiseAngles(i, _rewardList.Count));
            }
        }


        public void startSpin()
        {
            // Every star must be collected to spin. Otherwise the get-more window opens with
            // closeWindow as its action, so closing it also closes this wheel.
            if (GameManager.getInstance().CollectedStar < GameManager.getInstance().MaxStarCount)
            {
                DataGetMoreInfo DataGetMoreInfo = new DataGetMoreInfo();
                DataGetMoreInfo.action = closeWindow;
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Get_More,
                    new ShowWindowData
                    {
                        contextData = DataGetMoreInfo
                    });
                return;
            }
            ShowLockCollider();

            // The request starts before the free spin below. On success a new tween runs from the
            // wheel's current angle to -(angle + 1800), so the wheel keeps turning and stops on
            // the prize's slot after 5 s.
            Gift3Network.GetBigReward(new GiftClient.RequestSuccess<BigReward>(bigReward =>
            {
                int index = _rewardList.IndexOf(bigReward.big_reward);
                float angle = NumberUtils.getClockwiseAngles(index, _rewardList.Count);

                TweenRotation tweenRotation = getNewTween(-angle - Interval, 5);
                // The finish callback is bound by method name with the prize as its argument, so
                // onFinishReward must keep this name and its single BigReward parameter.
                EventDelegate tempDelegate = new EventDelegate(this, "onFinishReward");
                tempDelegate.mParameters = new EventDelegate.Parameter[1];
                tempDelegate.mParameters[0] = new EventDelegate.Parameter(bigReward);
                tweenRotation.onFinished.Add(tempDelegate);
                tweenRotation.Play(true);
            }), new GiftClient.RequestFail(error =>
            {
                HideLockCollider();
                closeButton.SetActive(true);
            }));

            // The first spin adds and configures the wheel's tween directly with
            // StartAnimationCurve. Later spins use getNewTween, which copies the curve from the
            // existing tween.
            if (null == curRotationTween)
            {
                curRotationTween = spinContainer.AddComponent<TweenRotation>();
                curRotationTween.to = new UnityEngine.Vector3(0, 0, -Interval);
                curRotationTween.duration = 5;
                curRotationTween.style = UITweener.Style.Once;
                curRotationTween.animationCurve = StartAnimationCurve;
                curRotationTween.enabled = true;
            }
            else
            {
                TweenRotation tweenRotation = getNewTween(-Interval, 5);
                tweenRotation.Play(true);
            }
        }

        /// <summary>
        /// Adds another TweenRotation rather than reusing one. It starts from the wheel's current Z
        /// angle and copies the curve of the first TweenRotation that GetComponent finds on the
        /// container.
        /// </summary>
        private TweenRotation getNewTween(float rotate, int duration)
        {
            var oldTween = spinContainer.GetComponent<TweenRotation>();

            TweenRotation tweenRotation = spinContainer.AddComponent<TweenRotation>();
            tweenRotation.from = new UnityEngine.Vector3(0, 0, oldTween.transform.localEulerAngles.z);
            tweenRotation.to = new UnityEngine.Vector3(0, 0, rotate);
            tweenRotation.duration = duration;
            tweenRotation.animationCurve = oldTween.animationCurve;
            return tweenRotation;
        }

        /// <summary>
        /// Runs when the landing tween ends: it unlocks input, shows the prize and resets the
        /// collected stars that the spin consumed.
        /// </summary>
        public void onFinishReward(BigReward bigReward)
        {
            HideLockCollider();
            showReward(bigReward);
            GameManager.getInstance().clearCollectedStard();
        }

        /// <summary>
        /// Only prizes whose identifier parses as an integer are coins. For example, "500" shows
        /// 500 coins after 0.8 s and credits them once the reward flow calls back; any other
        /// identifier closes the window at once.
        /// </summary>
        private void showReward(BigReward bigReward)
        {
            int coinsReward;
            var rewardStr = bigReward.big_reward;
            _gameReward = bigReward;
            if (Int32.TryParse(rewardStr, out coinsReward))
            {
                ShowAdRequest ShowAdReq = new ShowAdRequest()
                {
                    reward_from = "Daily Bonus",
                    reward_count = coinsReward,
                    is_big_win = bigReward.is_big_win,
                };
                StartCoroutine(DelayAction(0.8f, () =>
                    {
                        CommonController.Instance.showReward(ShowAdReq, () =>
                        {
                            TrackCenter.Instance.OnPlayGame("CashSpin", 1, 1);
                            TrackCenter.Instance.OnMainGameFinishLevel("CashSpin", 1, 1);
                            GameManager.getInstance().AddCoins(coinsReward);
                            closeWindow();
                        });
                    }
                ));
            }
            else
            {
                closeWindow();
            }
        }

        private void Update()
        {
            // Euler angles wrap at 360, so a jump from 350 to 10 also counts: |10 - 350| = 340 is
            // at least 30, which ticks as well.
            if (UnityEngine.Mathf.Abs(spinContainer.transform.localEulerAngles.z - _lastRotationZ) >= 30f)
            {
                AudioController.Instance.SoundPlay("spin_tick_sound");
                _lastRotationZ = spinContainer.transform.localEulerAngles.z;
            }

        }

        public void closeWindow()
        {
            UICenterMasterManager.Instance.PopNavigationWindow(null);
            if (_doWhenGetDailyBonus != null)
            {
                _doWhenGetDailyBonus(_gameReward);
            }
            NGUITools.DestroyImmediate(this.gameObject);
        }
    }
}
