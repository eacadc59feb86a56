/*
 * Tests the bonus features around home: the Rate Us window and its like bonus, the first-launch
 * startup spin, the chest unlock windows and countdowns, and the map's offerwall box. Each test
 * stands up its own World. Some switch the server user's day through WalletTests.ChangeServerUser
 * to reach the day a feature first shows on. Native side effects are read back from NativeApp's
 * recorded Shown, Toasts, Reminders and Analytics lists and from the World log.
 */
using System.Linq;
using System.Threading;
using GiftClient;
using Native;
using NorsaRia.Scripts;
using GiftCore.General;
using NorsaRia.Scripts.View.HomeBox;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using Xunit;

namespace Game.Tests
{
    public class GiftBonusTests
    {
        static string Text(World world, string path) { return world.Find(path).GetComponent<UILabel>().text; }

        // A path's missing child would be made by the lookup under a placeholder, so the countdown is looked for by its script.
        static CooldownHolder Countdown(World world, string box) { return world.Find(box).GetComponentInChildren<CooldownHolder>(); }

        [Fact]
        public void RateUsShowsOnItsDayAndPaysTheLikeBonusOnReturnFromTheStore()
        {
            using (World world = new World(userType: "m"))
            {
                // Rate Us does not show on day 1. Moving the server user to day 2 brings it up.
                Assert.Null(world.Find("UIRateUsWindow"));
                WalletTests.ChangeServerUser(world, "day", 2);
                Assert.Equal("Like us", Text(world, "UIRateUsWindow/Title"));

                // OK opens the store page through an Android VIEW intent on a market URI.
                world.Run("click OkButton");
                Assert.Contains(world.Log, line => line.Contains("startActivity(android.content.Intent {setAction(android.content.Intent.ACTION_VIEW); setData(android.net.Uri.parse(market://details?id="));
                // Losing focus, then regaining it, stands for leaving for the store and coming
                // back. The return pays the like bonus and closes the window, leaving 100 coins.
                world.Run("focus false");
                world.Run("focus true");
                world.Run("wait 2");
                Assert.Null(world.Find("UIRateUsWindow"));
                Assert.Equal(100, GameManager.getInstance().Coins);

                // The bonus is paid once: asked again, the server's error shows as a toast.
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_RateUs, new ShowWindowData
                {
                    contextData = new DataRateUs { LikeBonus = GameManager.getInstance().RemoteConfig.bonus_config.like_bonus }
                });
                world.Run("click OkButton");
                world.Run("focus true");
                world.Run("frames 2");
                Assert.Equal("6 : the like bonus is already collected", NativeApp.Toasts.Last());
                Assert.Equal(100, GameManager.getInstance().Coins);
            }
        }

        [Fact]
        public void StartupSpinShowsOnTheFirstLaunchTurnsOnceAndPaysThroughBigWinBeforeTheHome()
        {
            using (World world = new World(start: false, userType: "m"))
            {
                // Starting by hand runs the first-launch flow from the beginning, so the startup
                // spin comes before home.
                world.Start();
                Assert.Null(world.Find("UIHomeWindow"));
                // Native's end of its loading ads finds the launch already at the spin.
                NativeApp.SendToUnity("GiftAccountBridge", "_OnLoadingAdsShowingCompleted", "");
                world.Run("click SpinButton");
                // A second click while the wheel turns adds no rotation: exactly one TweenRotation
                // exists.
                world.Run("click SpinButton");
                Assert.Single(world.Find("UIStartupSpinWindow").GetComponentsInChildren<TweenRotation>());
                world.Run("wait 2");
                // Two seconds in, the wheel is still turning and no win shows. Six seconds later
                // it rests at 0 degrees, within two decimals, and the StarterReward panel shows,
                // with home still absent.
                Assert.NotEqual(0f, world.Find("spinContainer").transform.localEulerAngles.z);
                Assert.Null(world.Find("UIBigWinWindow"));
                world.Run("wait 6");
                Assert.Equal(0f, world.Find("spinContainer").transform.localEulerAngles.z, 2);
                Assert.Equal("StarterReward", Text(world, "NoAdHolder/fromLabel"));
                Assert.Null(world.Find("UIHomeWindow"));

                // Cool closes the spin and opens home, and both tutorial steps are logged to
                // analytics.
                world.Run("click CoolButton");
                world.Run("wait 1");
                Assert.Null(world.Find("UIStartupSpinWindow"));
                Assert.NotNull(world.Find("UIHomeWindow"));
                Assert.Contains("onEvent tutorial_step,resultinfo,Enter Spin", NativeApp.Analytics);
                Assert.Contains("onEvent tutorial_step,resultinfo,Finish Spin", NativeApp.Analytics);

                // On the next launch the spin is not shown again and home opens directly.
                world.Restart();
                Assert.Null(world.Find("UIStartupSpinWindow"));
                Assert.NotNull(world.Find("UIHomeWindow"));
            }
        }

