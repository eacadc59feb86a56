using Bridge.Data;
using GiftCore;
using GiftCore.General;
using Module;
using Module.Game;
using Native;
using NorsaRia.Scripts.Bridge;
using GiftUnityNetwork;
using Xunit;

namespace Game.Tests
{
    public class BridgeTests
    {
        [Fact]
        public void BridgeCallsReachNativeAndItsAnswersComeBack()
        {
            using (World world = new World())
            {
                AppUnityBridge.Instance.OnEvent("gdpr", "g", "show");
                Assert.Contains("onEvent gdpr,g,show", NativeApp.Analytics);
                NativeApp.SendToUnity("AppUnityBridge", "_OnUnityEvent", "{\"event_id\":\"purchase\",\"event_key\":\"sku\",\"event_value\":\"coins\"}");
                world.Run("frames 1");
                Assert.Contains("FB: app event purchase {sku=coins}", world.Log);

                PlatformResponse answer = null;
                Gift3Bridge.Instance.ShowBoxRewardDialog(new ShowBoxRewardRequest { box_style = "Golden", reward_list = "20,30,51" }, r => answer = r);
                Assert.Null(answer);
                world.Run("frames 1");
                Assert.Equal(0, answer.meta.code);
                Assert.Contains("native: showBoxRewardDialog {\"box_style\":\"Golden\",\"reward_list\":\"20,30,51\"} shown and closed", world.Log);
            }
        }

        [Fact]
        public void GameCenterCallsParseTheServersAnswersAndItsErrors()
        {
            using (World world = new World(userType: "m"))
            {
                GameCenterData center = null;
                Gift3Network.RefreshGameCenter(data => center = data, null);
                world.Run("frames 1");
                DayInfo today = center.game_calendar[0];
                Assert.Equal("playing", today.status);
                GameInfo spin = today.game_map[0];
                Assert.True(spin.is_playing);

                NetworkError error = null;
                Gift3Network.GetBigReward(null, e => error = e);
                world.Run("frames 1");
                Assert.NotEqual(0, error.code);

                GameReward reward = null;
                for (int i = 0; i < spin.star_count; i++)
                {
                    Gift3Network.PlayGame(new PlayGameRequest { game_id = spin.game_id, game_level = spin.game_level }, r => reward = r, null);
                    world.Run("frames 1");
                    Assert.Contains(reward.reward.ToString(), spin.game_config.reward_list.Split(','));
                    Assert.Equal(i + 1, reward.collected_star);
                }
                Assert.Equal(today.game_map[1].game_id, reward.next_game.game_id);
                Assert.True(reward.next_game.is_playing);
            }
        }
    }
}
