using NorsaRia.Scripts;
using GiftCore;
using UnityEngine;

namespace PRIROLIO {
    /// <summary>
    /// Native bridge for the basketball game.
    /// </summary>
    public class BSKBridge : BaseBridge<BSKBridge> {
        /// <summary>
        /// Shares the cached remote config with GameManager before LOGIN_COMPLETE goes out, so
        /// listeners can read it.
        /// </summary>
        protected override void DoInitOnAwake() {
            GameManager.getInstance().RemoteConfig = Singleton<GiftClient.GiftConfigCache>.Instance.RemoteConfig;

            Singleton<NotificationController>.Instance.SendNotification(NotificationConst.LOGIN_COMPLETE);
        }

        protected override string getBridgeName() {
            return "com.pelderel.bridge.BSKBridge";
        }

        public void LeaderBoard(Callback callback) {
            _platformHelper.CallNative("leaderBoard", null, callback);
        }

        /// <summary>
        /// Sends the score to native with no callback.
        /// </summary>
        public void SyncClassicScore(int score) {
            _platformHelper.CallNative("syncScore", score);
        }
    }
}
