/*
 * Builds and shows the result of one adventure challenge, then leaves for the menu. Awake puts the
 * game controller into game over. Start then runs LoadData, ShowResultView and LogEvent in that
 * order, and schedules ShowAd two seconds later. LoadData fills an AdventureGameRecord from the
 * current level and the goal state and hands it to the managers. The other two steps read that
 * record: the win or lose theme, and the analytics events. ShowAd and both click handlers end in
 * ReturnToMenu, which closes this window and loads the menu scene.
 */
using PRIROLIO.Scripts;
using BSKChannel;
using BSKConst;
using BSKData;
using BSKEvent;
using UnityEngine;
using UnityEngine.UI;

public class AdventureScoreView : MonoBehaviour
{
    /// <summary>
    /// Used both as an event name and as an event value, so log entries from this screen can be
    /// grouped together.
    /// </summary>
    private const string TAG = "adventure_score";
    private const float ANIMTION_DURATION = 0.4f;
    [SerializeField] private Text _ResultText;
    [SerializeField] private GoalSetting playerGoalSetting;
    private AdventureLevel adventureLevel;
    private AdventureGameRecord gameRecord;
    /// <summary>
    /// Holds the number of collected stars, which is the result value only for StarChallenge
    /// levels.
    /// </summary>
    [SerializeField] private IntVariable collectStarNum;

    [SerializeField]
    private Color _SuccessColor;
    [SerializeField]
    private Color _FailColor;

    private Coroutine coroutine;

    private void Awake()
    {
        // Awake runs before Start, so the controller is already in game over when the record is
        // built.
        MonoSingleton<GameController>.Instance.ChangeStateToGameOver();
    }

