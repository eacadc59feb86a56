/*
 * Drives the game through a World harness to check the cash spin. With all 18 of a day's stars
 * collected, the wheel lands on a prize the server chooses, pays it and clears the stars. Without
 * them, the spin leads to a Get More notice instead. The map's daily bonus entry follows the bonus
 * stars and swaps the spin for the gift grab when the server's GiftGrab switch is on. Each test
 * builds its own World in a using block. Dispose turns the static switch off again, so a test that
 * sets it does not carry it into the next test.
 */
using System;
using System.Linq;
using GameServer;
using NorsaRia.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The cash spin, its Get More notice, and the map's daily bonus entry.</summary>
    public class CashSpinTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so GiftGrab is
        /// false again whatever the test set.
        /// </summary>
        public void Dispose() { GiftServer.GiftGrab = false; }

        static string Label(World world, string path) { return world.Find(path).GetComponent<UILabel>().text; }

        [Fact]
        public void WithEveryStarTheWheelStopsOnTheServersPrizeWhichIsPaidAndTheStarsCleared()
        {
            using (World world = new World(userType: "m"))
            {
                // Plays all 18 stars of the day through the server, then restarts so the home
                // screen reloads with the full day.
                GiftAppTests.Play(world, 18);
                world.Restart();
                int coins = GameManager.getInstance().Coins;
                world.Run("click Entry");
                // With every star, Entry opens the cash spin straight away and gives it no close
                // button; the wheel holds 8 prize slots.
                Assert.Null(world.Find("UICashSpinWindow/closeButton"));
                Assert.Equal(8, world.Find("rewardContainer").transform.childCount);

                world.Run("click SpinButton");
                world.Run("wait 5.5");
                Assert.Contains(GiftServer.Requests, r => r.Contains("/game_center/get_big_reward/"));
                // Turns the wheel's resting rotation into a slot. For example, z = 270 gives stop
                // = 90, and 90 / 45 = 2, so reward_list[2]. For z = 1, stop = 359, which rounds to
                // 8, and % 8 folds it back to slot 0.
                float stop = (360f - world.Find("spinContainer").transform.localEulerAngles.z) % 360f;
                int prize = int.Parse(GameManager.getInstance().BigRewardConfig.reward_list[(int)Math.Round(stop / 45f) % 8]);
                world.Run("wait 3");
                // A prize of 500 or more is paid through the big win window and a smaller one
                // through the get coins window; their buttons differ, so the next line clicks
                // whichever one exists.
                Assert.NotNull(world.Find(prize >= 500 ? "UIBigWinWindow" : "UIGetCoinsWindow"));
                world.Run(world.Find("CollectButton") != null ? "click CollectButton" : "click coolButton");
                world.Run("wait 1");

                Assert.Equal(coins + prize, GameManager.getInstance().Coins);
                Assert.Equal(0, GameManager.getInstance().CollectedStar);
                Assert.Null(world.Find("UICashSpinWindow"));
                Assert.Null(world.Find("UIMapWindow"));
                // Once both windows are gone, home shows day 2 cooling down after a short wait.
                world.Run("wait 2");
                Assert.Equal("2", Label(world, "CoolDownDay(Clone)/dayNumber"));
            }
        }

        [Fact]
        public void WithoutEveryStarTheSpinOpensGetMoreWhichClosesBoth()
        {
            // With no stars, Entry opens the map, and the map's spinGame opens the cash spin, this
            // time with a close button.
            using (World world = new World(userType: "m"))
            {
                world.Run("click Entry");
                world.Run("click spinGame");
                Assert.NotNull(world.Find("UICashSpinWindow/closeButton"));
                Assert.Equal(8, world.Find("rewardContainer").transform.childCount);

                world.Run("click SpinButton");
                // Spinning without the stars opens Get More instead, naming the 18 stars the bonus
                // needs; its button closes both windows and leaves the map.
                Assert.Equal("x18 for Daily Bonus.", Label(world, "UIGetMoreWindow/Desc"));
                world.Run("click UiButton");
                Assert.Null(world.Find("UIGetMoreWindow"));
                Assert.Null(world.Find("UICashSpinWindow"));
                Assert.NotNull(world.Find("UIMapWindow"));
                // No big reward request reaches the server on this path.
                Assert.DoesNotContain(GiftServer.Requests, r => r.Contains("get_big_reward"));
            }
        }

        [Fact]
        public void DailySpinFollowsTheBonusStarsAndOpensTheSwitchedWindow()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click Entry");
                Assert.Equal("0/18", Label(world, "DailySpin/starsLabel"));
                // Adding bonus stars while the map is open updates both star labels right away.
                GameManager.getInstance().AddDailyBonusStars(2);
                Assert.Equal("2/18", Label(world, "DailySpin/starsLabel"));
                Assert.Equal("2/18", Label(world, "DailySpin/giftStarsLabel"));
                // With the switch off, the entry offers the spin and not the grab.
                Assert.Null(world.Find("DailySpin/GrabGame"));
                world.Run("click spinGame");
                Assert.NotNull(world.Find("UICashSpinWindow"));
                world.Run("click closeButton");
                world.Run("click BackButton");
                GameManager.getInstance().AddDailyBonusStars(1);

                // The switch is read at start, so a restart is needed after turning it on; after
                // it, only GrabGame is offered.
                GiftServer.GiftGrab = true;
                world.Restart();
                world.Run("click Entry");
                Assert.Null(world.Find("DailySpin/spinGame"));
                world.Run("click GrabGame");
                // The start window reads 0/18 after the restart, so the stars added by
                // AddDailyBonusStars do not show in it.
                Assert.Equal("0/18", Label(world, "UIGiftGrabStartGrabWindow/starNum"));
                world.Run("click StartButton");
                // With too few stars, StartButton closes the start window and no board opens.
                Assert.Null(world.Find("UIGiftGrabStartGrabWindow"));
                Assert.Null(world.Find("UIGiftGrabMainWindow"));
            }
        }
    }
}
