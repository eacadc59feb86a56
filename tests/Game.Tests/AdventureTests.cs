/*
 * Drives adventure mode end to end through a World harness that takes text commands such as
 * "click", "tap", "wait", "trigger" and "collide". Menu builds a world with the tutorial marked as
 * seen and a team chosen, then restarts it so the home screen comes up with those values. Play
 * opens the level list, enters one level and starts it. Script turns space-separated words into
 * the command runs for a clean goal, a goal off the ring, a star pickup or a time-out. The tests
 * read the result text, the saved pass flags, the record files and the colours in the list to
 * check how a win, a loss, a retry or time away changes a round and what the list shows
 * afterwards.
 */
using System.IO;
using BSKData;
using BSKUtil;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AdventureTests
    {
        /// <summary>A player past the tutorial, in the menu.</summary>
        static World Menu()
        {
            World world = new World();
            // Both values are set before Restart, so the restarted menu starts from a player who
            // has finished the tutorial and chosen a team rather than from the tutorial or the
            // team list.
            CommonDataManager.Instance.HadShowGuide = true;
            TeamManager.Instance.CurrentTeamName = "Sharks";
            world.Restart();
            return world;
        }

        /// <summary>The home screen's adventure button.</summary>
        static void OpenList()
        {
            WindowUtil.ShowPopUpWindow("AdventureView");
            // Callers look up _Grid right away, so the popup gets two frames to appear first.
            Engine.Frames(2);
        }

        static GameObject Item(World world, int level)
        {
            // Levels are 1-based and grid children are 0-based, so level 3 reads child 2; level 0,
            // or a level past the grid's child count, has no item.
            return world.Find("_Grid").transform.GetChild(level - 1).gameObject;
        }

        static void Play(World world, int level)
        {
            OpenList();
            // The level number goes into the button name, so level 3 gives "click EnterGame#3".
            world.Run("click EnterGame#" + level);
            world.Run("click StartGame");
            // Play does not throw: on these levels the clock stays stopped until the first "tap",
            // which each script's goal supplies.
            Engine.Frames(20);
        }

        /// <summary>
        /// goal: a thrown ball scores; dirty: it scores after two hits on the ring; star: the ball
        /// passes the star; timeout: the clock runs out and the time-out view's skip ends the round.
        /// </summary>
        static void Script(World world, string script)
        {
            // Words run in order, so "goal goal timeout" scores twice and then lets the clock run
            // out; unknown words, and the empty pieces left by a double space, match no case and
            // are skipped.
            foreach (string step in script.Split(' '))
            {
                switch (step)
                {
                    case "goal":
                        BasketballPlayTests.Goal(world);
                        break;
                    case "dirty":
                        // A throw like BasketballPlayTests.Goal, except that the ball strikes the
                        // ring twice, 10 frames apart, before it passes the ring and the net.
                        world.Run("tap");
                        world.Run("frames 130");
                        world.Run("collide ball_2D ring");
                        world.Run("frames 10");
                        world.Run("collide ball_2D ring");
                        world.Run("trigger ball_2D triggerRing");
                        world.Run("trigger ball_2D triggerNet");
                        world.Run("frames 60");
                        break;
                    case "star":
                        world.Run("trigger ball_2D Star(Clone)");
                        break;
                    case "timeout":
                        // 31 seconds runs past the clocks of these levels (level 3's is 30); the
                        // ball landing on the floor then ends the shot, so the time-out view
                        // opens.
                        world.Run("wait 31");
                        world.Run("collide ball_2D floor");
                        world.Run("click AdventureTimeOutView/BtnSkip");
                        break;
                }
            }
        }

        static string Result(World world)
        {
            // Callers compare this with "CHALLENGE\nCOMPLETED" or "CHALLENGE\nFAILED".
            return world.Find("AdventureScoreView/_ResultText").GetComponent<Text>().text;
        }

        [Fact]
        public void TheListShowsProgressAndItsDialogClosesByButtonAndEscape()
        {
            using (World world = Menu())
            {
                // With level 1 passed, the list has one passed item and one open item to compare.
                CommonDataManager.Instance.SetPassPlayAdventureLevel(1, true);
                OpenList();
                Assert.Equal(16, world.Find("_Grid").transform.childCount);
                Assert.Equal(ColorUtils.GetColorFromString("#5C5C66"), Item(world, 1).transform.Find("Background").GetComponent<Image>().color);
                Assert.Equal(ColorUtils.GetColorFromString("#00C1EA"), Item(world, 2).transform.Find("Background").GetComponent<Image>().color);
                // The index text of a passed level and an open level must differ in colour,
                // whatever those colours are.
                Assert.NotEqual(Item(world, 1).transform.Find("LevelIndex").GetComponent<Text>().color, Item(world, 2).transform.Find("LevelIndex").GetComponent<Text>().color);

                world.Run("click EnterGame#2");
                Assert.Equal("LEVEL 2", world.Find("AdventureDialog/Title").GetComponent<Text>().text);
                Assert.Equal("End with exactly 8 points", world.Find("AdventureDialog/Desc").GetComponent<Text>().text);
                world.Run("click AdventureDialog/Close");
                // The assertion after this only holds once the dialog has had half a second to
                // close.
                world.Run("wait 0.5");
                Assert.DoesNotContain("AdventureDialog", world.Screen());

                // Clicks the button found under item 3 directly, so the test does not depend on
                // the button's name.
                Clicks.Click(Item(world, 3).transform.Find("EnterGame").gameObject);
                Assert.Equal("Score 20 points in 30 seconds", world.Find("AdventureDialog/Desc").GetComponent<Text>().text);
                // The first Escape closes only the dialog and the second closes the list, as the
                // checks in between show.
                world.Run("key Escape");
                Assert.DoesNotContain("AdventureDialog", world.Screen());
                Assert.Contains("AdventureView", world.Screen());
                world.Run("key Escape");
                Assert.DoesNotContain("AdventureView", world.Screen());

                OpenList();
                world.Run("click AdventureView/Return");
                // The list only counts as gone after its Close event arrives as well as the Return
                // click.
                world.Run("event AdventureView Close");
                Assert.DoesNotContain("AdventureView", world.Screen());
            }
        }

        [Fact]
        public void WinningALevelMarksItPassedAndWritesItsRecord()
        {
            using (World world = Menu())
            {
                Play(world, 1);
                Assert.Equal(BSKGameModel.Adventure, UserDataManager.Instance.CurrentPattern);
                // Until the first tap, time stands still (time scale 0); the tap sets it to 1.
                Assert.Equal(0f, Time.timeScale);
                world.Run("tap");
                Assert.Equal(1f, Time.timeScale);
                Script(world, "goal goal goal");
                Assert.Equal("CHALLENGE\nCOMPLETED", Result(world));
                // Unity's bool conversion is false for a missing or destroyed object, so this
                // checks that the ball is gone after the win.
                Assert.False(world.Find("ShootView/ball_2D"));
                Assert.NotNull(world.Find("RingPopouOutEffect(Clone)"));
                Assert.True(CommonDataManager.Instance.GetPassPlayAdventureLevel(1));
                Assert.Equal(1, AdventureManager.Instance.TotalPassNumber);
                // The level number is the file name's suffix, so level 1 writes
                // adventure/adventure_record_1 under the world's data folder.
                Assert.True(File.Exists(Path.Combine(world.DataFolder, "adventure", "adventure_record_1")));
                Assert.Equal(1, CommonDataManager.Instance.AdventurePlayCount);

                // After a finished round, 3 seconds are enough to return to StartView.
                world.Run("wait 3");
                Assert.Contains("StartView", world.Screen());
                OpenList();
                // After a win, opening the list offers no dialog, and level 1 is now drawn in the
                // passed colour.
                Assert.DoesNotContain("AdventureDialog", world.Screen());
                Assert.Equal(ColorUtils.GetColorFromString("#5C5C66"), Item(world, 1).transform.Find("Background").GetComponent<Image>().color);
            }
        }

        [Fact]
        public void RunningOutOfTimeLosesAndTheListOffersTheLevelAgain()
        {
            using (World world = Menu())
            {
                Play(world, 1);
                Script(world, "goal");
                world.Run("wait 31");
                world.Run("collide ball_2D floor");
                // The first time-out offers Continue, which closes the view and resumes play.
                world.Run("click AdventureTimeOutView/BtnContinue");
                world.Run("frames 2");
                Assert.Null(world.Find("AdventureTimeOutView"));
                Assert.True(MonoSingleton<GameController>.Instance.IsPlaying);
                Script(world, "goal");
                world.Run("wait 31");
                // The second run-out goes straight to the result, with no time-out view to click.
                world.Run("collide ball_2D floor");
                Assert.Equal("CHALLENGE\nFAILED", Result(world));
                Assert.False(CommonDataManager.Instance.GetPassPlayAdventureLevel(1));

                world.Run("wait 3");
                Assert.Contains("StartView", world.Screen());
                OpenList();
                // After a loss, opening the list opens the failed level's dialog by itself.
                Assert.Equal("LEVEL 1", world.Find("AdventureDialog/Title").GetComponent<Text>().text);
                world.Run("click AdventureDialog/Close");
                world.Run("wait 0.5");
                world.Run("key Escape");
                OpenList();
                // That offer comes only once: after it is closed, reopening the list shows no
                // dialog.
                Assert.DoesNotContain("AdventureDialog", world.Screen());
            }
        }

        [Fact]
        public void TimeAwayCountsOnceAgainstTheShotTimerOnly()
        {
            using (World world = Menu())
            {
                Play(world, 1);
                Script(world, "goal");
                // Three seconds spent out of focus come between two goals.
                world.Run("focus false");
                world.Run("wait 3");
                world.Run("focus true");
                Script(world, "goal");
                world.Run("wait 5");
                // Five more seconds after the goal do not bring up the time-out view, so the time
                // away was not charged to the round clock.
                world.Run("collide ball_2D floor");
                Assert.Null(world.Find("AdventureTimeOutView"));
                Assert.True(MonoSingleton<GameController>.Instance.IsPlaying);

                // A second focus gain, with no focus loss before it, must not charge that time
                // again.
                world.Run("focus true");
                Assert.Null(world.Find("AdventureTimeOutView"));
            }
        }

        [Fact]
        public void ARetryHalvesTheTimeLimitOfThatRoundOnly()
        {
            using (World world = Menu())
            {
                // Level 3 is "Score 20 points in 30 seconds".
                Play(world, 3);
                Script(world, "goal");
                world.Run("wait 31");
                world.Run("collide ball_2D floor");
                world.Run("click AdventureTimeOutView/BtnContinue");
                // 16 seconds is longer than half of 30 (15), so this is enough to end the
                // continued round with a loss.
                world.Run("wait 16");
                world.Run("collide ball_2D floor");
                Assert.Equal("CHALLENGE\nFAILED", Result(world));

                world.Run("wait 3");
                OpenList();
                world.Run("click EnterGame#3");
                // The dialog still shows 30 seconds, so the halved limit applied only to the round
                // that was continued.
                Assert.Equal("Score 20 points in 30 seconds", world.Find("AdventureDialog/Desc").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void TripleTreatHoopsGrowToGiantSize()
        {
            using (World world = Menu())
            {
                Play(world, 8);
                world.Run("tap");
                world.Run("frames 40");
                // On level 8, 40 frames after the first tap, the right board's ring is at 1.5
                // times its x scale.
                Assert.Equal(1.5f, world.Find("ShootView/backboard_right/ring").transform.localScale.x);
            }
        }

        /// <summary>Each kind of level: a round that reaches the target wins, one that falls short loses.</summary>
        [Theory]
        [InlineData(1, "goal goal goal", 1, "goal goal timeout")]
        [InlineData(2, "goal goal", 10, "goal goal goal")]
        [InlineData(3, "goal goal goal goal", 3, "goal goal goal timeout")]
        [InlineData(4, "goal", 12, "goal timeout")]
        [InlineData(5, "goal goal goal", 5, "goal goal dirty goal timeout")]
        [InlineData(6, "goal goal goal", 6, "goal goal timeout")]
        [InlineData(7, "star goal star goal star goal", 7, "goal goal goal timeout")]
        [InlineData(8, "goal goal goal goal goal", 8, "goal goal goal goal timeout")]
        public void EachLevelTypeWinsAtItsTargetAndLosesShortOfIt(int winLevel, string win, int loseLevel, string lose)
        {
            using (World world = Menu())
            {
                Play(world, winLevel);
                Script(world, win);
                Assert.Equal("CHALLENGE\nCOMPLETED", Result(world));
                // The win sets the level's pass flag.
                Assert.True(CommonDataManager.Instance.GetPassPlayAdventureLevel(winLevel));
                // This returns to the menu so that the second Play starts from the home screen.
                world.Run("wait 3");

                Play(world, loseLevel);
                Script(world, lose);
                Assert.Equal("CHALLENGE\nFAILED", Result(world));
                // When both levels are the same (rows 1 and 3 to 8), the flag set by the win
                // survives the later loss; level 10 in row 2 was never won, so it stays unpassed.
                Assert.Equal(winLevel == loseLevel, CommonDataManager.Instance.GetPassPlayAdventureLevel(loseLevel));
            }
        }
    }
}