        [Fact]
        public void BoxUnlockWindowsShowNativesRewardAndUnlockTheirOwnChest()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click SilverBox");
                // The unlock window's background sprite follows the box clicked.
                Assert.Equal("silveryBg@3x", world.Find("UINormalBoxUnlockWindow/Bg").GetComponent<UISprite>().spriteName);
                world.Run("click CloseButton");
                world.Run("click GoldenBox");
                Assert.Equal("goldenBg@3x", world.Find("UINormalBoxUnlockWindow/Bg").GetComponent<UISprite>().spriteName);
                // The golden box's reward label is one of three ranges.
                Assert.Contains(Text(world, "UINormalBoxUnlockWindow/RewardLabel"), new[] { "100-300", "100-600", "200-1100" });
                world.Run("click UnlockBtn");
                world.Run("frames 2");
                Assert.Null(world.Find("UINormalBoxUnlockWindow"));
                // Unlocking starts a 30-minute countdown, read as 29:59 if a second has ticked;
                // the silver box, left locked, has none.
                Assert.Matches("^00:(29:59|30:00)$", Countdown(world, "GoldenBox").Desc.text);
                Assert.Null(Countdown(world, "SilverBox"));
                // Exactly one reminder is queued, as JSON: a chest_full notice due 29 to 30
                // minutes from now, that is 1,740,000 to 1,800,000 ms.
                RemindLocalNotifyInfo reminder = LitJson.JsonMapper.ToObject<RemindLocalNotifyInfo>(Assert.Single(NativeApp.Reminders));
                Assert.Equal("chest_full", reminder.remind_type);
                Assert.Equal(RemindLocalNotifyConstant.type_chest_full_desc, reminder.desc);
                Assert.InRange(reminder.time - TimeUtils.GetTimeStamp(), 29 * 60 * 1000, 30 * 60 * 1000);

                // The negative chest unlocks through native's offer: taken, its window goes; done, the chest unlocks.
                world.Run("click NegativeBox");
                // The window is opened, closed and opened again before unlocking.
                world.Run("click CloseButton");
                world.Run("click NegativeBox");
                // The negative box shows a single reward of 50, 100 or 200 with a plus sign.
                Assert.Matches("^\\+(50|100|200)$", Text(world, "UINegativeBoxUnlockWindow/RewardLabel"));
                world.Run("click UnlockBtn");
                world.Run("frames 2");
                // UnlockBtn shows native's offer exactly once and closes the window. The chest
                // then counts down and queues a second reminder.
                Assert.Single(NativeApp.Shown, "ShowNegativeNativeDialog");
                Assert.Null(world.Find("UINegativeBoxUnlockWindow"));
                Assert.NotNull(Countdown(world, "NegativeBox"));
                Assert.Equal(2, NativeApp.Reminders.Count);
            }
        }

        [Fact]
        public void UnlockingChestCountsDownThenOpensForItsReward()
        {
            long unlockMs = NativeApp.ChestUnlockMs;
            // An unlock of 1.5 seconds makes the countdown end within the test; finally restores
            // the default.
            NativeApp.ChestUnlockMs = 1500;
            try
            {
                using (World world = new World(userType: "m"))
                {
                    world.Run("click SilverBox");
                    world.Run("click UnlockBtn");
                    world.Run("frames 2");
                    // With 1500 ms left the label reads 00:00:01, and the click-to-open holder is
                    // hidden while counting.
                    Assert.Equal("00:00:01", Countdown(world, "SilverBox").Desc.text);
                    Assert.Null(world.Find("SilverBox/ClickUnlockHolder"));
                    // Sleeps past the real unlock time; the wait then lets the box refresh into
                    // its openable state.
                    Thread.Sleep(1600);
                    world.Run("wait 1.1");
                    Assert.Null(Countdown(world, "SilverBox"));
                    Assert.NotNull(world.Find("SilverBox/ClickUnlockHolder"));

                    int coins = GameManager.getInstance().Coins;
                    // Opening pays 50, 100 or 200 coins through native's silver reward dialog and
                    // clears the holder.
                    world.Run("click SilverBox");
                    world.Run("wait 2");
                    Assert.Contains(world.Log, line => line.StartsWith("native: showBoxRewardDialog") && line.Contains("\"box_style\":\"Silver\""));
                    Assert.Contains(GameManager.getInstance().Coins - coins, new[] { 50, 100, 200 });
                    Assert.Null(world.Find("SilverBox/ClickUnlockHolder"));
                    coins = GameManager.getInstance().Coins;
                    // The coins paid survive a restart.
                    world.Restart();
                    Assert.Equal(coins, GameManager.getInstance().Coins);
                }
            }
            finally
            {
                NativeApp.ChestUnlockMs = unlockMs;
            }
        }

        [Fact]
        public void OfferwallBoxShowsOnItsDayAndOpensTheOfferwall()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click Entry");
                // The offerwall box is absent on day 1 and appears once the server user is on day
                // 3.
                Assert.Null(world.Find("OfferwallBox"));
                WalletTests.ChangeServerUser(world, "day", 3);
                // After CloseButton, Entry shows the offerwall once by itself. Clicking the box
                // shows it a second time and logs the chest click event.
                world.Run("click CloseButton");
                world.Run("click Entry");
                Assert.Single(NativeApp.Shown, "showOfferWall");
                world.Run("click OfferwallBox");
                Assert.Equal(2, NativeApp.Shown.Count(s => s == "showOfferWall"));
                Assert.Contains("onEvent home_chest_click,map_fyber_chest,map_fyber_chest", NativeApp.Analytics);
            }
        }
    }
}
