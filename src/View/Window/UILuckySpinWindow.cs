/*
 * Runs a lucky-spin game: it lays out the reward values round a wheel, spins the wheel and stops
 * it on the prize the server returns. LoadUiByLevel loads the level prefab and finds the named
 * parts, initView places one reward label per value from the comma-separated list, and startSpin
 * starts a spin that is replaced by a new tween ending on the prize once the PlayGame reply
 * arrives. Each spin adds another TweenRotation to the wheel, reading the current angle as its
 * start. A tick sound is played for every 30 degrees of rotation.
 */
using System.Collections.Generic;
using DG.Tweening;
using GiftClient;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using Config;
using GiftUtils;
using NorsaRia.Scripts.Bridge;
using Bridge.Data;
using Module.Game;

namespace View.Window
{
    public class UILuckySpinWindow : UIBaseGameWindow
    {
        private GameObject rewardContainer;
        private GameObject spinContainer;
        private GameObject startButton;
        private TweenRotation curRotationTween;

        public AnimationCurve StartAnimationCurve;
        /// <summary>
        /// Degrees of free spin, five full turns, added to every spin before the wheel settles.
        /// </summary>
        const int Interval = 1800;
        /// <summary>
        /// Reward values in wheel order; the list index of a prize decides the angle at which the
        /// wheel stops.
        /// </summary>
        List<int> rewardInts = new List<int>();

        /// <summary>
        /// Wheel angle at the last tick sound, used by Update.
        /// </summary>
        float _lastRotationZ = 0;

        private Sequence _StartBtnPunchAnim;
        
        public GameObject guideFingerPrefab;
        public GameObject guideFinger;

        protected override void SetWindowId()
        {
            this.ID = WindowID.WindowID_Game_LuckySpin;
        }

