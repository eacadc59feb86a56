/*
 * End-to-end tests of the home screen, the window navigation stack, chests, the daily map and the
 * day cooldown, each run inside a fresh World against the test GiftServer. Play is the shared
 * helper, also used by the cash spin and gift grab tests. It moves the day forward by sending
 * PlayGame requests in the order the Map table fixes, so a test can reach any star count without
 * clicking through the mini-games. Tests that change static settings such as
 * NativeApp.ChestUnlockMs or GiftServer.CooldownSeconds put them back in finally, so later tests
 * see the defaults.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Bridge.Data;
using GameServer;
using Module;
using Module.Game;
using Native;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using UIFrameWork;
using UnityEngine;
using View.Holder;
using View.Window;
using Xunit;

namespace Game.Tests
{
    public class GiftAppTests
    {
        // The day's map as the game server plays it: game id, level and stars, in order.
        static readonly (string id, int level, int stars)[] Map =
        {
            ("LuckySpinStar", 1, 3), ("FreeChestStar", 1, 1), ("SlotsStar", 1, 3), ("QuickHitStar", 1, 2),
            ("LuckySpinStar", 2, 3), ("FreeChestStar", 2, 1), ("SlotsStar", 2, 3), ("QuickHitStar", 2, 2),
        };

        /// <summary>Plays the next stars of the day through the server, as the mini-game windows do.</summary>
        internal static GameReward Play(World world, int stars)
        {
            GameReward last = null;
            for (int i = 0; i < stars; i++)
            {
                // Gives the position of the star now being played in the day's sequence: the stars
                // the day info already counted plus those sent so far in this call.
                int done = GameManager.getInstance().DayInfo.collected_star + i;
                // Repeats each Map entry once per star, giving 18 in order. Indices 0 to 2 are
                // LuckySpinStar 1, 3 is FreeChestStar 1, 4 to 6 are SlotsStar 1 and 7 to 8 are
                // QuickHitStar 1; 9 to 17 repeat the pattern at level 2. An index of 18 or more
                // makes ElementAt throw, so one day can't take more than 18.
                var game = Map.SelectMany(g => Enumerable.Repeat(g, g.stars)).ElementAt(done);
                // The success callback keeps only the latest reward, so the caller gets the last
                // star's result; the error callback is null.
                Gift3Network.PlayGame(new PlayGameRequest { game_id = game.id, game_level = game.level }, r => last = r, null);
                // Advances one frame between requests, so each response is handled before the next
                // star is sent.
                world.Run("frames 1");
            }
            // Returns null when stars is 0.
            return last;
        }

        /// <summary>
        /// Returns the window for an id, or null once it is closed, as the Escape check below
        /// relies on.
        /// </summary>
        static UIWindowBase Window(WindowID id) { return UICenterMasterManager.Instance.GetGameWindow(id); }

        [Fact]
        public void ShowingHidesOthersAndPoppingShowsThemAgain()
        {
            using (World world = new World(userType: "m"))
            {
                UICenterMasterManager ui = UICenterMasterManager.Instance;
                UIWindowBase home = Window(WindowID.WindowID_Home);
                Assert.True(home.isShown);

                // Setting replaces home. The gift grab start window then opens on top without
                // hiding Setting, while Debug hides both.
                UIWindowBase setting = ui.ShowWindow(WindowID.WindowID_Setting);
                Assert.False(home.isShown);
                UIWindowBase popUp = ui.ShowWindow(WindowID.WindowID_GiftGrabStartGrab);
                Assert.True(setting.isShown && popUp.isShown);
                UIWindowBase debug = ui.ShowWindow(WindowID.WindowID_Debug);
                Assert.False(setting.isShown || popUp.isShown);

                // Popping returns true and brings back everything the popped window hid. Popping
                // twice more returns to home alone.
                Assert.True(ui.PopNavigationWindow());
                Assert.False(debug.isShown);
                Assert.True(setting.isShown && popUp.isShown);
                ui.PopNavigationWindow();
                ui.PopNavigationWindow();
                Assert.True(home.isShown);
                Assert.False(setting.isShown || popUp.isShown);
                // At home the stack is empty, so popping returns false and leaves home shown.
                Assert.False(ui.PopNavigationWindow());
                Assert.True(home.isShown);

                ui.ShowWindow(WindowID.WindowID_Setting);
                // Escape closes Setting entirely rather than hiding it, and Escape at home leaves
                // home in place.
                world.Run("key Escape");
                Assert.Null(Window(WindowID.WindowID_Setting));
                Assert.True(home.isShown);
                world.Run("key Escape");
                Assert.True(home.isShown);
            }
        }

        [Fact]
        public void HomeShowsTheServersCalendarAndTheWallet()
        {
            using (World world = new World(userType: "m"))
            {
                // The server's calendar starts on day 1 at 0 of 18 stars, with days 2 and 3 shown
                // next. The first wallet card costs 1000, and the first AudioSource, the music, is
                // playing.
                Assert.Equal("0/18", world.Find("CurrentDay(Clone)/rate").GetComponent<UILabel>().text);
                Assert.Equal("2", world.Find("NextDay(Clone)/dayNumber").GetComponent<UILabel>().text);
                Assert.Equal("3", world.Find("ThirdDay(Clone)/dayNumber").GetComponent<UILabel>().text);
                Assert.Equal(1, GameManager.getInstance().DayInfo.day);
                Assert.Equal(1000, GameManager.getInstance().WalletData.card_list[0].price);
                Assert.True(MonoSingleton<AudioController>.Instance.GetComponents<AudioSource>()[0].isPlaying);

                world.Run("click Setting");
                Assert.NotNull(world.Find("UISettingWindow"));
                Assert.Null(world.Find("UIHomeWindow"));
            }
        }

        [Fact]
        public void HomeTakesTheBridgesCalendarFirst()
        {
            // start: false keeps the World from launching, so the scene can be built first and
            // GameCenterData set before any frame runs.
            using (World world = new World(start: false, userType: "m"))
            {
                Host.Launch.MakeFirstScene(world.DataFolder, "m");
                // The bridge's calendar holds only day 4 with 2 of 5 stars; home shows that
                // instead of the server's day and shows no following day.
                NativeApp.GameCenterData = "{\"game_calendar\":[{\"day\":4,\"status\":\"playing\",\"collected_star\":2,\"star_count\":5}]}";
                world.Run("frames 60");
                world.PassStarterSpin();
                Assert.Equal("2/5", world.Find("CurrentDay(Clone)/rate").GetComponent<UILabel>().text);
                Assert.Null(world.Find("NextDay(Clone)"));
            }
        }

        [Fact]
        public void BoxRewardSplitsTheCoinsForTheDialogThenAddsThem()
        {
            // Each box's dialog parts for native's rewards of 50, 100 and 200 coins.
            var splits = new Dictionary<string, string[]>
            {
                { "Golden", new[] { "10,15,25", "20,30,50", "40,60,100" } },
                { "Silver", new[] { "20,30", "40,60", "80,120" } },
                { "Negative", new[] { "50", "100", "200" } },
            };
            // Saves the unlock time and sets it to 0, so a chest opens as soon as it is unlocked;
            // finally puts it back even if an assert fails.
            long unlockMs = NativeApp.ChestUnlockMs;
            NativeApp.ChestUnlockMs = 0;
            try
            {
                using (World world = new World(userType: "m"))
                {
                    foreach (var box in splits)
                    {
                        // The first click opens the unlock window and UnlockBtn starts the unlock.
                        // The second click, after two frames, opens the now unlocked chest.
                        world.Run("click " + box.Key + "Box");
                        world.Run("click UnlockBtn");
                        world.Run("frames 2");
                        int coins = GameManager.getInstance().Coins;
                        world.Run("click " + box.Key + "Box");
                        world.Run("wait 2");
                        int reward = GameManager.getInstance().Coins - coins;
                        // Finds the reward's place among 50, 100 and 200 and picks that box's
                        // split. For example, Silver paying 100 expects "40,60". Any other reward
                        // gives index -1, and the array lookup throws.
                        string split = box.Value[System.Array.IndexOf(new[] { 50, 100, 200 }, reward)];
                        Assert.Contains(world.Log, line => line.StartsWith("native: showBoxRewardDialog") && line.Contains("\"reward_list\":\"" + split + "\"") && line.Contains("\"box_style\":\"" + box.Key + "\""));
                    }
                }
            }
            finally
            {
                NativeApp.ChestUnlockMs = unlockMs;
            }
        }

        [Fact]
        public void TodaysCardOpensTheMapAtTheGameInPlay()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click Entry");
                world.Run("frames 2");
                Assert.Null(world.Find("UIHomeWindow"));
                // At day start only LuckySpin1, the first game, has the light wheel, and three
                // rotating stars show.
                Assert.NotNull(world.Find("Games/LuckySpin1/LightWheel"));
                Assert.Null(world.Find("Games/Slot1/LightWheel"));
                Assert.NotNull(world.Find("RotateStarsContainer/RotateStars(Clone)/RotateStars3(Clone)"));

                // Slot1 is not in play yet, so clicking it opens nothing, while LuckySpin1 opens
                // its game.
                world.Run("click Slot1");
                Assert.Null(world.Find("UISlotWindow"));
                world.Run("click LuckySpin1");
                Assert.NotNull(world.Find("UILuckySpinWindow"));

                // The first Back closes the game and the second closes the map, returning to home.
                world.Run("click BackButton");
                Assert.Null(world.Find("UILuckySpinWindow"));
                world.Run("click BackButton");
                Assert.Null(world.Find("UIMapWindow"));
                Assert.NotNull(world.Find("UIHomeWindow"));
            }
        }

        [Fact]
        public void FinishedGameLightsTheNextAndTheMapBoxPlaysThroughTheServer()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click Entry");
                // Notification 28005 carries the reward for LuckySpin1's three stars, as a
                // finished mini-game sends it; the map greys that wheel and makes Box1, the
                // FreeChestStar, available.
                NotificationController.Instance.SendNotification(28005u, Play(world, 3));
                world.Run("wait 3");
                Assert.NotNull(world.Find("LuckySpin1/GrayWheel"));
                Assert.NotNull(world.Find("Box1/AvailableObject"));
                Assert.Equal(3, GameManager.getInstance().DailyBonusStars);

                int stars = GameManager.getInstance().CollectedStar;
                // Clicking the box plays FreeChestStar level 1 through the server. That adds one
                // star, logs the level start and opens a big win.
                world.Run("click Box1");
                world.Run("wait 1");
                Assert.Equal(stars + 1, GameManager.getInstance().CollectedStar);
                Assert.Contains(world.Log, line => line.Contains("onStartGameLevel day1_FreeChestStar_1_1"));
                Assert.NotNull(world.Find("UIBigWinWindow"));
            }
        }

        [Fact]
        public void LastGameOpensTheDailyBonusAndTheDoneDayUnlocksTheNext()
        {
            using (World world = new World(userType: "m"))
            {
                // After 17 stars and a restart, the map opens at QuickHit2, the last game.
                Play(world, 17);
                world.Restart();
                world.Run("click Entry");
                Assert.NotNull(world.Find("QuickHit2/LightWheel"));

                // The 18th star's reward has no_more_next_game set. Sending it opens the cash
                // spin, with the bonus stars at 18.
                GameReward last = Play(world, 1);
                Assert.True(last.no_more_next_game);
                NotificationController.Instance.SendNotification(28005u, last);
                world.Run("wait 3");
                Assert.NotNull(world.Find("UICashSpinWindow"));
                Assert.Equal(18, GameManager.getInstance().DailyBonusStars);

                // Claims the big reward on the server directly, so the day counts as done, then
                // closes the spin and the map.
                Gift3Network.GetBigReward(null, null);
                world.Find("UICashSpinWindow").GetComponent<UICashSpinWindow>().closeWindow();
                world.Run("click BackButton");
                CurrentDayViewHolder today = world.Find("CurrentDay(Clone)").GetComponent<CurrentDayViewHolder>();
                // Calls the today card's map-closed handler by hand with the arguments shown.
                today.doWhenMapWindowClosed(true, false);
                world.Run("wait 1");
                // The card first shows its finished tag; a second later day 2 is cooling down and
                // day 3 is next.
                Assert.NotNull(world.Find("CurrentDay(Clone)/finishedTag"));
                world.Run("wait 1");
                Assert.Equal("2", world.Find("CoolDownDay(Clone)/dayNumber").GetComponent<UILabel>().text);
                Assert.Equal("3", world.Find("NextDay(Clone)/dayNumber").GetComponent<UILabel>().text);
            }
        }

        [Fact]
        public void CoolingDownDayCountsDownThenPlays()
        {
            // A one-second server cooldown lets the test see the countdown end; finally restores
            // the previous value.
            int cooldown = GiftServer.CooldownSeconds;
            GiftServer.CooldownSeconds = 1;
            try
            {
                using (World world = new World(userType: "m"))
                {
                    // Finishes and claims the day, then restarts so home shows day 2 counting down
                    // instead of a current day.
                    Play(world, 18);
                    Gift3Network.GetBigReward(null, null);
                    world.Run("frames 1");
                    world.Restart();
                    // The label reads 00:00:01 or 00:00:00, depending on how much of the second
                    // has passed since the claim.
                    Assert.Matches("^00:00:0[01]$", world.Find("CoolDownDay(Clone)/coolDownLabel").GetComponent<UILabel>().text);
                    Assert.Null(world.Find("CurrentDay(Clone)"));

                    // Real time has to pass for the server's one-second cooldown; the wait after
                    // it gives home time to refresh into day 2 as current.
                    Thread.Sleep(1100);
                    world.Run("wait 2");
                    Assert.Null(world.Find("CoolDownDay(Clone)"));
                    Assert.Equal("2", world.Find("CurrentDay(Clone)/dayNumber").GetComponent<UILabel>().text);
                }
            }
            finally
            {
                GiftServer.CooldownSeconds = cooldown;
            }
        }

        [Fact]
        public void SettingsKeepTheMusicSendFeedbackAndUnlockTheDebugWindow()
        {
            using (World world = new World(userType: "m"))
            {
                // The first AudioSource is the music. The toggle writes open_bgm as 0 or 1 and
                // stops or starts it to match.
                AudioSource bgm = MonoSingleton<AudioController>.Instance.GetComponents<AudioSource>()[0];
                world.Run("click Setting");
                world.Run("click bgmToggle");
                Assert.Equal(0, PlayerPrefs.GetInt("open_bgm"));
                Assert.False(bgm.isPlaying);
                world.Run("click bgmToggle");
                Assert.Equal(1, PlayerPrefs.GetInt("open_bgm"));
                Assert.True(bgm.isPlaying);

                world.Run("click Feedback");
                // Feedback hands off to native's feedback screen.
                Assert.Contains("feedback", NativeApp.Shown);

                Assert.Null(world.Find("DebugBlock"));
                // The debug block stays hidden until five two-finger touches; it then opens the
                // debug window.
                for (int i = 0; i < 5; i++) world.Run("touches 2");
                world.Run("click DebugBlock");
                Assert.NotNull(world.Find("UIDebugWindow"));
                // ChangeToGood switches the cached user's type from m to g. After ten frames the
                // guide is on screen.
                world.Run("click ChangeToGood");
                world.Run("frames 10");
                Assert.Equal("g", Singleton<GiftClient.GiftUserInfoCache>.Instance.CurrentUser.ut);
                Assert.Contains("GuideView", world.Screen());
            }
        }

        [Fact]
        public void MusicStaysOffWhenTurnedOff()
        {
            using (World world = new World(userType: "m"))
            {
                // The preference is written before the restart, so the new launch starts with the
                // music off.
                PlayerPrefs.SetInt("open_bgm", 0);
                world.Restart();
                Assert.False(MonoSingleton<AudioController>.Instance.GetComponents<AudioSource>()[0].isPlaying);
            }
        }
    }
}
