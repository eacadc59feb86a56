/*
 * Shared base for mini-game windows. ShowWindow builds the common bars once; when the context
 * carries map game data, it passes that data to initView, which stores the GameInfo, plays a sound
 * above level 1 and has the subclass build level-specific UI through LoadUiByLevel. Unity's Start
 * then opens the reward-doubling window at level 2, reports the level start and calls the
 * InitInStart hook. A subclass sets curGameReward and calls showReward. After delays, judge2Close
 * credits the coins and either opens the coin-bar guide, which stays locked until a guide-bar
 * notification arrives, or returns to the map, where SetResult broadcasts the reward.
 */
using Bridge.Data;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Commons;
using NorsaRia.Scripts.Module.Analysis;
using GiftUtils;
using GiftUtils.Tween;
using Module;
using Module.Game;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using Random = UnityEngine.Random;

namespace View.Window
{
    public abstract class UIBaseGameWindow : UIWindowBase
    {
        /// <summary>
        /// Notification id that makes HideGuide dismiss the coin-bar guide opened by judge2Close;
        /// it is listened for only while this window is enabled.
        /// </summary>
        public const uint NotifyIdGuideBarShow = 28003u;
        /// <summary>
        /// Notification id that SetResult sends, with curGameReward as its payload, when the window
        /// returns to the map.
        /// </summary>
        public const uint NotifyIdCloseGame = 28005u;

        [HideInInspector]
        public CommonBars CommonBars;
        /// <summary>
        /// Result of the current round. A subclass must assign it before showReward, because
        /// doWithAdStatus, judge2Close and SetResult read its reward and star counts.
        /// </summary>
        protected GameReward curGameReward;
        //通用控件
        [HideInInspector] public GameInfo _GameInfo;
        /// <summary>
        /// Prefab that ShowWindow instantiates once to provide the back button, title bar and coin
        /// display.
        /// </summary>
        public GameObject CommonBarPrefab;
        protected Widget.HorizontalStarsBar starsBar; 

        /// <summary>
        /// Reads _GameInfo, so initView must already have run by the time Unity calls Start.
        /// </summary>
        private void Start()
        {
            if (_GameInfo.game_level == 2)
            {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_RewardX2, null);
            }

            // Collected stars count finished stages, so the start is reported for the next one:
            // with 2 stars collected, stage 3 is reported.
            TrackCenter.Instance.OnMainGameStartLevel(_GameInfo.game_id, _GameInfo.game_level, _GameInfo.collected_star + 1);
            InitInStart();
        }
        
        protected virtual void InitInStart()
        {
        }

        /// <summary>
        /// Must run before InitStarsBar and before Start, since both read the stored _GameInfo.
        /// </summary>
        public virtual void initView(GameInfo gameInfo)
        {
            _GameInfo = gameInfo;
            // Every level above 1 plays the double-reward sound, but Start opens the x2 window
            // only when the level is exactly 2.
            if (gameInfo.game_level > 1)
            {
                AudioController.Instance.SoundPlay("double_rewards");
            }
            LoadUiByLevel(gameInfo.game_level);
        }

        protected abstract void LoadUiByLevel(int gameInfoGameLevel);

        /// <summary>
        /// Loads the stars-bar prefab from Resources under the given container, keeps it in
        /// starsBar and seeds its maximum, current count and level from _GameInfo.
        /// </summary>
        protected void InitStarsBar(Transform starsContainer)
        {
            var starsBarObj = Instantiate(Resources.Load<GameObject>("Prefabs/HorizontalStarsBar"), starsContainer.transform);
            starsBar = starsBarObj.GetComponent<Widget.HorizontalStarsBar>();

            UIPanel uiPanel = starsBarObj.GetComponent<UIPanel>();
            // Uses the same depth the common bars get, so the stars bar is drawn above panels with
            // a lower depth.
            uiPanel.depth = 10;

            starsBar.MaxCount = _GameInfo.star_count;
            starsBar.CurCount = _GameInfo.collected_star;
            starsBar.GameLevel = _GameInfo.game_level;
        }

        /// <summary>
        /// Adds one collected star on the GameManager at once. After 0.8 s it asks CommonController
        /// to show the reward described by curGameReward, and doWithAdStatus continues once that
        /// flow calls back.
        /// </summary>
        public void showReward(string rewardFrom)
        {
            GameManager.getInstance().AddCollectedStar(1);
            ShowAdRequest ShowAdReq = new ShowAdRequest()
            {
                reward_from = rewardFrom,
                reward_count = curGameReward.reward,
                is_big_win = curGameReward.is_big_win
            };
            StartCoroutine(DelayAction(0.8f, () => { CommonController.Instance.showReward(ShowAdReq, doWithAdStatus); }));
        }

