/*
 * Checks a fresh app on its own data folder: a new user opens in the guide and the login streak
 * starts at 1. When a record dated yesterday with a streak of 2 is stored, a focus event raises
 * the streak to 3, and a second focus on the same day keeps it at 3.
 */
using BSKData;
using LitJson;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewUserStartsInTheGuide()
        {
            using (World world = new World())
            {
                Assert.Contains("GuideView", world.Screen());
                Assert.Equal(BSKGameModel.Guide, Singleton<UserDataManager>.Instance.CurrentPattern);
            }
        }

        /// <summary>
        /// Reads the streak back by parsing the JSON string kept in ContinuousGameDays.
        /// </summary>
        static int Streak() { return JsonMapper.ToObject<LoginTimeModel>(CommonDataManager.Instance.ContinuousGameDays).ContinuousDay; }

        [Fact]
        public void LaunchCountsTheDayAndFocusKeepsTheLoginStreak()
        {
            using (World world = new World())
            {
                Assert.Equal(1, Streak());

                System.DateTime day = System.DateTime.Now.AddDays(-1);
                // Day takes the day of the year, not the day of the month.
                LoginTimeModel yesterday = new LoginTimeModel { Year = day.Year, Month = day.Month, Day = day.DayOfYear, ContinuousDay = 2 };
                CommonDataManager.Instance.ContinuousGameDays = JsonMapper.ToJson(yesterday);
                world.Run("focus true");
                Assert.Equal(3, Streak());
                // A second focus on the same day must not count the day twice.
                world.Run("focus true");
                Assert.Equal(3, Streak());
            }
        }
    }
}
