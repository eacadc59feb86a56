/*
 * Exercises the money user's map games (lucky spin, slot, quick hit, the basketball skin and the
 * level-two reward x2) and the Big Win and Get Coins windows. Each test reaches the map through
 * AtMap, which first plays stars through the server. It then clicks through a game and reads the
 * server's reward from the window's private curGameReward field. The assertions check that the
 * wheel angle, the reel sprites, the star counts and the coin totals agree with that reward, and
 * they check when each total changes. Static server switches such as CooldownSeconds and
 * SkinGameInMoney are changed only inside try/finally, so later tests see their old values.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Bridge.Data;
using g3_lib.MoneyUser;
using GameServer;
using Module.Game;
using Native;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using View.Data;
using View.Window;
using Xunit;

namespace Game.Tests
{
    public class MiniGameTests
    {
        /// <summary>A money user at the map, the first stars of the day played through the server.</summary>
        static World AtMap(int starsPlayed)
        {
            World world = new World(userType: "m");
            // The stars are played through the server and then followed by a restart, so the map
            // is built with the played count; with 0 the fresh login is used as it is.
            if (starsPlayed > 0)
            {
                GiftAppTests.Play(world, starsPlayed);
                world.Restart();
            }
            world.Run("click Entry");
            return world;
        }

        static GameReward Reward(UIBaseGameWindow window)
        {
            // Reads the private curGameReward field by reflection; if the field were renamed,
            // GetField would return null and this line would throw.
            return (GameReward)typeof(UIBaseGameWindow).GetField("curGameReward", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        static string Text(World world, string path) { return world.Find(path).GetComponent<UILabel>().text; }

        /// <summary>
        /// Counts Star components under the horizontal stars bar, which is how many stars the bar
        /// shows.
        /// </summary>
        static int StarsShown(World world) { return world.Find("HorizontalStarsBar(Clone)").GetComponentsInChildren<Widget.Star>().Length; }

        /// <summary>Closes the Big Win or Get Coins window, then lets the coins fly to the title bar.</summary>
        static void Collect(World world)
        {
            // The Big Win window closes with CollectButton and the Get Coins window with
            // coolButton, so the button present picks the click.
            world.Run(world.Find("CollectButton") != null ? "click CollectButton" : "click coolButton");
            world.Run("wait 2");
        }

        [Fact]
        public void LuckySpinStopsOnTheServersRewardAndAFailedPlayTakesTheStarBack()
        {
            using (World world = AtMap(0))
            {
                world.Run("click LuckySpin1");
                var window = world.Find("UILuckySpinWindow").GetComponent<UILuckySpinWindow>();
                world.Run("click StartBtn");
                // The star is counted in the bar as soon as the spin starts, before the server's
                // reward is known.
                Assert.Equal(1, StarsShown(world));
                world.Run("wait 9");
                GameReward reward = Reward(window);
                // The wheel has 12 slots 30 degrees apart, and each value appears twice, so
                // IndexOf takes the first. For example, a reward of 100 is at index 3, which is 90
                // degrees, so the wheel must rest near 270 degrees for the sum to wrap to 0.
                // Adding 0.5 lets an angle just under a full turn wrap to near 0 before it is
                // rounded to whole degrees.
                string[] slots = "0,20,50,100,200,400,0,20,50,100,200,400".Split(',');
                float slotAngle = System.Array.IndexOf(slots, reward.reward.ToString()) * 30f;
                Assert.Equal(0f, Mathf.Repeat(world.Find("SpinContent").transform.localEulerAngles.z + slotAngle + 0.5f, 360f), 0);
                // The server's is_big_win flag picks the window that announces the reward.
                Assert.NotNull(world.Find(reward.is_big_win ? "UIBigWinWindow" : "UIGetCoinsWindow"));
                Collect(world);

                // Two more server plays behind the window's back make the next start fail. The
                // star counted at start is taken back, so the bar shows one star, and the lock
                // collider is gone, so the window takes clicks again.
                GiftAppTests.Play(world, 2);
                world.Run("click StartBtn");
                world.Run("wait 1");
                Assert.Equal(1, StarsShown(world));
                Assert.Null(world.Find("UILuckySpinWindow/LockCollider"));
            }
        }

        [Fact]
        public void PayoutCountsTheStarAtOnceAddsTheCoinsAfterTheWindowAndGoesBackToTheMapAtTheLastStar()
        {
            using (World world = AtMap(1))
            {
                world.Run("click LuckySpin1");
                var window = world.Find("UILuckySpinWindow").GetComponent<UILuckySpinWindow>();
                int coins = GameManager.getInstance().Coins;
                // AtMap(1) has used the first star, so this loop plays stars 2 and 3 of the wheel.
                for (int star = 2; star <= 3; star++)
                {
                    world.Run("click StartBtn");
                    world.Run("wait 6");
                    // Six seconds in, the star is already counted but the coins are not.
                    Assert.Equal(star, GameManager.getInstance().CollectedStar);
                    Assert.Equal(coins, GameManager.getInstance().Coins);
                    int reward = Reward(window).reward;
                    world.Run("wait 3");
                    Collect(world);
                    // The coins arrive only after the reward window is collected; coins += reward
                    // keeps a running expected total across both plays.
                    Assert.Equal(coins += reward, GameManager.getInstance().Coins);
                    // The window stays open after star 2 and closes after star 3.
                    Assert.Equal(star < 3, world.Find("UILuckySpinWindow") != null);
                }
                Assert.NotNull(world.Find("UIMapWindow"));
                // Back on the map, the played wheel turns gray, Box1 becomes available and the
                // daily bonus stars read 3.
                world.Run("wait 3");
                Assert.NotNull(world.Find("LuckySpin1/GrayWheel"));
                Assert.NotNull(world.Find("Box1/AvailableObject"));
                Assert.Equal(3, GameManager.getInstance().DailyBonusStars);
            }
        }

        [Fact]
        public void BackBeforeAnyRewardGoesToTheMapWithoutAResult()
        {
            // Four played stars open the slot, and leaving it before any reward keeps the star
            // count at 4 and the slot lit on the map.
            using (World world = AtMap(4))
            {
                world.Run("click Slot1");
                world.Run("click BackButton");
                world.Run("wait 2");
                Assert.Null(world.Find("UISlotWindow"));
                Assert.NotNull(world.Find("Slot1/LightWheel"));
                Assert.Equal(4, GameManager.getInstance().CollectedStar);
            }
        }

        [Fact]
        public void SlotReelsStopOnTheRewardsIndexOrOnANoPrizeRow()
        {
            // With no cooldown, the big reward can be claimed at once; the old value is put back
            // in finally because the field is static and shared by every test.
            int cooldown = GiftServer.CooldownSeconds;
            GiftServer.CooldownSeconds = 0;
            try
            {
                using (World world = new World(userType: "m"))
                {
                    // Eighteen plays and a big-reward claim end day one, and the restart that
                    // follows lands on day 2.
                    GiftAppTests.Play(world, 18);
                    Gift3Network.GetBigReward(null, null);
                    world.Run("frames 1");
                    world.Restart();
                    Assert.Equal(2, GameManager.getInstance().DayInfo.day);
                    GiftAppTests.Play(world, 4);
                    world.Restart();
                    world.Run("click Entry");
                    world.Run("click Slot1");
                    var window = world.Find("UISlotWindow").GetComponent<UISlotWindow>();
                    string[] rewards = "0,50,100,150,200,250,400".Split(',');
                    // The server's dice give this user's second day slot a win, nothing, then a win.
                    for (int play = 0; play < 3; play++)
                    {
                        world.Run("click StartBtn");
                        world.Run("wait 6");
                        int reward = Reward(window).reward;
                        Assert.Equal(play != 1, reward > 0);
                        // A win lines up the sprite for the reward's index on all three reels, and
                        // a loss shows the row slot1, slot2, slot3. For example, a reward of 150
                        // is at index 3, so every Item2 shows slot3@3x.
                        string[] stops = reward > 0 ? Enumerable.Repeat("slot" + System.Array.IndexOf(rewards, reward.ToString()) + "@3x", 3).ToArray() : new[] { "slot1@3x", "slot2@3x", "slot3@3x" };
                        Assert.Equal(stops, Enumerable.Range(0, 3).Select(i => world.Find("Line" + i + "/Item2").GetComponent<UISprite>().spriteName).ToArray());
                        world.Run("wait 3");
                        Collect(world);
                    }
                    Assert.NotNull(world.Find("UIMapWindow"));
                    // Four stars before the slot plus three slot plays makes 7.
                    Assert.Equal(7, GameManager.getInstance().CollectedStar);
                }
            }
            finally
            {
                GiftServer.CooldownSeconds = cooldown;
            }
        }

        [Fact]
        public void QuickHitCountsCoinsForEachHitAndSendsTheHitsAsTheScore()
        {
            using (World world = AtMap(7))
            {
                world.Run("click QuickHit1");
                world.Run("click StartBtn");
                world.Run("wait 2");
                // Before play starts the countdown reads 15.00, and the first tap on the cat adds
                // no coins.
                Assert.Equal("15.00", Text(world, "TapCat/countDownTime"));
                world.Run("click Cat");
                Assert.Equal("x 0", Text(world, "TapCat/coinsAmount"));
                world.Run("wait 3");
                int coins = GameManager.getInstance().Coins;
                // After the extra three seconds each tap counts, so four taps give x 4, and
                // tapping TapButton adds nothing.
                for (int i = 0; i < 4; i++)
                {
                    world.Run("click Cat");
                    world.Run("frames 3");
                }
                world.Run("click TapButton");
                Assert.Equal("x 4", Text(world, "TapCat/coinsAmount"));
                Assert.NotEqual("15.00", Text(world, "TapCat/countDownTime"));
                // 21 seconds outlasts the 15-second countdown, after which the Get Coins window
                // shows the 4 hit coins as the score and the cat goes idle.
                world.Run("wait 21");
                Assert.Equal("x 4", Text(world, "UIGetCoinsWindow/rewardsBlock/coinsAmout"));
                Assert.NotNull(world.Find("IdelCat"));
                Collect(world);
                Assert.Equal(coins + 4, GameManager.getInstance().Coins);
                Assert.Equal(8, GameManager.getInstance().CollectedStar);
            }
        }

        /// <summary>
        /// At the map, with the remote config of the logins putting the basketball game in the quick
        /// hit's place.
        /// </summary>
        static World AtBasketball()
        {
            // The switch only has to hold while AtMap logs in, so it is reset in finally even when
            // AtMap throws, and the world is still returned.
            GiftServer.SkinGameInMoney = true;
            try
            {
                return AtMap(7);
            }
            finally
            {
                GiftServer.SkinGameInMoney = false;
            }
        }

        [Fact]
        public void BasketballPlaysInTheWindowAndTheScoreIsPaid()
        {
            using (World world = AtBasketball())
            {
                world.Run("click QuickHit1");
                MoneyUserGameConfig config = MoneyUserGameConfig.Instance;
                Assert.True(config.IsMoneyUser);
                // Under the basketball skin the money-user config reports a 30-second game at
                // level 1.
                Assert.Equal(30f, config.GameDuration);
                Assert.Equal(1, config.GameLevel);
                int coins = GameManager.getInstance().Coins;
                // The duration is shortened to 0.5 s so that the 600 ms Thread.Sleep below
                // outlasts it.
                config.GameDuration = 0.5f;

                world.Run("click PlayBtn");
                world.Run("event StartViewMoneyUser EnterClassicGame");
                Assert.Null(world.Find("StartViewMoneyUser"));
                // A tap and 130 frames throw the ball, and firing the ring and net triggers scores
                // it, which is why currentScore must be above zero.
                world.Run("tap");
                world.Run("frames 130");
                world.Run("trigger ball_2D triggerRing");
                world.Run("trigger ball_2D triggerNet");
                int score = Resources.Load<GoalSetting>("Configs/PlayerGoalSetting").currentScore;
                Assert.True(score > 0);
                Assert.Equal(score.ToString(), world.Find("ScoreText").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal("G3", SceneManager.GetActiveScene().name);

                // After the real-time sleep the game ends, returns to its start view and pays the
                // score as coins, which adds the eighth star.
                Thread.Sleep(600);
                world.Run("wait 2");
                Assert.Null(world.Find("AdventureViewMoneyUser(Clone)"));
                Assert.NotNull(world.Find("StartViewMoneyUser"));
                Assert.Equal("x " + score, Text(world, "UIGetCoinsWindow/rewardsBlock/coinsAmout"));
                Collect(world);
                Assert.Equal(coins + score, GameManager.getInstance().Coins);
                Assert.Equal(8, GameManager.getInstance().CollectedStar);
            }
        }

        static int LitHearts(Transform hearts)
        {
            // The search includes inactive children, but only hearts whose _onSprite is active
            // count as lit.
            return hearts.GetComponentsInChildren<Transform>(true).Count(t => t.name == "_onSprite" && t.gameObject.activeSelf);
        }

        [Fact]
        public void BasketballDurationDefaultsTo15sAndAFailedPlayDimsTheHeart()
        {
            using (World world = AtBasketball())
            {
                // With the basketball entry removed from the remote config, the duration falls
                // back to 15 seconds.
                GameManager.getInstance().RemoteConfig.misc_config.skin_game_in_money_config.basketball = null;
                world.Run("click QuickHit1");
                Assert.Equal(15f, MoneyUserGameConfig.Instance.GameDuration);
                MoneyUserGameConfig.Instance.GameDuration = 0.2f;

                // Two server plays first make this basketball play fail: one heart is lit while it
                // runs and none after it ends, and the window is left unlocked with its common
                // bars.
                GiftAppTests.Play(world, 2);
                Transform hearts = world.Find("HeartsContainer").transform;
                world.Run("click PlayBtn");
                world.Run("event StartViewMoneyUser EnterClassicGame");
                Assert.Equal(1, LitHearts(hearts));
                Thread.Sleep(300);
                world.Run("wait 1");
                Assert.NotNull(world.Find("StartViewMoneyUser"));
                Assert.Equal(0, LitHearts(hearts));
                Assert.NotNull(world.Find("UIBSKWindow/CommonBars(Clone)"));
                Assert.Null(world.Find("UIBSKWindow/LockCollider"));

                // The window's own OnEnable hides the base's, which must still listen for the guide.
                var listeners = (System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<NotificationController.NotificationDelegate>>)
                    typeof(NotificationController).GetField("listeners", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NotificationController.Instance);
                Assert.Contains(listeners[28003u], d => d.Target is UIBSKWindow);
            }
        }

        [Fact]
        public void LevelTwoGamesOpenRewardX2OnTop()
        {
            // Nine played stars reach the level-two games, whose start opens the reward x2 window
            // over the spin window and puts a gold background on the stars bar; OK closes only the
            // x2 window.
            using (World world = AtMap(9))
            {
                world.Run("click LuckySpin2");
                world.Run("frames 1");
                Assert.NotNull(world.Find("UIRewardX2Window"));
                Assert.NotNull(world.Find("UILuckySpinWindow"));
                Assert.Equal("GoldlsBillboardBg@3x", world.Find("HorizontalStarsBar(Clone)/BgSprite").GetComponent<UISprite>().spriteName);
                world.Run("click OkButton");
                Assert.Null(world.Find("UIRewardX2Window"));
                Assert.NotNull(world.Find("UILuckySpinWindow"));
            }
        }

        [Fact]
        public void BigWinAndGetCoinsShowTheAmountShowTheirAdAndRunTheCallbackOnClose()
        {
            using (World world = new World(userType: "m"))
            {
                int closed = 0;
                // A big win shows the shaking box first and then the amount with the big-win ad,
                // and collecting it runs the callback once and hides that ad.
                CommonController.Instance.showReward(new ShowAdRequest { is_big_win = true, reward_count = 300, reward_from = "Slot" }, () => closed++);
                world.Run("wait 1");
                Assert.NotNull(world.Find("UIBigWinWindow/ShakeBox"));
                world.Run("wait 2");
                Assert.Equal("x 300", Text(world, "AdHolder/RewardBar/RewardLabel"));
                Assert.Contains("showBigWinAd", NativeApp.Shown);
                world.Run("click CollectButton");
                Assert.Equal(1, closed);
                Assert.Contains("native: ad hideBigWinAd hidden", world.Log);
                Assert.Null(world.Find("UIBigWinWindow"));

                // A reward that is not a big win opens Get Coins with a Cool button, and closing
                // it shows an interstitial ad and runs the callback.
                CommonController.Instance.showReward(new ShowAdRequest { reward_count = 50, reward_from = "Slot" }, () => closed++);
                Assert.Equal("x 50", Text(world, "rewardsBlock/coinsAmout"));
                Assert.Equal("Cool", Text(world, "coolButton/buttonLabel"));
                world.Run("click coolButton");
                world.Run("frames 1");
                Assert.Contains("showInterstitialAd", NativeApp.Shown);
                Assert.Equal(2, closed);
                Assert.Null(world.Find("UIGetCoinsWindow"));

                // A zero reward hides the rewards block and labels the button OK.
                CommonController.Instance.showReward(new ShowAdRequest { reward_count = 0, reward_from = "Slot" }, () => closed++);
                Assert.Null(world.Find("rewardsBlock"));
                Assert.Equal("OK", Text(world, "coolButton/buttonLabel"));

                // Shown is cleared so that the last check only sees ads from this window.
                NativeApp.Shown.Clear();
                // Opening Big Win directly for a starter reward without a shake box uses the no-ad
                // holder, and closing it runs the callback without showing the big-win ad.
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_BigWin, new ShowWindowData
                {
                    contextData = new DataBigWin { reward = 100, rewardFrom = "StarterReward", needShakeBox = false, doWhenWindowClosed = () => closed++ }
                });
                world.Run("frames 1");
                Assert.Equal("x 100", Text(world, "NoAdHolder/rewardLabel"));
                Assert.Null(world.Find("AdHolder"));
                world.Run("click NoAdHolder/CoolButton");
                Assert.Equal(3, closed);
                Assert.DoesNotContain("showBigWinAd", NativeApp.Shown);
            }
        }
    }
}