        /// <summary>
        /// The common bars are created only on the first show and reused afterwards. Game data is
        /// applied only for a map game-data context; any other context leaves _GameInfo as it was.
        /// </summary>
        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            if (null == CommonBars)
            {
                GameObject commonBars = GameObject.Instantiate(CommonBarPrefab, transform);
                commonBars.GetComponent<UIPanel>().depth = 10;
                CommonBars = commonBars.GetComponent<CommonBars>();
                CommonBars.BackButton.doWhenButtonClick = OnBackButtonClicked;
            }
            if (contextData is Data.DataGameInfoFromMap)
            {
                Data.DataGameInfoFromMap dataGameInfoFromMap = contextData as Data.DataGameInfoFromMap;
                initView(dataGameInfoFromMap.GameInfoData);
            }
        }

        /// <summary>
        /// Waits 0.5 s. A zero or negative reward goes straight to judge2Close; a positive reward
        /// first plays the coin animation on the bars and calls judge2Close when it ends.
        /// </summary>
        private void doWithAdStatus()
        {
            StartCoroutine(DelayAction(0.5f, () =>
            {
                if (curGameReward.reward <= 0)
                {
                    judge2Close();
                }
                else
                {
                    CommonBars.showRewardCoins(curGameReward.reward, judge2Close);   
                }
            }));
        }

        /// <summary>
        /// Reports play and finish for the round. While stars remain, it reports the next stage's
        /// start: with 2 of 3 collected, stage 3 is reported. It then releases the input lock and
        /// credits the reward coins.
        /// </summary>
        private void judge2Close()
        {
            TrackCenter.Instance.OnPlayGame(_GameInfo.game_id, _GameInfo.game_level, curGameReward.collected_star);
            TrackCenter.Instance.OnMainGameFinishLevel(_GameInfo.game_id, _GameInfo.game_level, curGameReward.collected_star);
            if (curGameReward.collected_star < curGameReward.star_count)
            {
                TrackCenter.Instance.OnMainGameStartLevel(_GameInfo.game_id, _GameInfo.game_level, curGameReward.collected_star + 1);
            }
            HideLockCollider();
            GameManager.getInstance().AddCoins(curGameReward.reward);
            // The coin-bar guide opens only if it is still pending and the title bar's experience
            // progress is full. The window then stays locked until HideGuide runs.
            if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.CoinBar) && 
                CommonBars.TitleBar.ExpProgress.value >= 1) 
            {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData
                {
                    contextData = new Data.DataGuideStep
                    {
                        GuideStep = UIGuideWindow.GuideStep.CoinBar
                    }
                });
                IsLock = true;
            }
            else
            {
                //视频奖励后直接跳转到下一阶段
                if (curGameReward.collected_star >=  curGameReward.star_count)
                {
                    back2Map();
                }
            }
        }

        /// <summary>
        /// Paired with OnDisable, so a disabled or destroyed window stops receiving guide-bar
        /// notifications.
        /// </summary>
        protected  void OnEnable()
        {
            Singleton<NotificationController>.Instance.AddNotificationListener(
                NotifyIdGuideBarShow, HideGuide);    
        }
        
        protected void OnDisable()
        {
            Singleton<NotificationController>.Instance.RemoveEventListener(
                NotifyIdGuideBarShow, HideGuide);     
        }

        /// <summary>
        /// Acts only while the guide is showing: it hides the guide, clears the showing flag and
        /// unlocks this window.
        /// </summary>
        private void HideGuide(Notification notification)
        {
            if (UIGuideWindow.CheckGuideIsShowing())
            {
                UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide, null);
                UIGuideWindow.SetGuideIsShowState(false);
                IsLock = false;
            }
        }

        /// <summary>
        /// Pops navigation and broadcasts the result before destroying the object immediately.
        /// </summary>
        protected void back2Map()
        {
            UICenterMasterManager.Instance.PopNavigationWindow(null);
            SetResult();
            NGUITools.DestroyImmediate(this.gameObject);
        }

        public void OnBackButtonClicked()
        {
            back2Map();

        }

        /// <summary>
        /// Sends nothing when no reward was ever set, as when the back button is pressed before
        /// curGameReward is assigned.
        /// </summary>
        public override void SetResult()
        {
            if (curGameReward != null)
            {
                Singleton<NotificationController>.Instance.SendNotification(NotifyIdCloseGame, curGameReward);
            }
        }
    }
}
