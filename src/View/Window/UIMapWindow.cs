/*
 * Runs the daily map, a row of game entries of which one at a time is active, with the player
 * marker sitting above it. Finishing an entry moves play to the next one, and after the last entry
 * the day's bonus window opens. ShowWindow builds the shared bars once and hands the day data to
 * initMap, which pairs each entry in Games with the GameInfo at the same index and activates the
 * one marked as playing. A click notification starts that entry, and a close-game notification or
 * the ad delegate's OnRewarded feeds a GameReward into refreshUIWithGameReward, which updates
 * stars, animates the advance and unlocks input. When the bonus flow reports back, the map pops
 * itself, calls the caller's callback and destroys its object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseCore.Singleton;
using DG.Tweening;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Module.Analysis;
using GiftClient;
using Module;
using Module.Game;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using Widget;
using Widget.Game;

namespace View.Window
{
    public class UIMapWindow : UIWindowBase, IAdEntryDelegate
    {
        /// <summary>
        /// Map entries in screen order; entry i must match _gameInfos[i], and advancing play always
        /// moves to the next index.
        /// </summary>
        public List<BaseGame> Games = new List<BaseGame>();
        /// <summary>
        /// Entry currently in play; stays null until initMap finds an info marked is_playing.
        /// </summary>
        private BaseGame playingGame;
        public Transform DailySpin;
        public Transform PlayerContainer;
        /// <summary>
        /// Created from CommonBarPrefab on the first ShowWindow and reused on later shows.
        /// </summary>
        private CommonBars CommonBars;
        /// <summary>
        /// Callback taken from the opening StartDataHomeWindow; it is called with true and a bonus
        /// flag just before the map destroys itself.
        /// </summary>
        private Action<bool, bool> _doWhenCashSpinClosed;
        public JumpAnim PlayerJumpTween;
        /// <summary>
        /// The day's game list from DayInfo.game_map; refreshUIWithGameReward writes the next game
        /// into it when play advances.
        /// </summary>
        private List<GameInfo> _gameInfos;
        /// <summary>
        /// Target the collected stars fly to, set from DailySpin's position each time the current
        /// entry is completed.
        /// </summary>
        private Vector3 starFlyPos;

        public GameObject CommonBarPrefab;
        public Transform RotateStarsContainer;

        public UIMapWindow()
        {

        }

        public override void InitWindowOnAwake()
        {
            InitWindowCoreData();
        }

        /// <summary>
        /// Pops the map from navigation, then destroys its object at once, so any later map comes
        /// from a new instance.
        /// </summary>
        public void OnBackButtonClicked()
        {
            UICenterMasterManager.Instance.PopNavigationWindow();
            NGUITools.DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Each listener added here has a matching removal in OnDisable; keep the two lists in step
        /// so a disabled map gets no callbacks.
        /// </summary>
        void OnEnable()
        {
            // 监听引导事件
            Singleton<NotificationController>.Instance.AddNotificationListener(28001, HideGuide);
            // The three guide notifications all just close a showing guide.
            Singleton<NotificationController>.Instance.AddNotificationListener(UIBaseGameWindow.NotifyIdGuideBarShow, HideGuide);
            Singleton<NotificationController>.Instance.AddNotificationListener(28002, HideGuide);
            Singleton<NotificationController>.Instance.AddNotificationListener(UIBaseGameWindow.NotifyIdCloseGame, GameReward);
            Singleton<NotificationController>.Instance.AddNotificationListener(28027,OnGameClick);
        }

        void OnDisable()
        {
            //移除监听
            Singleton<NotificationController>.Instance.RemoveEventListener(28001, HideGuide);
            Singleton<NotificationController>.Instance.RemoveEventListener(UIBaseGameWindow.NotifyIdGuideBarShow, HideGuide);
            Singleton<NotificationController>.Instance.RemoveEventListener(28002, HideGuide);
            Singleton<NotificationController>.Instance.RemoveEventListener(UIBaseGameWindow.NotifyIdCloseGame, GameReward);
            Singleton<NotificationController>.Instance.RemoveEventListener(28027, OnGameClick);
        }

        /// <summary>
        /// Ad entry hook: it blocks input and shows loading while the ad runs. OnRewardCallback
        /// hides the loading, and OnRewarded and OnFail release the lock collider.
        /// </summary>
        public void OnClickAdEntry()
        {
            ShowNetworkLoading();
            ShowLockCollider();
        }

        void OnGameClick(Notification notification)
        {
            var gameEntry = (BaseGame)notification.param[0];
            // Only a click on the current entry starts a game; a click on any other entry just
            // closes a showing guide.
            if (playingGame == gameEntry)
            {
                // An ad entry reports back through IAdEntryDelegate, so it gets this window as its
                // delegate before it plays.
                if (playingGame is AdEntry)
                {
                    var adEntry = (AdEntry)playingGame;
                    adEntry.AdEntryDelegate = this;
                }

                
                // The marker stops bouncing while a game runs; the reward paths restart it.
                PlayerJumpTween.Pause();
                playingGame.Play();
            }

            HideGuide(null);
        }

        void GameReward(Notification notification)
        {
            // The first parameter may be null; refreshUIWithGameReward treats that as no reward
            // and just unlocks.
            refreshUIWithGameReward((GameReward)notification.param[0]);
        }

        /// <summary>
        /// Closes the guide only if one is showing and clears the IsLock that showing it set. The
        /// notification is not read, so null is accepted.
        /// </summary>
        void HideGuide(Notification notification)
        {
            if (UIGuideWindow.CheckGuideIsShowing())
            {
                UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide);
                UIGuideWindow.SetGuideIsShowState(false);
                IsLock = false;
            }
        }



        public void OnRewardCallback()
        {
            HideNetworkLoading();
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            // The bars are built only once per instance, with their panel depth set to 4 and the
            // back button wired to OnBackButtonClicked.
            if (null == CommonBars)
            {
                var commonBars = Instantiate(CommonBarPrefab, transform);
                commonBars.GetComponent<UIPanel>().depth = 4;
                CommonBars = commonBars.GetComponent<CommonBars>();
                CommonBars.BackButton.doWhenButtonClick = OnBackButtonClicked;
            }

            // Only a StartDataHomeWindow context carries day data; with any other context the map
            // keeps its current layout and callback.
            if (contextData is StartDataHomeWindow)
            {
                var startDataHomeWindow = (StartDataHomeWindow)contextData;
                _doWhenCashSpinClosed = startDataHomeWindow.doWhenMapWindowClosed;
                initMap(startDataHomeWindow.DayInfo);
            }

            PlayerJumpTween.Restart();

            // The spin guide opens after DelayAction(1), but IsLock is set at once, so the map
            // stays locked until HideGuide clears it.
            if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.Spin))
            {
                StartCoroutine(DelayAction(1, () =>
                {
                    var showWindowData = new ShowWindowData
                    {
                        contextData = new DataGuideStep
                        {
                            GuideStep = UIGuideWindow.GuideStep.Spin,
                        },
                    };
                    UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, showWindowData);
                }));
                IsLock = true;
            }

            // Fyber offerwall box
            var StoneEggOfferwall = 
      GameManager.getInstance().RemoteConfig.misc_config.trigger_offerwall_box;
            // The offerwall needs a configured box, the current day to reach game_day, and the
            // saved flag not yet 1. The flag is then written, so it opens only once while that
            // flag stays 1.
            if (StoneEggOfferwall != null && GameManager.getInstance().DayInfo.day >= StoneEggOfferwall.game_day &&
                PlayerPrefs.GetInt(Config.PlayerPrefsConstant.HAS_SHOW_OFERRWALL) != 1)
            {
                Singleton<GiftCore.Offerwall.OfferWallManager>.Instance.ShowOfferWallByName(
                   StoneEggOfferwall.offerwall_action);
                PlayerPrefs.SetInt(Config.PlayerPrefsConstant.HAS_SHOW_OFERRWALL, 1);
                MonoSingleton<GiftCore.General.AppUnityBridge>.Instance.OnEvent("home_chest_click", "map_fyber_qztc", "map_fyber_qztc");
            }
        }

        /// <summary>
        /// Applies a finished game's result. A null result leaves the stars alone and just unlocks.
        /// Otherwise the entry's collected stars are updated. Below star_count the screen unlocks.
        /// At star_count the stars fly off, and then either the bonus flow opens or play moves to
        /// the next entry. The collider set first stays on through these animations.
        /// </summary>
        void refreshUIWithGameReward(GameReward gameRewardData)
        {
            ShowLockCollider();
            if (gameRewardData != null)
            {
                var gameInfo = playingGame.GetCurGameInfo();
                gameInfo.collected_star = gameRewardData.collected_star;
                playingGame.RefreshUi(RotateStarsContainer);
                FixPlayerPosition(gameInfo);
                if (gameInfo.collected_star >= gameInfo.star_count)
                {
                    playingGame.End();
                    var rotateStars = playingGame.GetRotateStars();
                    if (GameManager.getInstance().RemoteConfig.switchers_config.need_show_gift_grab)
                    {
                        // The fly target uses a different offset from DailySpin depending on which
                        // bonus window follows, e.g. (-4, 14) for gift grab and (35, -35)
                        // otherwise.
                        starFlyPos = DailySpin.localPosition + new Vector3(-4.0f, 14.0f);
                    }
                    else
                    {
                        starFlyPos = DailySpin.localPosition + new Vector3(35.0f, -35.0f);
                    }
                    rotateStars.fly(starFlyPos, () =>
                    {
                        // On the last entry the collider is not hidden here; the bonus flow's own
                        // callbacks deal with it.
                        if (gameRewardData.no_more_next_game)
                        {
                            // 显示广告
                            if (GameManager.getInstance().DayInfo.day >= GameManager.getInstance().RemoteConfig.misc_config.show_collected_stars_ad_gameday)
                            {
                                GiftAdsShowManager.Instance.ShowAdAfterCollectingStars("Map", null);
                            }
                            force2ShowDailyBonus();
                        }
                        else
                        {
                            gameInfo.is_playing = false;
                            NextGameInfo nextGameInfo = gameRewardData.next_game;
                            // Example: finishing index 1 of a four-item list writes next_game into
                            // index 2, marked as playing; finishing the last index writes nothing.
                            if (_gameInfos != null)
                            {
                                int currentGameInfoIndex = _gameInfos.IndexOf(gameInfo);
                                if (_gameInfos.Count > currentGameInfoIndex + 1)
                                {
                                    nextGameInfo.is_playing = true;
                                    _gameInfos[currentGameInfoIndex + 1] = nextGameInfo;
                                }
                            }

                            // Precondition: when no_more_next_game is false, Games must hold an
                            // entry after the current one.
                            int index = Games.IndexOf(playingGame);
                            playingGame = Games[index + 1];
                            playingGame.SetGameInfo(nextGameInfo);
                            playingGame.Active();
                            playingGame.RefreshUi(RotateStarsContainer);
                            var lastLocalPos = playingGame.transform.localPosition;
                            // The cash-spin guide locks the map until HideGuide runs. Without it,
                            // an after-stars ad may show after DelayAction(1) once the day reaches
                            // show_collected_stars_ad_gameday.
                            if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.CashSpin))
                            {
                                var showWindowData = new ShowWindowData
                                {
                                    contextData = new DataGuideStep
                                    {
                                        GuideStep = UIGuideWindow.GuideStep.CashSpin,
                                    },
                                };
                                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, showWindowData);
                                IsLock = true;
                            }
                            else
                            {
                                if (GameManager.getInstance().DayInfo.day >= GameManager.getInstance().RemoteConfig.misc_config.show_collected_stars_ad_gameday)
                                {
                                    StartCoroutine(DelayAction(1, () =>
                                    {
                                        GiftAdsShowManager.Instance.ShowAdAfterCollectingStars("Map", null);
                                    }));
                                }
                            }
                            // The marker climbs over 2 seconds to wheel height above the new
                            // entry, the spot FixPlayerPosition uses for an entry with no stars.
                            // Only then is input unlocked and the bounce restarted.
                            PlayerContainer.DOLocalMove(new Vector3(lastLocalPos.x, lastLocalPos.y + GameEntry.WHEEL_HEIGTH), 2.0f).OnComplete(() =>
                            {
                                HideLockCollider();
                                PlayerJumpTween.Restart();
                            });

                        }
                    });
                }
                else
                {
                    // Stars are still missing, so input is unlocked and the marker bounces again
                    // on the same entry.
                    HideLockCollider();
                    PlayerJumpTween.Restart();
                }
            }
            else
            {
                HideLockCollider();
                PlayerJumpTween.Restart();
            }
        }

        /// <summary>
        /// Opens the end-of-day bonus, either the gift-grab windows or the cash spin, as the remote
        /// switch selects. Whichever path finishes then pops the map, calls _doWhenCashSpinClosed
        /// with true and a bonus flag, and destroys the map.
        /// </summary>
        private void force2ShowDailyBonus()
        {
            if (GameManager.getInstance().RemoteConfig.switchers_config.need_show_gift_grab)
            {
                //新抽卡
                var giftGrabStartGrabWindow =
                    UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabStartGrab) as
                        UIGiftGrabStartGrabWindow;
                giftGrabStartGrabWindow.OnStartClick = () =>
                {
                    var grabMainWindow = UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabMain) as UIGiftGrabMainWindow;
                    // hasCardReward is passed through as the callback's second argument.
                    grabMainWindow._AfterGetAllReward = (hasCardReward) =>
                    {
                        UICenterMasterManager.Instance.PopNavigationWindow();
                        if (_doWhenCashSpinClosed != null)
                        {
                            _doWhenCashSpinClosed(true, hasCardReward);
                        }
                        NGUITools.DestroyImmediate(gameObject);
                    };
                };
            }
            else
            {
                var cashSpinData = new DataMapToCashSpin
                {
                    noMoreGame = true,
                    doWhenCashSpinClosed = delegate (Module.Game.BigReward bigReward)
                    {
                        HideLockCollider();
                        // A null big reward only unlocks the map and leaves it open, without
                        // calling the caller.
                        if (bigReward == null)
                        {
                            return;
                        }
                        int reward;
                        // The bonus flag is whether big_reward parses as an integer: e.g. "2"
                        // gives true, and a non-numeric string gives false.
                        bool isDoubleReward = int.TryParse(bigReward.big_reward, out reward);
                        UICenterMasterManager.Instance.PopNavigationWindow();
                        if (_doWhenCashSpinClosed != null)
                        {
                            _doWhenCashSpinClosed(true, isDoubleReward);
                        }
                        NGUITools.DestroyImmediate(gameObject);
                    },
                };
                var showWindowData = new ShowWindowData
                {
                    contextData = cashSpinData
                };
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Cash_Spin, showWindowData);
            }
        }

        /// <summary>
        /// Lays out the map for a day. If every star is collected but the big reward is not, the
        /// bonus opens instead. Otherwise, when entry and info counts match, the first info marked
        /// is_playing picks the active entry. The entries before it are ended, and their star_count
        /// values are summed into DailyBonusStars. E.g. star counts 3, 3, 4 with index 2 playing
        /// ends entries 0 and 1 and sets 6. If the counts differ or no info is playing, no entry is
        /// activated.
        /// </summary>
        private void initMap(DayInfo dayInfo)
        {
            // 今日次数已经打完，直接弹出大奖界面
            if (dayInfo.collected_star >= dayInfo.star_count && !dayInfo.big_reward_collected)
            {
                force2ShowDailyBonus();
                GameManager.getInstance().DailyBonusStars = dayInfo.collected_star;
                return;
            }
            // 今日次数没结束，放置玩家位置
            this._gameInfos = dayInfo.game_map;
            if (Games.Count != _gameInfos.Count)
            {
                return;
            }

            for (int i = 0; i < _gameInfos.Count; i++)
            {
                var gameInfo = _gameInfos[i];
                if (gameInfo.is_playing)
                {
                    var collectStars = 0;
                    for (int j = 0; j < i; j++)
                    {
                        var game = Games[j];
                        game.End();
                        collectStars += _gameInfos[j].star_count;
                    }
                    GameManager.getInstance().DailyBonusStars = collectStars;
                    playingGame = Games[i];
                    playingGame.SetGameInfo(gameInfo);
                    playingGame.Active();
                    playingGame.RefreshUi(RotateStarsContainer);
                    FixPlayerPosition(gameInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// Puts the marker above the active entry: WHEEL_HEIGTH higher, plus STAR_HEIGHT once at
        /// least one star is collected. It reads playingGame, which must be set first.
        /// </summary>
        private void FixPlayerPosition(GameInfo gameInfo)
        {
            var playingGamePosition = playingGame.transform.localPosition;
            if (gameInfo.collected_star > 0)
            {
                PlayerContainer.localPosition = new Vector3(playingGamePosition.x,
                    playingGamePosition.y + GameEntry.WHEEL_HEIGTH + GameEntry.STAR_HEIGHT);
            }
            else
            {
                PlayerContainer.localPosition = new Vector3(playingGamePosition.x,
                    playingGamePosition.y + GameEntry.WHEEL_HEIGTH);
            }
        }

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Map;
        }


        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        /// <summary>
        /// Ad reward: after DelayAction(0.5f), a positive reward first counts up coins on the bars.
        /// Then the lock from OnClickAdEntry is hidden and the result applied.
        /// refreshUIWithGameReward locks again straight away for its own animation.
        /// </summary>
        public void OnRewarded(GameReward gameReward)
        {
            StartCoroutine(DelayAction(0.5f, () =>
            {
                if (gameReward.reward > 0)
                {
                    CommonBars.showRewardCoins(gameReward.reward, () =>
                    {
                        HideLockCollider();
                        refreshUIWithGameReward(gameReward);
                    });
                }
                else
                {
                    HideLockCollider();
                    refreshUIWithGameReward(gameReward);
                }
            }));

        }

        /// <summary>
        /// Ad failed: only the input lock is released; the loading indicator is not touched here.
        /// </summary>
        public void OnFail()
        {
            HideLockCollider();
        }
    }
}