    private void Start()
    {
        // Invoke runs on scaled time. Without this reset, a time scale left at zero by gameplay or
        // pause would keep ShowAd from ever firing.
        Time.timeScale = 1;
        LoadData();
        ShowResultView();
        LogEvent();
        // The method is looked up by its name as a string, so renaming ShowAd stops the automatic
        // return without any compile error.
        Invoke("ShowAd", 2);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Logs only when the app is going into pause, not when it resumes.
        if (pauseStatus)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.PAUSE_GAME, "action", TAG);
        }
    }

    private void OnDestroy()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    private void ShowResultView()
    {
        if (gameRecord.isWin)
        {
            ShowWinTheme();
        }
        else
        {
            ShowLoseTheme();
        }
    }

    private void ShowWinTheme()
    {
        _ResultText.text = "CHALLENGE\nCOMPLETED";
        _ResultText.color = _SuccessColor;
        // AdventureShootController listens for this notification and plays the board and ball
        // explosion effects.
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.ADVENTURE_AUTHORESED_SUCCESS);
        Singleton<SoundController>.Instance.PlayWin();
    }

    private void ShowLoseTheme()
    {
        _ResultText.text = "CHALLENGE\nFAILED";
        _ResultText.color = _FailColor;
        Singleton<SoundController>.Instance.PlayLose();
    }

    private void LoadData()
    {
        // CurrentLevel must be set before this screen opens, because it is dereferenced right
        // away.
        adventureLevel = Singleton<AdventureManager>.Instance.CurrentLevel;

        // The record copies the level's ID, target and type, plus the local time; AdventurePoint
        // is filled in by the next call.
        gameRecord = new AdventureGameRecord
        {
            LevelIndex = adventureLevel.AdventureSetting.ID,
            TargetePoint = adventureLevel.AdventureSetting.TargetValue,
            PlayTime = System.DateTime.Now,
            Type = adventureLevel.AdventureSetting.Type,
        };

        // This must run before isWin is read below, so the record carries the player's point when
        // the result is judged.
        UpdateGameRecord(gameRecord);

        // Writes the pass flag only on a first win, so an already passed level is not stored
        // again.
        if (gameRecord.isWin && !Singleton<CommonDataManager>.Instance.GetPassPlayAdventureLevel(adventureLevel.AdventureSetting.ID))
        {
            Singleton<CommonDataManager>.Instance.SetPassPlayAdventureLevel(adventureLevel.AdventureSetting.ID, true);
        }

        // Attached to the level so that LogEvent can read the result through
        // adventureLevel.GameRecord.
        adventureLevel.GameRecord = gameRecord;
        Singleton<AdventureManager>.Instance.UpdateLevelRecord(gameRecord);
    }

    private void LogEvent()
    {
        Singleton<BSKEventLogger>.Instance.LogEvent(TAG, "action", "show");
        // Logs "0" when the network is not reachable and "1" for any other reachability.
        Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.RESULT_NETWORK_STATE, "result", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
        BSKEventLogger.ReportAdStatus(TAG);
        // For example, a level with ID 7 that was won logs "7_completed".
        Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.RESULT_CHALLENGE, "result", adventureLevel.AdventureSetting.ID + "_" + (adventureLevel.GameRecord.isWin ? "completed" : "failed"));

        // Logged only when the point is positive and the manager reports this level as a first
        // play.
        if (gameRecord.AdventurePoint > 0 && Singleton<CommonDataManager>.Instance.IsFirstPlayAdventureLevel(gameRecord.LevelIndex))
        {
            Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.PLAY_ADVENTURE, "action", string.Empty + gameRecord.LevelIndex);
        }
    }

    private void ShowAd()
    {
        // The ad is tried only when the no-ad purchase is absent and the manager can show one. The
        // sound stops and the menu loads immediately afterwards, without waiting for the ad
        // callback.
        if (!Singleton<CommonDataManager>.Instance.IsNoAdBought && Singleton<PRIROLIO.Scripts.Ad.RewardAdsManager>.Instance.IsCanShow())
        {
            Singleton<PRIROLIO.Scripts.Ad.RewardAdsManager>.Instance.ShowAd("AdventureScoreView", AdCallBack);
        }
        Singleton<SoundController>.Instance.Stop();
        ReturnToMenu();
    }

    /// <summary>
    /// Logs which kind of ad finished, with the placement name appended, such as "adventure_end-"
    /// plus the name. Other results are ignored, and any exception is swallowed so a logging
    /// failure does not reach the ad manager.
    /// </summary>
    void AdCallBack(PRIROLIO.Scripts.Ad.AdResult adResult, string name)
    {
        try
        {
            switch (adResult)
            {
                case PRIROLIO.Scripts.Ad.AdResult.AD_SUCCESS:
                    Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.WATCH_VIDEO, "action", "adventure_end-" + name);
                    break;
                case PRIROLIO.Scripts.Ad.AdResult.AD_Interstitial_SUCCESS:
                    Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.INTERSTITIAL_AD_SHOW, "action", "adventure_end-" + name);
                    break;
            }
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// Skips the ad and goes straight back to the menu.
    /// </summary>
    public void NoAdClick(GameObject gameObject)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Singleton<BSKEventLogger>.Instance.LogEvent(TAG, "action", "ClickNoAd");
        ReturnToMenu();
    }


    public void AdClick(GameObject gameObject)
    {
        Singleton<BSKEventLogger>.Instance.LogEvent(TAG, "action", "ClickWatch");
        // ShowAd returns to the menu itself.
        ShowAd();
    }

    private void ReturnToMenu()
    {
        // The window is closed before the scene load starts.
        BSKUtil.WindowUtil.CloseWindow(gameObject);
        BSKSceneManager.LoadMenuScene();
    }

    /// <summary>
    /// Formats the player's result for the level type. Height is shown with two decimals, so 3.456
    /// becomes "3.46". An unknown type throws.
    /// </summary>
    private string ResultText()
    {
        string scoreString = string.Empty;
        switch (adventureLevel.AdventureSetting.Type)
        {
            case (int)AdventureType.Score:
                scoreString = playerGoalSetting.currentScore.ToString();
                break;
            case (int)AdventureType.Combo:
                scoreString = playerGoalSetting.currentScore.ToString();
                break;
            case (int)AdventureType.LongPass:
                scoreString = playerGoalSetting.currentScore.ToString();
                break;
            case (int)AdventureType.Height:
                scoreString = playerGoalSetting.goalState.maxHeight.ToString("0.00");
                break;
            case (int)AdventureType.IceMagician:
                scoreString = playerGoalSetting.CleanCount.ToString();
                break;
            case (int)AdventureType.HighAndFar:
                scoreString = playerGoalSetting.HighDropCount.ToString();
                break;
            case (int)AdventureType.StarChallenge:
                scoreString = collectStarNum.Value.ToString();
                break;
            case (int)AdventureType.TripleTreat:
                scoreString = playerGoalSetting.currentScore.ToString();
                break;
            default:
                throw new UnityException("未定义的AdventureType");
        }

        return scoreString;
    }

    /// <summary>
    /// Picks the goal value that counts as this level type's point. Score, Combo and LongPass share
    /// currentScore. An unknown type throws, which aborts LoadData and the rest of Start.
    /// </summary>
    private void UpdateGameRecord(AdventureGameRecord adventureGameRecord)
    {
        switch (adventureLevel.AdventureSetting.Type)
        {
            case (int)AdventureType.Score:
            case (int)AdventureType.Combo:
            case (int)AdventureType.LongPass:
                adventureGameRecord.AdventurePoint = playerGoalSetting.currentScore;
                break;
            case (int)AdventureType.Height:
                adventureGameRecord.AdventurePoint = playerGoalSetting.goalState.maxHeight;
                break;
            case (int)AdventureType.IceMagician:
                adventureGameRecord.AdventurePoint = playerGoalSetting.MaxCleanCount;
                break;
            case (int)AdventureType.HighAndFar:
                adventureGameRecord.AdventurePoint = playerGoalSetting.HighDropCount;
                break;
            case (int)AdventureType.StarChallenge:
                adventureGameRecord.AdventurePoint = collectStarNum.Value;
                break;
            case (int)AdventureType.TripleTreat:
                adventureGameRecord.AdventurePoint = playerGoalSetting.TotalGoalCount;
                break;
            default:
                throw new UnityException("未定义的AdventureType");
        }
    }
}
