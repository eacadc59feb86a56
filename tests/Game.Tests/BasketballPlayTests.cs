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
                world.Run("trigger ball_2D triggerNet");
                world.Run("frames 60");
                Assert.Single(world.Log.FindAll(l => l.StartsWith("Event show_guide pass=score_")));

                world.Run("trigger ball_2D triggerNet exit");
                Goal(world);
                Goal(world);
                Assert.True(CommonDataManager.Instance.HadShowGuide);
                Assert.Contains("ChooseTeamView", world.Screen());

                world.Restart();
                Assert.Contains("ChooseTeamView", world.Screen());
                Assert.DoesNotContain("GuideView", world.Screen());
            }
        }

        [Fact]
        public void ClassicGoalsScoreAndTheEndSavesTheRecord()
        {
            using (World world = new World())
            {
                StartClassic(world);
                Goal(world);
                Goal(world);
                Assert.Equal("8", Text(world, "SelfScore"));
                Assert.Equal("COMBO  x2", Text(world, "SelfCombo"));
                Assert.Equal(8, CommonDataManager.Instance.BestScore);

                world.Run("wait 10");
                Assert.True(MonoSingleton<GameController>.Instance.IsCompelete());
                world.Run("collide ball_2D floor");
                Assert.Contains("ClassicTimeOutView", world.Screen());

                world.Run("event GameController ChangeStateToPlay");
                world.Run("collide ball_2D floor");
                Assert.Contains("ClassicScoreView", world.Screen());
                Assert.DoesNotContain("ClassicView", world.Screen());
                Assert.Equal(8, Singleton<GameRecordManager>.Instance.TopClassicGameRecord().PlayScore);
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
                world.Run("wait 10");
                Assert.True(MonoSingleton<GameController>.Instance.IsCompelete());
                world.Run("trigger ball_2D triggerRing");
                world.Run("trigger ball_2D triggerNet");
                Assert.Equal("8", Text(world, "SelfScore"));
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
                Assert.Equal("PoupRoot", Assert.Single(senders).name);
            }
        }

        [Fact]
        public void GoalRulesCountCleanLongAndComboShots()
        {
            using (World world = new World())
            {
                GoalSetting rules = Resources.Load<GoalSetting>("Configs/PlayerGoalSetting");
                rules.ReSetData();
                Ball ball = new GameObject("ball").AddComponent<Ball>();

                rules.OnGoal(ball);
                Assert.Equal(2, rules.SingleShotScore);
                Assert.Equal("CLEAN", rules.GoalPoupText());
                rules.OnGoal(ball);
                rules.OnGoal(ball);
                Assert.True(rules.isOnFire);
                Assert.Equal(4, rules.SingleShotScore);
                Assert.Equal("COMBO x3", rules.GoalPoupText());

                ball.collideCount = 2;
                ball.maxHeight = 3f;
                rules.OnGoal(ball);
                Assert.False(rules.isOnFire);
                Assert.Equal(0, rules.CleanCount);
                Assert.Equal(3, rules.MaxCleanCount);
                Assert.Equal(3, rules.SingleShotScore);
                Assert.Equal("FROM DOWNTOWN", rules.GoalPoupText());
                Assert.Equal(1, rules.HighDropCount);
                Assert.Equal(11, rules.currentScore);

                ball.maxHeight = 0;
                rules.OnGoal(ball);
                Assert.False(rules.isGoalBeyondNormal());
                Assert.Equal("GOOD", rules.GoalPoupText());
            }
        }

        [Fact]
        public void ClassicRecordsKeepTheBest()
        {
            using (World world = new World())
            {
                GameRecordManager records = Singleton<GameRecordManager>.Instance;
                Assert.Null(records.TopClassicGameRecord());
                foreach (int score in new[] { 10, 5, 3 })
                    records.SaveClassicGameRecord(new ClassicGameRecord { PlayScore = score });
                Assert.Equal(new[] { 10, 3 }, records.LoadClassicGameRecord().ConvertAll(r => r.PlayScore));
                Assert.Equal(10, records.TopClassicGameRecord().PlayScore);
                Assert.True(File.Exists(Path.Combine(world.DataFolder, "classic", "classic_record")));
            }
        }
    }
}