        public override void InitWindowOnAwake()
        {
            this.InitWindowCoreData();
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public override void initView(Module.GameInfo gameInfo)
        {
            base.initView(gameInfo);
            string reward_list_string = gameInfo.game_config.reward_list;
            // Uses rewardContainer, which LoadUiByLevel sets, and int.Parse throws if any list
            // item is not a whole number.
            string[] reward_list_strings = reward_list_string.Split(',');
            int rewardListLength = reward_list_strings.Length;
            for (int i = 0; i < rewardListLength; i++)
            {
                int reward = int.Parse(reward_list_strings[i]);
                rewardInts.Add(reward);

                GameObject coinsNumber = Instantiate(Resources.Load<GameObject>("Prefabs/CoinsNumber"));
                coinsNumber.GetComponent<Widget.CoinsNumber>().reward = reward;
                coinsNumber.transform.SetParent(rewardContainer.transform, false);
                // Each label is turned by the angle for its slot, the same angle the spin later
                // uses for that reward.
                float angle = NumberUtils.getClockwiseAngles(i, rewardListLength);
                coinsNumber.transform.localEulerAngles = new Vector3(0, 0, angle);
            }
        }

        protected override void LoadUiByLevel(int gameInfoGameLevel)
        {
            // The prefab name ends in the level number, and the named children looked up below
            // must exist in it, or the dictionary lookup throws.
            GameObject levelUI = Resources.Load<GameObject>("Prefabs/LuckySpinLevel" + gameInfoGameLevel);
            Instantiate(levelUI, gameObject.transform);
            Dictionary<string, GameObject> allGameObjects = GameUIUtils.CollectAllGameObjects(gameObject);
            rewardContainer = allGameObjects["RewardItems"];
            spinContainer = allGameObjects["SpinContent"];
            startButton = allGameObjects["StartBtn"];
            InitStarsBar(allGameObjects["StarsBarContainer"].transform);

            this._StartBtnPunchAnim = AnimationUtils.GetBtnPunchAnim(startButton.transform,
                startButton.transform.localPosition.y, -startButton.GetComponent<UISprite>().height);
        }

        protected override void InitInStart()
        {
            base.InitInStart();
            UIEventListener.Get(startButton).onClick = startSpin;
        }

        void startSpin(GameObject o)
        {
            // The lock stays on until the spin ends, or until a failed request releases it.
            ShowLockCollider();
            
            starsBar.Add();
            
            if (null != guideFinger)
            {
                guideFinger.SetActive(false);
            }

            if (null != this._StartBtnPunchAnim)
            {
                this._StartBtnPunchAnim.Pause();
            }

            PlayGameRequest playGameRequest = new PlayGameRequest();
            playGameRequest.game_id = _GameInfo.game_id;
            playGameRequest.game_level = _GameInfo.game_level;
            // Runs when the server answers, while the free spin is already moving. The new tween
            // starts at the wheel's current angle and ends at -angle - 1800, so the wheel turns
            // five more times and stops on the prize slot.
            var playSuccessAction = new RequestSuccess<Module.Game.GameReward>(output =>
            {
                curGameReward = output;
                int rewardIndex = rewardInts.IndexOf(output.reward);
                float angle = NumberUtils.getClockwiseAngles(rewardIndex, rewardInts.Count);
                TweenRotation tweenRotation = getNewTween(-angle - Interval, 5);
                // The finish handler is found by its name and given the reward as its argument, so
                // renaming onFinishReward or changing its parameter breaks the end of the spin.
                EventDelegate eventDelegate = new EventDelegate(this, "onFinishReward");
                eventDelegate.mParameters = new EventDelegate.Parameter[1];
                eventDelegate.mParameters[0] = new EventDelegate.Parameter(output);
                tweenRotation.onFinished.Add(eventDelegate);
                tweenRotation.Play(true);
            });
            Gift3Network.PlayGame(playGameRequest, playSuccessAction, onFail =>
            {
                // A failed request undoes the star added above and restores the button animation
                // before unlocking.
                starsBar.Subtract();
                if (null != _StartBtnPunchAnim)
                {
                    this._StartBtnPunchAnim.Restart(true);
                }
                HideLockCollider();//点击请求失败,动画播放前,解锁碰撞区域
            });

            // The first spin sets up the wheel's first TweenRotation, whose curve later tweens
            // copy; later spins add a new tween from the current angle.
            if (null == curRotationTween)
            {
                curRotationTween = spinContainer.AddComponent<TweenRotation>();
                curRotationTween.to = new Vector3(0, 0, -Interval);
                curRotationTween.duration = 5;
                curRotationTween.style = UITweener.Style.Once;
                curRotationTween.animationCurve = this.StartAnimationCurve;
                curRotationTween.enabled = true;
            }
            else
            {
                TweenRotation tweenRotation = getNewTween(-Interval, 5);
                tweenRotation.Play(true);
            }
        }

        TweenRotation getNewTween(float rotate, int duration)
        {
            // GetComponent returns the first TweenRotation on the wheel, so every new tween copies
            // the curve of the first one.
            TweenRotation tweenRotation = spinContainer.GetComponent<TweenRotation>();
            TweenRotation newTween = spinContainer.AddComponent<TweenRotation>();
            newTween.from = new Vector3(0, 0, tweenRotation.transform.localEulerAngles.z);
            newTween.to = new Vector3(0, 0, rotate);
            newTween.duration = duration;
            newTween.animationCurve = tweenRotation.animationCurve;
            return newTween;
        }

        public void onFinishReward(GameReward gameReward)
        {
            if (null != _StartBtnPunchAnim)
            {
                this._StartBtnPunchAnim.Restart(true);
            }

            showReward("Lucky Spin");
        }

        void Update()
        {
            if (spinContainer != null)
            {
                // Local Euler angles wrap between 0 and 360, so a jump across the wrap also counts
                // as a tick.
                if (Mathf.Abs(spinContainer.transform.localEulerAngles.z - _lastRotationZ) >= 30)
                {
                    AudioController.Instance.SoundPlay("spin_tick_sound", 1);
                    _lastRotationZ = spinContainer.transform.localEulerAngles.z;
                }
            }
        }

        void OnEnable()
        {
            base.OnEnable();
            // The guide finger appears once, only after a claim has been recorded, and only when
            // the start button exists; the saved flag stops it from appearing again.
            if (PlayerPrefs.HasKey(PlayerPrefsConstant.HAS_CLAIM) &&
                !PlayerPrefs.HasKey(PlayerPrefsConstant.HAS_SHOWN_GUIDEFINGER_AFTER_CLAIM) && null != startButton)
            {
                guideFinger = Instantiate(guideFingerPrefab, startButton.transform);
                guideFinger.transform.localPosition = new Vector3(0, -50);
                PlayerPrefs.SetInt(PlayerPrefsConstant.HAS_SHOWN_GUIDEFINGER_AFTER_CLAIM, 1);
                PlayerPrefs.Save();
            }
        }
    }
}
