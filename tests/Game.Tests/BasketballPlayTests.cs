/*
 * Covers the shooting game itself: the first-run tutorial, Classic rounds with their time-out,
 * pause and replay, the buzzer beater, the escape key and the scoring rules in GoalSetting. Goal
 * is the shot that the other test classes share too: a tap to throw, 130 frames of flight, then
 * the ring trigger and the net trigger in that order, and 60 frames to settle. StartClassic sets
 * the play mode on UserDataManager before it loads the main scene, so the scene starts in Classic.
 * The last test calls GoalSetting directly with a bare Ball to show how clean, combo, long and
 * plain shots score.
 */
using System.Collections.Generic;
using System.IO;
using BSKData;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BasketballPlayTests
    {
        /// <summary>A throw, then the falling ball passes the ring and the net of the board in play.</summary>
        internal static void Goal(World world)
        {
            world.Run("tap");
            world.Run("frames 130");
            world.Run("trigger ball_2D triggerRing");
            world.Run("trigger ball_2D triggerNet");
            world.Run("frames 60");
        }

        static void StartClassic(World world)
        {
            Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
            BSKSceneManager.LoadMainScene();
            // Five frames let the main scene build before the first shot.
            Engine.Frames(5);
        }

        static string Text(World world, string name)
        {
            return world.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }

        [Fact]
        public void TutorialEndsAfterThreeGoalsInTheMenu()
        {
            using (World world = new World())
            {
                Goal(world);
                world.Run("tap");
                world.Run("frames 130");
                // This ball passes the net without the ring trigger, so it is not logged as a
                // tutorial score: the log still holds only the first goal's event.
                world.Run("trigger ball_2D triggerNet");
                world.Run("frames 60");
                Assert.Single(world.Log.FindAll(l => l.StartsWith("Event show_guide pass=score_")));

                // The net exit clears the net-only pass, so that the next two goals make three in
                // all.
                world.Run("trigger ball_2D triggerNet exit");
                Goal(world);
                Goal(world);
                Assert.True(CommonDataManager.Instance.HadShowGuide);
                Assert.Contains("ChooseTeamView", world.Screen());

                world.Restart();
                // The team list comes back after a restart, and the tutorial does not.
                Assert.Contains("ChooseTeamView", world.Screen());
                Assert.DoesNotContain("GuideView", world.Screen());
            }
        }

        [Fact]
        public void ClassicGoalsScoreAndTheEndSavesTheRecord()
        {
            using (World world = new World())
            {
                TeamManager.Instance.CurrentTeamName = "Sharks";
                GameRecordManager records = Singleton<GameRecordManager>.Instance;
                Assert.Null(records.TopClassicGameRecord());
                records.SaveClassicGameRecord(new ClassicGameRecord { PlayScore = 20 });
                // Two records exist before the round, so the test can check which ones are kept.
                records.SaveClassicGameRecord(new ClassicGameRecord { PlayScore = 5 });
                StartClassic(world);
                Goal(world);
                Goal(world);
                Assert.Equal("8", Text(world, "SelfScore"));
                // Two goals make 8, the combo count reaches 2, and the best score follows the
                // score during play.
                Assert.Equal("COMBO  x2", Text(world, "SelfCombo"));
                Assert.Equal(8, CommonDataManager.Instance.BestScore);

                world.Run("wait 10");
                // Ten seconds empty the Classic clock, and the next floor landing opens the
                // time-out view.
                Assert.True(MonoSingleton<GameController>.Instance.IsCompelete());
                world.Run("collide ball_2D floor");
                world.Run("click ClassicTimeOutView/BtnContinue");
                world.Run("frames 2");
                Assert.Null(world.Find("ClassicTimeOutView"));
                Assert.True(MonoSingleton<GameController>.Instance.IsPlaying);
                Goal(world);
                world.Run("wait 10");
                world.Run("collide ball_2D floor");
                Assert.Null(world.Find("ClassicView"));
                Assert.Equal("16", Text(world, "ClassicScoreView/_ScoreText"));
                Assert.Equal("16", Text(world, "ClassicScoreView/_BestScoreText"));
                // After the round, the saved list is 20 and 16: the 5 is no longer in it, and 20
                // stays on top.
                Assert.Equal(new[] { 20, 16 }, records.LoadClassicGameRecord().ConvertAll(r => r.PlayScore));
                Assert.Equal(20, records.TopClassicGameRecord().PlayScore);
                Assert.True(File.Exists(Path.Combine(world.DataFolder, "classic", "classic_record")));

                world.Run("click BtnHome");
                world.Run("frames 10");
                // The home screen's world record field now shows 16, the round just played.
                Assert.Equal("16", Text(world, "_WorldRecordText"));
            }
        }

        [Fact]
        public void AGoalTellsTheOpponentOnce()
        {
            using (World world = new World())
            {
                StartClassic(world);
                int attacks = 0, scores = 0;
                NotificationController.Instance.AddNotificationListener(Notifications.PLAYER_UPDATE_ATTACK_NOTIFIC, n => attacks++);
                NotificationController.Instance.AddNotificationListener(Notifications.AI_UPDATE_SCORE_NOTIFIC, n => scores++);
                Goal(world);
                // One goal sends one attack notification and one score notification, with no
                // repeats.
                Assert.Equal(1, attacks);
                Assert.Equal(1, scores);
            }
        }

        [Fact]
        public void SkipEndsTheRoundAtOnceAndReplayStartsAnother()
        {
            using (World world = new World())
            {
                StartClassic(world);
                Goal(world);
                world.Run("wait 10");
                world.Run("collide ball_2D floor");
                world.Run("click ClassicTimeOutView/BtnSkip");
                world.Run("frames 1");
                Assert.Null(world.Find("ClassicView"));
                // Skip goes straight to the score view with the single goal's 4 points.
                Assert.Equal("4", Text(world, "ClassicScoreView/_ScoreText"));

                world.Run("click BtnReplay");
                world.Run("frames 5");
                Assert.Null(world.Find("ClassicScoreView"));
                Goal(world);
                // Replay starts from zero, so one goal shows 4 rather than 8.
                Assert.Equal("4", Text(world, "SelfScore"));
            }
        }

        [Fact]
        public void PauseResumesWithTheScoreOrGoesHome()
        {
            using (World world = new World())
            {
                TeamManager.Instance.CurrentTeamName = "Sharks";
                StartClassic(world);
                Goal(world);
                world.Run("click ButtonPause");
                // Twenty paused seconds would empty the 10-second clock if it ran, yet play
                // resumes afterwards with the score kept.
                world.Run("wait 20");
                Assert.False(MonoSingleton<GameController>.Instance.IsPlaying);
                world.Run("click PauseView/BtnResume");
                world.Run("frames 1");
                Assert.Null(world.Find("PauseView"));
                Assert.True(MonoSingleton<GameController>.Instance.IsPlaying);
                Goal(world);
                Assert.Equal("8", Text(world, "SelfScore"));

                world.Run("click ButtonPause");
                world.Run("click PauseView/BtnHome");
                // Home from the pause menu removes the game views and brings back StartView.
                world.Run("frames 5");
                Assert.Null(world.Find("ClassicView"));
                Assert.Null(world.Find("ShootView"));
                Assert.NotNull(world.Find("StartView"));
            }
        }

        [Fact]
        public void BuzzerBeaterCountsAndRefillsTheClock()
        {
            using (World world = new World())
            {
                StartClassic(world);
                Goal(world);
                world.Run("tap");
                // The ball is still in flight when the clock runs out.
                world.Run("wait 10");
                Assert.True(MonoSingleton<GameController>.Instance.IsCompelete());
                world.Run("trigger ball_2D triggerRing");
                world.Run("trigger ball_2D triggerNet");
                Assert.Equal("8", Text(world, "SelfScore"));
                // A goal that lands after the clock has run out still scores and returns the game
                // to play.
                Assert.True(MonoSingleton<GameController>.Instance.IsPlaying);
            }
        }

        [Fact]
        public void EscapeKeySendsTheEscapeNotification()
        {
            using (World world = new World())
            {
                List<GameObject> senders = new List<GameObject>();
                NotificationController.Instance.AddNotificationListener(NotificationConst.ESCAPE, n => senders.Add(n.sender));
                world.Run("key Escape");
                // One Escape sends exactly one notification, and its sender is the popup root.
                Assert.Equal("PoupRoot", Assert.Single(senders).name);
            }
        }

        [Fact]
        public void GoalRulesCountCleanLongAndComboShots()
        {
            using (World world = new World())
            {
                GoalSetting rules = Resources.Load<GoalSetting>("Configs/PlayerGoalSetting");
                // The rules start from reset values, so the counts below begin at zero.
                rules.ReSetData();
                Ball ball = new GameObject("ball").AddComponent<Ball>();

                // A first goal with no ring hits and no height scores 2 as "CLEAN".
                rules.OnGoal(ball);
                Assert.Equal(2, rules.SingleShotScore);
                Assert.Equal("CLEAN", rules.GoalPoupText());
                rules.OnGoal(ball);
                rules.OnGoal(ball);
                // The third clean goal in a row sets the fire state and scores 4 as "COMBO x3".
                Assert.True(rules.isOnFire);
                Assert.Equal(4, rules.SingleShotScore);
                Assert.Equal("COMBO x3", rules.GoalPoupText());

                ball.collideCount = 2;
                ball.maxHeight = 3f;
                // Two ring hits and a height of 3 end the run: the fire state goes, the clean
                // count falls to 0 while the best run of 3 is kept, and the shot scores 3 as a
                // long one.
                rules.OnGoal(ball);
                Assert.False(rules.isOnFire);
                Assert.Equal(0, rules.CleanCount);
                Assert.Equal(3, rules.MaxCleanCount);
                Assert.Equal(3, rules.SingleShotScore);
                Assert.Equal("FROM DOWNTOWN", rules.GoalPoupText());
                Assert.Equal(1, rules.HighDropCount);
                // The running total is 2 + 2 + 4 + 3 = 11.
                Assert.Equal(11, rules.currentScore);

                ball.maxHeight = 0;
                // With no height and the two ring hits still set, the shot is a plain "GOOD".
                rules.OnGoal(ball);
                Assert.False(rules.isGoalBeyondNormal());
                Assert.Equal("GOOD", rules.GoalPoupText());
            }
        }
    }
}
