/*
 * Drives the home screen: it builds the row of day cards from game-center data, pays out box
 * rewards and prompts the rate-us and guide windows. Start pulls cached or fresh game-center data
 * into RefreshDayGrid, which picks a prefab for each calendar entry and wires callbacks that can
 * refresh the grid again. Finishing the current day runs a slide-out animation and a game-center
 * request in parallel, and whichever ends second rebuilds the grid through _newDayUnlockedResponse
 * and _removedLastDay. Coin rewards go through _commonBars, which ShowWindow creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GiftClient;
using GiftUnityNetwork;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using NorsaRia.Scripts.Bridge;
using NorsaRia.Scripts.Module.BonusChest;
using NorsaRia.Scripts.View.HomeBox;
using Module;
using Module.Wallet;
using BaseCore.Singleton;
using Bridge.Data;
using Config;
using GiftCore.General;
using NorsaRia.Scripts;
using GiftCore;
using LitJson;
using View.Data;
using View.Holder;

namespace View.Window
{
    public class UIHomeWindow : UIWindowBase
    {
        public UITable DayTable;

        /// <summary>
        /// Holds the game-center reply from the new-day refresh until the finished card has left
        /// the screen; it is cleared on every grid rebuild.
        /// </summary>
        GameCenterData _newDayUnlockedResponse;
        /// <summary>
        /// Set when the slide-out of the finished day completes, so that a reply arriving later can
        /// rebuild the grid at once.
        /// </summary>
        bool _removedLastDay;
        public const int EVENT_BOX_REWARD = 10086;
        
        public GameObject CommonBarPrefab;
        /// <summary>
        /// Created lazily in ShowWindow; the reward callbacks in this class use it to animate coins
        /// before they are added.
        /// </summary>
        CommonBars _commonBars;
        
        void OnEnable()
        {
            // Listeners are added here and removed in OnDisable, so notifications reach this
            // window only while it is enabled.
            NotificationController.Instance.AddNotificationListener(EVENT_BOX_REWARD, OnBoxReward);
            NotificationController.Instance.AddNotificationListener(28000, HideGuide);
        }

        private void OnDisable()
        {
            NotificationController.Instance.RemoveEventListener(EVENT_BOX_REWARD, OnBoxReward);
            NotificationController.Instance.RemoveEventListener(28000, HideGuide);
        }

        private void HideGuide(Notification notification)
        {
            // Acts only while a guide is on screen, and releases the IsLock that was set when the
            // guide was scheduled.
            if (UIGuideWindow.CheckGuideIsShowing())
            {
                UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide);
                UIGuideWindow.SetGuideIsShowState(false);
                IsLock = false;
            }
        }

        void OnBoxReward(Notification notification)
        {
            // Expects param[0] to be the chest info and param[1] to be the box type name, which is
            // compared against the HomeBox.BoxType names.
            BonusChestInfo bonusChestInfo = (BonusChestInfo) notification.param[0];
            string boxType = (string) notification.param[1];
            int rewardCounts = bonusChestInfo.reward;
            string rewards;
            // Golden boxes split the total into 20%, 30% and a remainder, for example 100 gives
            // "20,30,50" and 7 gives "1,2,4", because integer division rounds down and the last
            // share absorbs the difference.
            if (boxType.Equals(HomeBox.BoxType.Golden.ToString()))
            {
                int r1 = rewardCounts * 2 / 10;
                int r2 = rewardCounts * 3 / 10;
                int r3 = rewardCounts - r1 - r2;
                rewards = r1 + "," + r2 + "," + r3;
            }
            else if (boxType.Equals(HomeBox.BoxType.Silver.ToString()))
            {
                // Silver boxes split 40% and a remainder, for example 100 gives "40,60" and 7
                // gives "2,5"; any other type sends the total as one value.
                int r1 = rewardCounts * 2 / 5;
                int r2 = rewardCounts - r1;
                rewards = r1 + "," + r2;
            }
            else
            {
                rewards = rewardCounts.ToString();
            }

            var platformResponseAction = new Callback(platformResponse =>
            {
                // Coins are animated and credited only when the platform replies with code 0; any
                // other code leaves the balance unchanged.
                if (platformResponse.meta.code != 0)
                {
                    return;
                }

                _commonBars.showRewardCoins(rewardCounts, () =>
                {
                    GameManager.getInstance().AddCoins(rewardCounts);
                });
            });
            Gift3Bridge.Instance.ShowBoxRewardDialog(new ShowBoxRewardRequest
            {
                reward_list = rewards,
                box_style = boxType
            }, platformResponseAction);
        }

        void Start()
        {
            Gift3Bridge.Instance.onG3SceneLoaded();
            GameManager.getInstance().RemoteConfig = GiftConfigCache.Instance.RemoteConfig;
            GameManager.getInstance().UserInfo = GiftUserInfoCache.Instance.CurrentUser;
            // Cached data is drawn at once; otherwise it is requested, and a failed request passes
            // null, which onGameCenterData ignores.
            GameCenterData gameCenterData = Gift3Bridge.Instance.GetGameCenterData();
            if (gameCenterData == null)
            {
                Gift3Network.RefreshGameCenter(onGameCenterData,
                    onFail => { onGameCenterData(null); });
            }
            else
            {
                RefreshDayGrid(gameCenterData);
            }

            Gift3Bridge.Instance.RefreshWalletStatus(onWalletStatusResponse);
            // Music plays when the setting has never been saved or is saved as 1, so it is on by
            // default.
            if (PlayerPrefs.HasKey("open_bgm"))
            {
                if (PlayerPrefs.GetInt("open_bgm") == 1)
                {
                    AudioController.Instance.BGMPlay("BGM", 1.0f);
                }
            }
            else
            {
                AudioController.Instance.BGMPlay("BGM", 1.0f);
            }
            PlayerPrefs.SetInt(PlayerPrefsConstant.HAS_SHOW_OFERRWALL, 0);
        }

        void onWalletStatusResponse(PlatformResponse platformResponse)
        {
            // A failed or empty reply keeps the previous WalletData.
            if (platformResponse.meta.code != 0 || string.IsNullOrEmpty(platformResponse.data))
            {
                return;
            }

            GameManager.getInstance().WalletData = JsonMapper.ToObject<WalletData>(platformResponse.data);
        }

        void onGameCenterData(GameCenterData gameCenterData)
        {
            // The isShown check stops a late network reply from rebuilding the grid of a window
            // that is no longer shown.
            if (gameCenterData == null || gameCenterData.game_calendar == null)
            {
                return;
            }

            if (!isShown)
            {
                return;
            }

            RefreshDayGrid(gameCenterData);
        }

        void RefreshDayGrid(GameCenterData gameCenterData)
        {
            // All old cards are destroyed before new ones are added, so repeated refreshes do not
            // stack cards.
            while (DayTable.transform.childCount > 0)
            {
                NGUITools.Destroy(DayTable.transform.GetChild(0).gameObject);
            }

            // Index of the entry drawn as the active day; entries after it are drawn by their
            // distance from it. For example, a calendar of playing, locked and locked becomes
            // CurrentDay, NextDay and ThirdDay.
            int currentDayIndex = -1;
            for (int i = 0; i < gameCenterData.game_calendar.Count; i++)
            {
                DayInfo dayInfo = gameCenterData.game_calendar[i];
                if ("playing".Equals(dayInfo.status))
                {
                    GameObject currentDay =
                        Instantiate(Resources.Load<GameObject>("Prefabs/CurrentDay"), DayTable.transform);
                    CurrentDayViewHolder currentDayViewHolder = currentDay.GetComponent<CurrentDayViewHolder>();
                    currentDayViewHolder.dayInfo = dayInfo;
                    // When the map window closes with no games left, the day is retired and a new
                    // one unlocked; a card reward refreshes the wallet.
                    currentDayViewHolder.doWhenMapWindowClosed = (noMoreGame, isCardReward) =>
                    {
                        if (noMoreGame)
                        {
                            StartCoroutine(unlockNewDay(currentDay));
                        }

                        if (isCardReward)
                        {
                            Gift3Bridge.Instance.RefreshWalletStatus(onWalletStatusResponse);
                        }
                    };
                    currentDayIndex = i;
                    GameManager.getInstance().DayInfo = dayInfo;
                }
                else if ("cooling_down".Equals(dayInfo.status) && currentDayIndex == -1)
                {
                    PlayerPrefs.SetString("cooling_down_" + dayInfo.day, (TimeUtils.GetTimeStamp() + dayInfo.cool_down_remain_time).ToString());
                    GameObject coolDownDay =
                        Instantiate(Resources.Load<GameObject>("Prefabs/CoolDownDay"), DayTable.transform);
                    CooldownDayViewHolder cooldownDayViewHolder = coolDownDay.GetComponent<CooldownDayViewHolder>();
                    cooldownDayViewHolder.dayInfo = dayInfo;
                    // When the countdown ends, the game center is fetched again so that the
                    // unlocked day replaces this card.
                    cooldownDayViewHolder.doWhenCountFinish = () =>
                    {
                        Gift3Network.RefreshGameCenter(onGameCenterData, onFail => { onGameCenterData(null); });
                    };
                    currentDayIndex = i;
                    GameManager.getInstance().DayInfo = dayInfo;
                }
                else if (i == currentDayIndex + 1)
                {
                    GameObject nextDay = Instantiate(Resources.Load<GameObject>("Prefabs/NextDay"), DayTable.transform);
                    OtherDayViewHolder otherDayViewHolder = nextDay.GetComponent<OtherDayViewHolder>();
                    otherDayViewHolder.dayInfo = dayInfo;
                }
                else
                {
                    if (i > currentDayIndex + 1)
                    {
                        GameObject thirdDay =
                            Instantiate(Resources.Load<GameObject>("Prefabs/ThirdDay"), DayTable.transform);
                        OtherDayViewHolder thirdDayViewHolder = thirdDay.GetComponent<OtherDayViewHolder>();
                        thirdDayViewHolder.dayInfo = dayInfo;
                    }

                    DayTable.Reposition();
                }
            }
            DayTable.Reposition();

            // Resets the new-day handoff so that a later unlock starts from a clean state.
            _removedLastDay = false;
            _newDayUnlockedResponse = null;

            //弹出RateUs页
            bool needShowReturn = false;
            RateUsConfig rateUsConfig = GameManager.getInstance().RemoteConfig.misc_config.rate_us_config;
            // The prompt depends on GameManager.DayInfo, which the loop above sets from the active
            // entry.
            if (rateUsConfig != null && rateUsConfig.need_show && GameManager.getInstance().DayInfo.day >= rateUsConfig.show_gameday)
            {
                if (PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_RATE_US) != 1)
                {
                    var bonusConfig = GameManager.getInstance().RemoteConfig.bonus_config;
                    if (bonusConfig != null)
                    {
                        var likeBonus = bonusConfig.like_bonus;
                        if (likeBonus != null)
                        {
                            if (likeBonus.enable)
                            {
                                needShowReturn = true;
                            }
                        }
                    }

                    // Without an enabled like bonus, the native rate prompt is used; with one, the
                    // in-app window offers the bonus and credits it through the coin animation.
                    if (!needShowReturn)
                    {
                        AppUnityBridge.Instance._ShowRateUs();
                    }
                    else
                    {
                        UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_RateUs, new ShowWindowData
                        {
                            contextData = new DataRateUs
                            {
                                LikeBonus = bonusConfig.like_bonus,
                                OnGetLikeBonus = reward =>
                                {
                                    _commonBars.showRewardCoins(reward, () => GameManager.getInstance().AddCoins(reward));

                                }
                            }
                        });
                    }
                    // The flag is saved whichever prompt appeared, so the rate prompt is offered
                    // at most once.
                    PlayerPrefs.SetInt(PlayerPrefsConstant.HAS_RATE_US, 1);
                    PlayerPrefs.Save();
                }
            }

            //检查是否需要引导
            if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.Start))
            {
                // The window stays locked from now until HideGuide runs, covering the delay before
                // the guide appears.
                IsLock = true;
                StartCoroutine(DelayAction(1, () =>
                {
                    UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide,
                        new ShowWindowData
                        {
                            contextData = new DataGuideStep
                            {
                                GuideStep = UIGuideWindow.GuideStep.Start
                            }
                        });
                }));
            }
        }

        /// <summary>
        /// Shows the finished tag, slides the card away and requests fresh data at the same time;
        /// the rebuild waits for both the animation and the reply.
        /// </summary>
        IEnumerator unlockNewDay(GameObject currentDay)
        {
            yield return new WaitForSeconds(0.4f);
            currentDay.GetComponent<CurrentDayViewHolder>().ShowFinishedTag();
            yield return new WaitForSeconds(0.4f);
            currentDay.transform.DOLocalMoveX(-640, 1).OnComplete(() =>
            {
                _removedLastDay = true;
                NGUITools.DestroyImmediate(currentDay);
                // A reply that arrived during the slide is applied here; otherwise
                // RefreshGameCenterForNewDay applies it when it comes.
                if (_newDayUnlockedResponse != null)
                {
                    onGameCenterData(_newDayUnlockedResponse);
                }
            });
            Gift3Network.RefreshGameCenter(RefreshGameCenterForNewDay,
                onFail => { RefreshGameCenterForNewDay(null); });
        }

        private void RefreshGameCenterForNewDay(GameCenterData gameCenterData)
        {
            // The reply is stored even when it is null after a failure; onGameCenterData then
            // discards it.
            _newDayUnlockedResponse = gameCenterData;
            if (_removedLastDay)
            {
                onGameCenterData(gameCenterData);
            }
        }

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Home;
        }

        public override void InitWindowOnAwake()
        {
            InitWindowCoreData();
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            // Clearing navigation when the home window opens makes it the root of the window
            // stack.
            windowData.forceClearNavigation = true;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);

            // The common bar is built only once per window instance, drawn at panel depth 7, with
            // its back button hidden.
            if (null == _commonBars)
            {
                GameObject commonBar = Instantiate(CommonBarPrefab, transform);
                commonBar.GetComponent<UIPanel>().depth = 7;
                _commonBars = commonBar.GetComponent<CommonBars>();
                _commonBars.BackButton.gameObject.SetActive(false);
            }
        }

        public void OnSettingPressed()
        {
            UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Setting);
        }

        public void OnWalletPressed()
        {
            UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Wallet);
        }
    }
}
