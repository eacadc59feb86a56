/*
 * Plays the gift grab board end to end. OpenStart fills the day's 18 stars through
 * GiftAppTests.Play, turns the server's GiftGrab switch on and fetches the same refresh status the
 * game uses, so each test knows every stage's hit reward in advance. Tap, Settle, PlayTo and Step
 * then drive the board in tenth-of-a-second steps, tapping away guide and big win windows and
 * passing crosses by video. Grab, the open box manager singleton, exposes the current stage and
 * the summed rewards for the asserts. Dispose turns the switch off and restores the culture that
 * one test changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameServer;
using GiftClient;
using Native;
using NorsaRia.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The gift grab: the daily bonus of a day whose stars are all collected, with the remote switch on.</summary>
    public class GiftGrabTests : IDisposable
    {
        /// <summary>
        /// Captured when xUnit builds the instance for a test, so Dispose can restore it after the
        /// de-DE case.
        /// </summary>
        readonly CultureInfo culture = CultureInfo.CurrentCulture;

        public void Dispose() { GiftServer.GiftGrab = false; CultureInfo.CurrentCulture = culture; }

        static GiftGrabOpenBoxManager Grab { get { return MonoSingleton<GiftGrabOpenBoxManager>.Instance; } }

        /// <summary>Collects the day's stars, opens today's card (the start window), and returns the round the server holds.</summary>
        static GiftGrabRefreshStatusAPIOutput OpenStart(World world)
        {
            GiftAppTests.Play(world, 18);
            GiftServer.GiftGrab = true;
            // The restart picks up the switch, so Entry on the full day opens the gift grab start
            // window.
            world.Restart();
            world.Run("click Entry");
            world.Run("wait 1");
            GiftGrabRefreshStatusAPIOutput status = null;
            // Asks the server for the round now held. Two frames let the callback fill status,
            // which stays null if none arrives.
            Client.GiftGrabRefreshStatus(s => status = s, null);
            world.Run("frames 2");
            return status;
        }

        static GiftGrabRefreshStatusAPIOutput Open(World world)
        {
            GiftGrabRefreshStatusAPIOutput status = OpenStart(world);
            // StartButton and a three-second wait bring up the board with its first stage.
            world.Run("click StartButton");
            world.Run("wait 3");
            return status;
        }

        static GiftGrabSingleStageReward Hit(GiftGrabRefreshStatusAPIOutput status, int stage)
        {
            // Stages are numbered from 1. Single throws unless exactly one reward in the stage is
            // marked hit.
            return status.stage_reward_sequence[stage - 1].reward_list.Single(r => r.hit);
        }

        /// <summary>Taps a box, then waits for the next stage's boxes, Bad Luck or You Won.</summary>
        static void Tap(World world)
        {
            world.Run("click GiftGrabBoxItem_Idle");
            Settle(world);
        }

        static void Settle(World world)
        {
            // Runs at most 200 steps, about 20 seconds. It stops once a result window shows, or
            // once the lock collider is gone and idle boxes are back; otherwise it throws.
            for (int i = 0; i < 200; i++)
            {
                Step(world);
                if (world.Find("UIGiftGrabBadLuckWindow") != null || world.Find("UIGiftGrabYouWonWindow") != null) return;
                if (world.Find("UIGiftGrabMainWindow/LockCollider") == null && world.Find("GiftGrabBoxItem_Idle") != null) return;
            }
            throw new Exception("the board never settled");
        }

        /// <summary>Plays on through the stages, by video after a cross, until the stage given is in play.</summary>
        static void PlayTo(World world, int stage)
        {
            // Stops at the stage asked for or at You Won. On Bad Luck it pays by video and waits
            // for the next stage before tapping again.
            while (Grab.CurOpenStage < stage && world.Find("UIGiftGrabYouWonWindow") == null)
            {
                if (world.Find("UIGiftGrabBadLuckWindow") != null)
                {
                    world.Run("wait 1");
                    world.Run("click Video");
                    world.Run("wait 3");
                }
                else Tap(world);
            }
        }

        /// <summary>A tenth of a second; a first day's guide or a big win that shows is tapped away.</summary>
        static void Step(World world)
        {
            world.Run("wait 0.1");
            // The guide's lock sprite and the big win window would block the board, so each step
            // clears them.
            if (world.Find("UIGuideWindow/LockPanel/LockSprite") != null) world.Run("click LockSprite");
            if (world.Find("UIBigWinWindow") != null) world.Run("click CollectButton");
        }

        static string Label(World world, string path) { return world.Find(path).GetComponent<UILabel>().text; }

        /// <summary>
        /// Last throws if no request matched the route.
        /// </summary>
        static string LastRequest(string route) { return GiftServer.Requests.Last(r => r.Contains(route)); }

        [Fact]
        public void StartWindowShowsTheStarsAndTheBoardHoldsFourBoxesAndTheLevelStrip()
        {
            using (World world = new World(userType: "m"))
            {
                GiftGrabRefreshStatusAPIOutput status = OpenStart(world);
                // The start window counts all 18 stars and names them as the price of the grab.
                Assert.Equal("18/18", Label(world, "UIGiftGrabStartGrabWindow/starNum"));
                Assert.Contains("x18 for Gift Grab", Label(world, "UIGiftGrabStartGrabWindow/GfitGrabTip"));

                world.Run("click StartButton");
                world.Run("wait 3");
                Assert.Null(world.Find("UIGiftGrabStartGrabWindow"));
                // The board holds four active idle boxes, and the heart count matches the server's
                // status.
                Assert.Equal(4, world.Find("BoxContainer").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name == "GiftGrabBoxItem_Idle"));
                Assert.Equal(status.heart_count.ToString(), Label(world, "HeartCount"));

                Transform strip = world.Find("LevelChildLayout").transform;
                // The level strip has 30 items: the first is selected, the 10th is a Jackpot and
                // the 30th the Super Jackpot.
                Assert.Equal(30, strip.childCount);
                Assert.Equal("GiftGrabLevelItem_1", strip.GetChild(0).name);
                Assert.Equal("level_bg_selected", strip.GetChild(0).Find("LevelBg").GetComponent<UISprite>().spriteName);
                Assert.Equal("GiftGrabLevelItem_Jackpot", strip.GetChild(9).name);
                Assert.Equal("GiftGrabLevelItem_SuperJackpot", strip.GetChild(29).name);
                Assert.Contains(world.Log, line => line == "onStartGameLevel:day1_gift_grab_1");
            }
        }

        [Fact]
        public void TapOpensTheBoxSendsItsRewardToTheTrayAndRevealsTheOthers()
        {
            using (World world = new World(userType: "m"))
            {
                GiftGrabRefreshStatusAPIOutput status = Open(world);
                // Picks the first stage whose hit isn't a cross, so the tap pays instead of
                // opening Bad Luck. First throws if every stage is a cross.
                int stage = Enumerable.Range(1, 30).First(s => Hit(status, s).reward_type != "cross");
                PlayTo(world, stage);
                int trayBefore = world.Find("RewardChildLayout").transform.childCount;

                world.Run("click GiftGrabBoxItem_Idle");
                List<string> shown = null;
                // Steps up to 60 times until all four boxes show their open backgrounds, then
                // reads their reward sprites.
                for (int i = 0; i < 60 && shown == null; i++)
                {
                    Step(world);
                    List<Transform> open = world.Find("BoxContainer").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.Find("OpenBg").gameObject.activeSelf).ToList();
                    if (open.Count == 4) shown = open.Select(t => t.Find("BoxRewardDetail/RewardImg").GetComponent<UISprite>().spriteName).ToList();
                }
                // Compared sorted, since the order the boxes hold the stage's four rewards in is
                // not fixed.
                Assert.Equal(status.stage_reward_sequence[stage - 1].reward_list.Select(r => "open_box_" + r.reward_type).OrderBy(s => s), shown.OrderBy(s => s));

                Transform tray = world.Find("RewardChildLayout").transform;
                // The tray gains one item, showing the hit reward's type and amount.
                Assert.Equal(trayBefore + 1, tray.childCount);
                Transform item = tray.GetChild(tray.childCount - 1);
                Assert.Equal("reward_get_" + Hit(status, stage).reward_type, item.Find("RewardImg").GetComponent<UISprite>().spriteName);
                Assert.Equal(Hit(status, stage).reward, item.Find("RewardCount").GetComponent<UILabel>().text);

                Settle(world);
                // Once settled, the next stage is in play and the finished stage's level
                // background is back to normal.
                Assert.Equal(stage + 1, Grab.CurOpenStage);
                Assert.Equal("level_bg_normal", world.Find("LevelChildLayout").transform.GetChild(stage - 1).Find("LevelBg").GetComponent<UISprite>().spriteName);
            }
        }

        [Fact]
        public void RewardsOfATypeAddUp()
        {
            using (World world = new World(userType: "m"))
            {
                GiftGrabRefreshStatusAPIOutput status = Open(world);
                // Playing to stage 16 opens stages 1 to 15.
                PlayTo(world, 16);
                foreach (string type in new[] { "coin", "heart", "card" })
                {
                    // Each type's total is its hits' rewards parsed as invariant decimals. A type
                    // never hit has no key, and crosses are never stored.
                    double sum = Enumerable.Range(1, 15).Select(s => Hit(status, s)).Where(r => r.reward_type == type).Sum(r => double.Parse(r.reward, CultureInfo.InvariantCulture));
                    GiftGrabRewardItem.GiftGrabRewardType key = (GiftGrabRewardItem.GiftGrabRewardType)Enum.Parse(typeof(GiftGrabRewardItem.GiftGrabRewardType), type);
                    if (sum == 0) Assert.False(Grab.TotlalUserReward.ContainsKey(key));
                    else Assert.Equal(sum, double.Parse(Grab.TotlalUserReward[key].reward, CultureInfo.InvariantCulture));
                }
                Assert.False(Grab.TotlalUserReward.ContainsKey(GiftGrabRewardItem.GiftGrabRewardType.cross));
            }
        }

        [Fact]
        public void CrossOffersVideoOrHeartToPlayOnAndGivingUpForfeits()
        {
            using (World world = new World(userType: "m"))
            {
                GiftGrabRefreshStatusAPIOutput status = Open(world);
                int coins = GameManager.getInstance().Coins;
                // The indices below need at least three crosses among the 30 stages.
                List<int> crosses = Enumerable.Range(1, 30).Where(s => Hit(status, s).reward_type == "cross").ToList();

                PlayTo(world, crosses[0]);
                Tap(world);
                world.Run("wait 3");
                // The first cross offers a heart as well as video. Video shows a rewarded ad and
                // moves play past the crossed stage.
                Assert.NotNull(world.Find("btns/playHeart/Heart"));
                world.Run("click Video");
                Assert.Contains("showRewardVideoAd", NativeApp.Shown);
                world.Run("wait 3");
                Assert.Null(world.Find("UIGiftGrabBadLuckWindow"));
                Assert.Equal(crosses[0] + 1, Grab.CurOpenStage);

                PlayTo(world, crosses[1]);
                Tap(world);
                world.Run("wait 3");
                // The second cross spends the heart, leaving 0, and play moves on.
                world.Run("click Heart");
                world.Run("wait 3");
                Assert.Equal("0", Label(world, "HeartCount"));
                Assert.Equal(crosses[1] + 1, Grab.CurOpenStage);

                PlayTo(world, crosses[2]);
                Tap(world);
                world.Run("wait 3");
                // With no heart left, the heart option is gone. Bad Luck lists one item per reward
                // kind won, and so does the lose window after GiveUp.
                Assert.Null(world.Find("btns/playHeart"));
                Assert.Equal(Grab.TotlalUserReward.Count, world.Find("UIGiftGrabBadLuckWindow/content").transform.childCount);
                world.Run("click GiveUp");
                world.Run("frames 2");
                Assert.Equal(Grab.TotlalUserReward.Count, world.Find("UIGiftGrabLoseRewardWindow/Content").transform.childCount);
                world.Run("click GiveUpBtn");
                world.Run("wait 1");

                // Forfeiting reports stage 0 and the one heart used, pays no coins, and closes the
                // board and the map; day 2 then cools down.
                Assert.EndsWith("{\"finished_stage_index\":0,\"used_heart_count\":1}", LastRequest("/gift_grab/get_reward/"));
                Assert.Null(world.Find("UIGiftGrabMainWindow"));
                Assert.Null(world.Find("UIMapWindow"));
                Assert.Equal(coins, GameManager.getInstance().Coins);
                world.Run("wait 2");
                Assert.NotNull(world.Find("CoolDownDay(Clone)"));
            }
        }

        [Fact]
        public void SuperJackpotEndsTheRoundAndYouWonRevealsTheRewardsOneByOne()
        {
            using (World world = new World(userType: "m"))
            {
                GiftGrabRefreshStatusAPIOutput status = Open(world);
                int coins = GameManager.getInstance().Coins;
                while (world.Find("UIGiftGrabYouWonWindow") == null) PlayTo(world, Grab.CurOpenStage + 1);

                // All 30 stages are reported finished with no hearts, and every coin hit is paid.
                Assert.EndsWith("{\"finished_stage_index\":30,\"used_heart_count\":0}", LastRequest("/gift_grab/get_reward/"));
                int won = Enumerable.Range(1, 30).Select(s => Hit(status, s)).Where(r => r.reward_type == "coin").Sum(r => int.Parse(r.reward));
                Assert.Equal(coins + won, GameManager.getInstance().Coins);

                int kinds = Grab.TotlalUserReward.Count;
                // Each Mask click reveals one more reward kind: the i-th wait shows i items.
                for (int i = 1; i <= kinds; i++)
                {
                    world.Run("wait 1");
                    Assert.Equal(i, world.Find("YouWonUI/content").transform.Cast<Transform>().Count());
                    if (i < kinds) world.Run("click Mask");
                }
                // The coin line shows the coins won, and a last Mask click closes the window and
                // the map.
                Assert.Contains("x " + won + " coins", world.Find("YouWonUI/content").GetComponentsInChildren<ShowRewardText>(true).Select(t => t.reward));

                world.Run("click Mask");
                world.Run("wait 6");
                Assert.Null(world.Find("UIGiftGrabYouWonWindow"));
                Assert.Null(world.Find("UIMapWindow"));
                world.Run("wait 2");
                // The finished day then cools down as day 2.
                Assert.Equal("2", Label(world, "CoolDownDay(Clone)/dayNumber"));
            }
        }

        [Fact]
        public void BoxesOpenedInARowFollowTheAdStylesInTurn()
        {
            using (World world = new World(userType: "m"))
            {
                Open(world);
                PlayTo(world, 2);
                // The second box's ad is an interstitial, shown after the reward; the third's a big win, whose window comes first.
                world.Run("click GiftGrabBoxItem_Idle");
                world.Run("wait 3");
                Assert.Null(world.Find("UIBigWinWindow"));
                Settle(world);
                PlayTo(world, 3);
                world.Run("click GiftGrabBoxItem_Idle");
                world.Run("wait 3");
                Assert.NotNull(world.Find("UIBigWinWindow"));
            }
        }

        [Fact]
        public void BackGivesUpClaimingWhatWasWonOrForfeitingWithoutIt()
        {
            using (World world = new World(userType: "m"))
            {
                Open(world);
                world.Run("click BackBtn");
                // Back first asks for confirmation, and GoOn closes it and keeps playing.
                Assert.Equal("You're only 29 stages away from next jackpot with a guaranteed prize!", Label(world, "GiveUpTipsLabel"));
                world.Run("click GoOnBtn");
                Assert.Null(world.Find("UIGiftGrabGiveUpWindow"));

                world.Run("click BackBtn");
                world.Run("click GiveUpBtn");
                world.Run("wait 1");
                // Giving up at the start reports stage 0 with no hearts and closes the board and
                // the map.
                Assert.EndsWith("{\"finished_stage_index\":0,\"used_heart_count\":0}", LastRequest("/gift_grab/get_reward/"));
                Assert.Null(world.Find("UIGiftGrabMainWindow"));
                Assert.Null(world.Find("UIMapWindow"));
            }
            // A device that writes decimals with a comma.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            using (World world = new World(userType: "m"))
            {
                GiftGrabRefreshStatusAPIOutput status = Open(world);
                int coins = GameManager.getInstance().Coins;
                // The later of the first coin stage and the first card stage, so both kinds are
                // won by the time play reaches the next stage. First throws if a type is never
                // hit.
                int stage = new[] { "coin", "card" }.Max(type => Enumerable.Range(1, 30).First(s => Hit(status, s).reward_type == type));
                PlayTo(world, stage + 1);
                world.Run("click BackBtn");
                world.Run("click GiveUpBtn");
                world.Run("wait 1");
                // Backing out here claims the rewards: it reports the stage in play, pays the
                // coins of stages 1 to stage and opens You Won.
                Assert.EndsWith("{\"finished_stage_index\":" + (stage + 1) + ",\"used_heart_count\":0}", LastRequest("/gift_grab/get_reward/"));
                int won = Enumerable.Range(1, stage).Select(s => Hit(status, s)).Where(r => r.reward_type == "coin").Sum(r => int.Parse(r.reward));
                Assert.Equal(coins + won, GameManager.getInstance().Coins);
                Assert.NotNull(world.Find("UIGiftGrabYouWonWindow"));

                // The cards won add up to one card: You Won shows it with a decimal point, the wallet lists it.
                double card = Enumerable.Range(1, stage).Select(s => Hit(status, s)).Where(r => r.reward_type == "card").Sum(r => double.Parse(r.reward, CultureInfo.InvariantCulture));
                List<string> shown = new List<string>();
                // One more pass than there are kinds, so every reward is revealed and the last
                // click closes; each reward label present is recorded.
                for (int i = 0; i <= Grab.TotlalUserReward.Count; i++)
                {
                    world.Run("wait 1");
                    if (world.Find("GiftGrabGetRewardItem(Clone)/reward") != null) shown.Add(Label(world, "GiftGrabGetRewardItem(Clone)/reward"));
                    world.Run("click Mask");
                }
                // Even under de-DE, both You Won and the wallet show the card's worth with a
                // decimal point.
                Assert.Contains("$ " + card.ToString(CultureInfo.InvariantCulture), shown);
                world.Run("wait 8");
                world.Run("click Wallet");
                world.Run("click MyWallet");
                Assert.Equal(card.ToString(CultureInfo.InvariantCulture), Label(world, "CoolDownCardItem(Clone)/worthLabel"));
            }
        }
    }
}
