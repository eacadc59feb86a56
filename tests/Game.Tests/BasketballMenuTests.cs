/*
 * Covers the home screen and what it opens: the records and the current skin, the Classic and PvP
 * entries, unlocking and trying skins, team choice, settings, the GDPR prompt and in-app
 * purchases. AtHome builds a World with the tutorial marked as seen and a team chosen, then loads
 * the menu scene; Reload loads that scene again so it shows values the tests changed afterwards on
 * the shared managers. The tests set state on singletons such as CommonDataManager, NativeApp and
 * PlayerPrefs, drive the screen through World.Run commands and BasketballPlayTests.Goal, and check
 * the screen together with what was saved or written to the event log.
 */
using System.Collections.Generic;
using BSKData;
using GiftCore.Iap;
using Native;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BasketballMenuTests
    {
        /// <summary>A good user who has played the tutorial, on the home screen.</summary>
        static World AtHome()
        {
            World world = new World();
            CommonDataManager.Instance.HadShowGuide = true;
            TeamManager.Instance.CurrentTeamName = "Sharks";
            // The flags are set before the menu loads, so it opens on the home screen rather than
            // the tutorial or the team list.
            Reload();
            return world;
        }

        static void Reload()
        {
            BSKSceneManager.LoadMenuScene();
            // Ten frames let the menu build before callers look up its objects.
            Engine.Frames(10);
        }

        static string Text(World world, string name)
        {
            return world.Find(name).GetComponent<Text>().text;
        }

        [Fact]
        public void HomeScreenShowsTheRecordsAndTheSkin()
        {
            using (World world = AtHome())
            {
                NativeApp.BestScore = 99;
                CommonDataManager.Instance.BestScore = 12;
                // The home screen shows the values it had when it loaded, so the new records
                // appear only after a reload; 12 and 99 differ, so the two fields cannot be mixed
                // up.
                Reload();
                Assert.Equal("12", Text(world, "_LocalRecordText"));
                Assert.Equal("99", Text(world, "_WorldRecordText"));
                Assert.Equal("ball_classic", world.Find("_CurrentSkin").GetComponent<Image>().sprite.name);
                Assert.NotNull(world.Find("_SkinPreview").GetComponent<Image>().sprite);
            }
        }

        [Fact]
        public void StartButtonEntersClassic()
        {
            using (World world = AtHome())
            {
                world.Run("click StartBtn");
                world.Run("frames 5");
                Assert.Equal(BSKGameModel.Classic, UserDataManager.Instance.CurrentPattern);
                Assert.NotNull(world.Find("ClassicView"));
                Assert.Null(world.Find("StartView"));
                BasketballPlayTests.Goal(world);
                // A single Classic goal adds exactly one to the saved goal count.
                Assert.Equal(1, CommonDataManager.Instance.GoalsNum);
            }
        }

        [Fact]
        public void PvPOpensOnlyOnceItsConditionIsReached()
        {
            using (World world = AtHome())
            {
                // A best score of 0 out of the 20 needed leaves PvP locked, so the button shows a
                // toast and no loading view.
                Assert.Equal("Best score 0/20", Text(world, "_PvpUnlockProgressTxt"));
                world.Run("click PvPBtn");
                Assert.Equal("Score 20 in Classic to unlock PvP", Text(world, "_PvpUnlockToastTxt"));
                Assert.Null(world.Find("PVPLoadingView"));

                CommonDataManager.Instance.BestScore = 20;
                // Raising the best score is not enough by itself; the test also sends
                // LOGIN_COMPLETE so the home screen checks the condition again without a reload.
                NotificationController.Instance.SendNotification(NotificationConst.LOGIN_COMPLETE);
                world.Run("click PvPBtn");
                Assert.Equal(BSKGameModel.PvP, UserDataManager.Instance.CurrentPattern);
                Assert.NotNull(world.Find("PVPLoadingView"));
            }
        }

        [Fact]
        public void PvPRoundsFromTheHomeAreRecordedAndSetTheNextAILevel()
        {
            using (World world = AtHome())
            {
                // A fixed seed makes the AI's skin and its scoring pace the same on every run.
                UnityEngine.Random.InitState(14);
                CommonDataManager.Instance.BestScore = 20;
                Reload();
                world.Run("click PvPBtn");
                world.Run("frames 1");
                Assert.Equal("AI LEVEL 1", Text(world, "PVPLoadingView/_AILevelText"));
                // Two seconds take the loading view through to the PvP round, which starts at one
                // minute.
                world.Run("wait 2");
                Assert.Equal("01:00", Text(world, "PvPView/TextTime"));
                Assert.Equal("ball_fire", world.Find("PvPView/AISkin").GetComponent<Image>().sprite.name);
                Assert.Equal("0", Text(world, "OpponentScore"));
                for (int i = 0; i < 8; i++) BasketballPlayTests.Goal(world);
                string playerScore = Text(world, "SelfScore");
                // The AI's score at this point is the lower bound for its final score.
                int aiScore = int.Parse(Text(world, "OpponentScore"));
                world.Run("wait 40");
                string aiFinalScore = Text(world, "OpponentScore");
                // After the clock runs out, the AI has at least its mid-round score and at least
                // 1, but always less than the player; for example, with the player at 30 and the
                // AI at 6, the AI ends between 6 and 29.
                Assert.InRange(int.Parse(aiFinalScore), System.Math.Max(1, aiScore), int.Parse(playerScore) - 1);
                world.Run("collide ball_2D floor");
                Assert.Null(world.Find("PvPView"));
                Assert.Equal("WIN", Text(world, "PVPScoreView/_ResultText"));
                Assert.Equal(playerScore, Text(world, "PVPScoreView/_ScoreText"));
                Assert.Equal(aiFinalScore, Text(world, "PVPScoreView/_AIScoreText"));
                // The record is kept from the AI's side: the player's win is counted as a fail for
                // AI level 1, so the win rate is 0 out of 1.
                Assert.Contains("\"aiLevel\":1,\"winCount\":0,\"failCount\":1,\"winRate\":0.0", PlayerPrefs.GetString("ai_record"));
                world.Run("click BtnHome");
                world.Run("frames 10");

                world.Run("click PvPBtn");
                world.Run("frames 1");
                Assert.Equal("AI LEVEL 1", Text(world, "PVPLoadingView/_AILevelText"));
                // 64 seconds with no throw runs past the 01:00 clock, so the player loses with 0.
                world.Run("wait 64");
                world.Run("collide ball_2D floor");
                Assert.Equal("LOST", Text(world, "PVPScoreView/_ResultText"));
                Assert.Equal("0", Text(world, "PVPScoreView/_ScoreText"));
                // The best score shown is still the first round's score.
                Assert.Equal(playerScore, Text(world, "PVPScoreView/_BestScoreText"));
                // The AI's win now makes 1 win and 1 fail, a rate of 1 / 2 = 0.5.
                Assert.Contains("\"aiLevel\":1,\"winCount\":1,\"failCount\":1,\"winRate\":0.5", PlayerPrefs.GetString("ai_record"));
                List<PvPGameRecord> records = GameRecordManager.Instance.LoadPvPGameRecord();
                // Saved rounds come back in play order, with the player's results.
                Assert.Equal(new[] { GameResult.Win, GameResult.Lost }, records.ConvertAll(r => r.Result));
                Assert.All(records, r => Assert.Equal(1, r.AILevel));
                // First-time events are logged once across both rounds, while the lifetime and
                // daily counts reach 2.
                Assert.Single(world.Log.FindAll(l => l == "Event pvp_first_time action=start"));
                Assert.Single(world.Log.FindAll(l => l.StartsWith("Event first_result_pvp")));
                Assert.Contains("Event first_result_pvp result=win", world.Log);
                Assert.Contains("Event pvp_result result=1_lost", world.Log);
                Assert.Contains("Event lifetime_play_pvp action=2", world.Log);
                Assert.Contains("Event daily_play_pvp action=2", world.Log);

                world.Run("click BtnHome");
                world.Run("frames 10");
                world.Run("click PvPBtn");
                world.Run("frames 1");
                // After one win and one loss at level 1, the next round moves to AI level 2.
                Assert.Equal("AI LEVEL 2", Text(world, "PVPLoadingView/_AILevelText"));
            }
        }

        [Fact]
        public void ReachedConditionsUnlockSkinsWithOneDialogAfterAnother()
        {
            using (World world = AtHome())
            {
                List<BallSkinModel> told = new List<BallSkinModel>();
                // Collects every skin the unlock notification announces, in order.
                NotificationController.Instance.AddNotificationListener(NotificationConst.UNLOCK_NEW_BALL, n => told.Add((BallSkinModel)n.param[0]));
                CommonDataManager.Instance.GoalsNum = 20;
                CommonDataManager.Instance.PlaySessions = 9;
                BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum);
                // Ending a game triggers a second check, so two skins are announced across the two
                // calls.
                MonoSingleton<GameController>.Instance.ChangeStateToGameOver();
                Assert.Equal(new[] { "Ice", "Lightning" }, told.ConvertAll(s => s.Skin.SkinName));
                BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum);
                // A repeated check announces nothing new: a skin is reported only when it first
                // unlocks.
                Assert.Equal(2, told.Count);

                BSKSceneManager.LoadMenuScene();
                Engine.Frames(5);
                Assert.True(world.Find("_RedDot").activeSelf);
                Assert.Equal("Ice", Text(world, "_SkinName"));
                // The unlock dialogs come one after another, in the order the skins were
                // announced, and each OK moves to the next.
                world.Run("click _BtnOk");
                Assert.Equal("Lightning", Text(world, "_SkinName"));
                world.Run("click _BtnOk");
                Assert.Null(world.Find("SkinUnlockView"));
                // Once the last dialog closes, the queue of new skins is empty.
                Assert.Empty(BallSkinManager.Instance.NewUnlockedSkins);

                world.Run("click SkinBtn");
                // Opening the skin view clears the red dot.
                Assert.Null(world.Find("_RedDot"));
            }
        }

        [Fact]
        public void AnUnlockedSkinChosenInTheSkinViewIsTheBallsAfterARestart()
        {
            using (World world = AtHome())
            {
                CommonDataManager.Instance.GoalsNum = 20;
                BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum);
                world.Run("click SkinBtn");
                Assert.Equal(7, world.Find("SkinView/ScrollRect/Viewport/Content/Grid").transform.childCount);
                // An unlocked skin shows no condition text, while a locked one shows what unlocks
                // it.
                Assert.Null(world.Find("Ice/TxtSkinDesc"));
                Assert.Equal("Use 3 skins", Text(world, "Rainbow/TxtSkinDesc"));
                world.Run("click Ice/BtnSkin");
                // Clicking the locked Rainbow does not change the choice, so Ice stays selected.
                world.Run("click Rainbow/BtnSkin");
                world.Run("click BtnBack");
                world.Run("frames 1");
                Assert.Null(world.Find("SkinView"));
                Assert.Equal("ball_ice", world.Find("_CurrentSkin").GetComponent<Image>().sprite.name);

                // The choice is stored: it survives a restart and becomes the in-game ball.
                world.Restart();
                Assert.Null(world.Find("_RedDot"));
                Assert.Equal("ball_ice", world.Find("_CurrentSkin").GetComponent<Image>().sprite.name);
                world.Run("click StartBtn");
                world.Run("frames 5");
                Assert.Equal("ball_ice", world.Find("ball_2D/figure").GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void ALockedSkinIsTriedForOneRoundAfterAnAd()
        {
            using (World world = AtHome())
            {
                world.Run("click SkinBtn");
                // The try button lends the locked Fire skin; the two frames let it take effect
                // before leaving the view.
                world.Run("click Fire/BtnTry");
                world.Run("frames 2");
                world.Run("click BtnBack");
                world.Run("click AdventureBtn");
                world.Run("click EnterGame");
                world.Run("click StartGame");
                world.Run("frames 20");
                Assert.Equal("ball_fire", world.Find("ball_2D/figure").GetComponent<Image>().sprite.name);
                world.Run("tap");
                // Three goals win level 1 and end the round.
                for (int i = 0; i < 3; i++) BasketballPlayTests.Goal(world);
                world.Run("wait 3");
                Assert.Equal(1, PlayerPrefs.GetInt("TrySkinTimes"));
                // After the round, the home screen shows the classic ball again, so the try lasted
                // a single round; the try count is saved as 1.
                Assert.Equal("ball_classic", world.Find("_CurrentSkin").GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void UntilATeamIsChosenTheMenuOpensTheTeamListThenHome()
        {
            // No team is chosen in this world, so the menu opens the team list with its first team
            // shown instead of the home screen.
            using (World world = new World())
            {
                CommonDataManager.Instance.HadShowGuide = true;
                Reload();
                Assert.Null(world.Find("StartView"));
                Assert.Equal("Tigers", Text(world, "ChooseTeamView/TxtTeamName"));
                world.Run("click Sharks/BtnTeam");
                world.Run("click BtnChoose");
                world.Run("click BtnYes");
                world.Run("frames 2");
                Assert.Null(world.Find("ChooseTeamView"));
                Assert.NotNull(world.Find("StartView"));

                world.Restart();
                // The confirmed team is stored and survives a restart, which then opens the home
                // screen directly.
                Assert.Equal("Sharks", TeamManager.Instance.CurrentTeamName);
                Assert.NotNull(world.Find("StartView"));
                Assert.Null(world.Find("ChooseTeamView"));
            }
        }

        [Fact]
        public void SettingsGiveFeedbackAndTheirDebugViewSwitchesTheUserType()
        {
            using (World world = AtHome())
            {
                world.Run("click SettingBtn");
                world.Run("click FeedBackItem");
                // The feedback item hands off to the native layer, which records "feedback" as
                // shown.
                Assert.Contains("feedback", NativeApp.Shown);
                world.Run("click BtnBack");
                world.Run("frames 1");
                Assert.Null(world.Find("HomeSettingView"));

                world.Run("click SettingBtn");
                Assert.Null(world.Find("DebugBlock"));
                // The debug block is hidden at first and appears after five two-finger touches.
                for (int i = 0; i < 5; i++) world.Run("touches 2");
                world.Run("click DebugBlock");
                world.Run("click changeToMoney");
                world.Run("wait 1");
                // The debug button changes the user type and reloads into the scene checked here.
                Assert.Equal("m", GiftClient.GiftUserInfoCache.Instance.CurrentUser.ut);
                Assert.Equal("G3", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void GdprAsksOnceInTheCountriesOfItsList()
        {
            using (World world = AtHome())
                Assert.Null(world.Find("GDPRView"));
            using (World world = new World(country: "de"))
            {
                // A team is chosen, so the tutorial's end opens the home screen.
                TeamManager.Instance.CurrentTeamName = "Sharks";
                // With a team chosen, the three tutorial goals open the home screen, which asks
                // for consent in this country.
                for (int i = 0; i < 3; i++) BasketballPlayTests.Goal(world);
                Assert.Equal("https://example.com/privacy", Text(world, "TxtPrivacyUrl"));
                world.Run("click BtnConfirm");
                Assert.Contains("onEvent gdpr,g,confirm", NativeApp.Analytics);
                world.Restart();
                // Once it is confirmed, a restart does not ask again.
                Assert.Null(world.Find("GDPRView"));
            }
        }

        [Fact]
        public void PurchasesAreUnpaidAndUnverifiedReceiptsChangeNothing()
        {
            using (World world = AtHome())
            {
                List<IapManager.PurchaseResult> results = new List<IapManager.PurchaseResult>();
                // No payment is prepared for this purchase.
                MonoSingleton<IapManager>.Instance.PurchaseItem("coins_1000", 1000, (result, id) => results.Add(result));
                world.Run("frames 2");
                // The next purchase is paid with a receipt whose payload is the plain string
                // "forged".
                Store.PayNextPurchase("{\"Payload\":\"forged\"}");
                MonoSingleton<IapManager>.Instance.PurchaseItem("coins_1000", 1000, (result, id) => results.Add(result));
                world.Run("frames 2");
                // Across both attempts only a single cancel is reported, and neither one sets the
                // no-ads flag or grants coins.
                Assert.Equal(new[] { IapManager.PurchaseResult.cancel }, results);
                Assert.False(CommonDataManager.Instance.IsNoAdBought);
                Assert.Equal(0, GiftClient.GiftUserInfoCache.Instance.CurrentUser.coins);
            }
        }
    }
}
