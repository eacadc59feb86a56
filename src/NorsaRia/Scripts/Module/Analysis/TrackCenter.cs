using GiftCore.General;
using View.Window;

namespace NorsaRia.Scripts.Module.Analysis
{
    /// <summary>
    /// The gift app's analytics. A game's level is named by the game day, the game, its level and
    /// the star played for ("day2_SlotsStar_1_3"); native gets the reports through AppUnityBridge.
    /// </summary>
    public class TrackCenter : Singleton<TrackCenter>
    {
        /// <summary>The game day of the day in play, as the level names begin: "day2".</summary>
        public string gameDay()
        {
            return "day" + GameManager.getInstance().DayInfo.day;
        }

        private string LevelName(string gameId, int gameLevel, int star)
        {
            return gameDay() + "_" + gameId + "_" + gameLevel + "_" + star;
        }

        public void OnMainGameStartLevel(string gameId, int gameLevel, int star)
        {
            AppUnityBridge.Instance.onStartGameLevel(LevelName(gameId, gameLevel, star));
        }

        public void OnMainGameFinishLevel(string gameId, int gameLevel, int star)
        {
            AppUnityBridge.Instance.onFinishGameLevel(LevelName(gameId, gameLevel, star));
        }

        /// <summary>A star won, on the path of the user's day.</summary>
        public void OnPlayGame(string gameId, int gameLevel, int star)
        {
            AppUnityBridge.Instance.OnEvent(EventID.DAY_USER_PATH, gameDay(), gameId + "_" + gameLevel + "_" + star);
        }

        public void OnGuideClick(UIGuideWindow.GuideStep guideStep)
        {
            AppUnityBridge.Instance.OnEvent(EventID.GUIDE_PATH, "click", guideStep.ToString());
        }

        /// <summary>A gift card claimed, by its worth ("0.1", "1").</summary>
        public void OnClaimSucc(string worth)
        {
            AppUnityBridge.Instance.OnEvent(EventID.CLAIM, "succ", worth);
        }

        public void OnClaimFailed(string worth, string errorMessage)
        {
            AppUnityBridge.Instance.OnEvent(EventID.CLAIM, "failed", worth + ":" + errorMessage);
        }

        public void OnRateUsIncentiveShow()
        {
            AppUnityBridge.Instance.OnEvent(EventID.RateUsIncentive, "show", gameDay());
        }

        public void OnRateUsIncentiveClose()
        {
            AppUnityBridge.Instance.OnEvent(EventID.RateUsIncentive, "close", gameDay());
        }

        public void OnRateUsIncentiveJumpStore()
        {
            AppUnityBridge.Instance.OnEvent(EventID.RateUsIncentive, "jump_store", gameDay());
        }

        /// <summary>A button of a gift grab window: the window and the button ("BadLuck", "give_up").</summary>
        public void OnGiftGrabClick(string window, string button)
        {
            AppUnityBridge.Instance.OnEvent("gift_grab_click", window, button);
        }

        /// <summary>The gift grab left by its back button, at the stage in play.</summary>
        public void OnGiftGrabBack(int stage)
        {
            AppUnityBridge.Instance.OnEvent("gift_grab_back", gameDay(), stage.ToString());
        }

        /// <summary>The gift grab given up after a cross, losing its rewards, at the stage in play.</summary>
        public void OnGiftGrabGiveUp(int stage)
        {
            AppUnityBridge.Instance.OnEvent("gift_grab_give_up", gameDay(), stage.ToString());
        }
    }
}
