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

        [Fact]
        public void FocusKeepsTheLoginStreak()
        {
            using (World world = new World())
            {
                world.Run("focus true");
                world.Run("focus true");
                Assert.Equal(1, JsonMapper.ToObject<LoginTimeModel>(CommonDataManager.Instance.ContinuousGameDays).ContinuousDay);

                LoginTimeModel yesterday = new LoginTimeModel { Year = System.DateTime.Now.Year, Day = System.DateTime.Now.DayOfYear - 1, ContinuousDay = 2 };
                CommonDataManager.Instance.ContinuousGameDays = JsonMapper.ToJson(yesterday);
                world.Run("focus true");
                Assert.Equal(3, JsonMapper.ToObject<LoginTimeModel>(CommonDataManager.Instance.ContinuousGameDays).ContinuousDay);
            }
        }
    }
}
