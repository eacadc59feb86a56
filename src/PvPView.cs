using System;
using System.Collections;
using System.Collections.Generic;
using BSKData;
using BSKUtil;
using Controller;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PvP round: a clock of fixed length, the player's shots through the shoot view, and an AI
/// opponent that scores on its own at the strength of its level. When time is up and the ball is
/// down, the round is recorded and PVPScoreView shows who won.
/// </summary>
public class PvPView : MonoBehaviour
{
    /// <summary>
    /// Seconds of a round.
    /// </summary>
    private const float ROUND_TIME = 60f;

    private Dictionary<string, GameObject> allObjects;

    private PvPUIHelper pvpUIHelper;

    private GoalSetting playerGoalSetting;

    private GoalSetting aiGoalSetting;

    /// <summary>
    /// The AI's level of this round, from the AI level record.
    /// </summary>
    private TAILevelModel aiLevel;

    /// <summary>
    /// The AI's ball, kept off the court, in the AI's skin and effects: the AI's goal setting reads
    /// each shot from it.
    /// </summary>
    private Ball aiBall;

    private float leftTime = ROUND_TIME;

    private GameObject _ShootView;

    private void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
        InitData();
        InitView();
        RegisterListener();
    }

    private void Start()
    {
        CountPlay();
        StartCoroutine(AIPlay());
    }

    private void OnDestroy()
    {
        RemoveEventListener();
    }

    private void Update()
    {
        if (MonoSingleton<GameController>.Instance.IsPlaying)
        {
            UpdateTime();
        }
    }

    private void InitData()
    {
        playerGoalSetting = MonoSingleton<GameController>.Instance.playerGoalSetting;
        aiGoalSetting = MonoSingleton<GameController>.Instance.aiGoalSetting;
        playerGoalSetting.ReSetData();
        aiGoalSetting.ReSetData();

        int level = Singleton<AILevelRecord>.Instance.CurrentAILevel();
        aiLevel = Singleton<CSVModelManager>.Instance.GetTAILevelModels().Find(model => model.aiLevel == level);
        aiBall = allObjects["AIBall"].GetComponent<Ball>();
        aiBall.Init();
        aiBall.SetupAIBallPerfmence();
    }

    private void InitView()
    {
        pvpUIHelper = new PvPUIHelper(allObjects);
        pvpUIHelper.playerGoalSetting = playerGoalSetting;
        pvpUIHelper.aiGoalSetting = aiGoalSetting;
        pvpUIHelper.ResetTime(ROUND_TIME);
        pvpUIHelper.ShowTimeText((int)ROUND_TIME);
        pvpUIHelper.SetImgFillToNormal();
        pvpUIHelper.RefreshScore();
        pvpUIHelper.UpdateOpponentScore();

        _ShootView = GameObject.Find(PrefabConst.SHOOT_VIEW);
        if (_ShootView == null)
        {
            _ShootView = WindowUtil.ShowThreeDWindow(PrefabConst.SHOOT_VIEW);
        }
        SingleShootController shootController = _ShootView.AddComponent<SingleShootController>();
        shootController.ScorePluseTxt = allObjects["TextPlusScore"].GetComponent<Text>();
        shootController.BallPluseTxt = allObjects["TextPlusBall"].GetComponent<Text>();
        shootController.PlusTxt = allObjects["TextPlus"];
        shootController.InitView();
    }

    private void RegisterListener()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotifyType.Goal, OnGoal);
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotifyType.TimeOut, TimeOut);
    }

    private void RemoveEventListener()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)NotifyType.Goal, OnGoal);
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)NotifyType.TimeOut, TimeOut);
    }

    /// <summary>
    /// The player's goal: the score, the combo and the goal's points show, and beyond-normal goals
    /// flash the background.
    /// </summary>
    private void OnGoal(Notification notific)
    {
        pvpUIHelper.RefreshScore();
        pvpUIHelper.AddScore(playerGoalSetting.SingleShotScore);
        Singleton<UserDataManager>.Instance.AddGoalsNum();
        if (playerGoalSetting.isGoalBeyondNormal())
        {
            BallEffectState ballEffect = playerGoalSetting.goalState.ballEffect;
            if (ballEffect == BallEffectState.Bonus || ballEffect == BallEffectState.Utilmate)
            {
                pvpUIHelper.DOSpeacialBGColorTransition();
            }
            else
            {
                pvpUIHelper.DONormalBGColorTransition();
            }
        }
    }

    /// <summary>
    /// The AI shoots while the clock runs. Each shot takes as long as the way AICtrl hands out (its
    /// smart way as often as the level is smart), goes in as often as the level's shoot
    /// probability says, and is clean as often as the level gets past the barrier.
    /// </summary>
    private IEnumerator AIPlay()
    {
        AICtrl aiCtrl = GetComponent<AICtrl>();
        while (leftTime > 0)
        {
            AIMode aiMode = aiCtrl.returnAI(UnityEngine.Random.value < aiLevel.aiSmartProb ? 1 : 0);
            yield return new WaitForSeconds(aiMode.shootInterval);
            if (MonoSingleton<GameController>.Instance.IsPlaying && leftTime > 0 && UnityEngine.Random.value < aiLevel.aiShootDetectProb)
            {
                aiBall.collideCount = UnityEngine.Random.value < aiLevel.aiBarrierDetectProb ? 0 : aiGoalSetting.environmentConfig.MaxCollideCount;
                aiGoalSetting.OnGoal(aiBall);
                pvpUIHelper.UpdateOpponentScore();
            }
        }
    }

    /// <summary>
    /// The clock runs down while the game is in play and turns red past half time. At zero the
    /// ball is asked whether it is down, as in classic; a goal still in the air counts.
    /// </summary>
    private void UpdateTime()
    {
        leftTime -= Time.deltaTime;
        pvpUIHelper.ReduceTime(Time.deltaTime);
        pvpUIHelper.ShowTimeText(Mathf.CeilToInt(Mathf.Max(0, leftTime)));
        if (leftTime < ROUND_TIME / 2)
        {
            pvpUIHelper.DOTimeSliderShake();
            pvpUIHelper.SetImgFillToRed();
        }
        if (leftTime <= 0)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToComplete();
            Singleton<NotificationController>.Instance.SendNotification((uint)NotifyType.GameOver);
        }
    }

    /// <summary>
    /// The round is over: its record is kept, the AI level record learns whether the AI won (a
    /// draw counts as its fail), and the score view replaces the game.
    /// </summary>
    private void TimeOut(Notification notific)
    {
        Singleton<SoundController>.Instance.StopEnvrionmentAudio();
        PvPGameRecord record = new PvPGameRecord
        {
            PlayScore = playerGoalSetting.currentScore,
            AIScore = aiGoalSetting.currentScore,
            AILevel = aiLevel.aiLevel,
            PlayTime = DateTime.Now
        };
        Singleton<GameRecordManager>.Instance.SavePvPGameRecord(record);
        Singleton<AILevelRecord>.Instance.UpdateAILevelRecord(record.AILevel, record.Result == GameResult.Lost ? 1 : 0);
        LogResult(record);

        WindowUtil.ShowPopUpWindow(PrefabConst.PVP_TIME_OUT_VIEW).GetComponent<PVPScoreView>().Record = record;
        Destroy(gameObject);
        Destroy(_ShootView);
    }

    /// <summary>
    /// Counts the round, lifetime and of the day, and logs the counts the filters let through.
    /// </summary>
    private void CountPlay()
    {
        CommonDataManager data = Singleton<CommonDataManager>.Instance;
        data.PvPPlayCount++;
        if (TimeUtils.isSameDay(data.DailyEnterTime, TimeUtils.ConvertDateTimeToUTC(DateTime.Now)))
        {
            data.DailyPvPCount++;
        }
        else
        {
            data.ResetDailyData();
            data.DailyPvPCount = 1;
        }

        BSKEventLogger logger = Singleton<BSKEventLogger>.Instance;
        if (data.PvPPlayCount == 1)
        {
            logger.LogEvent(EventConst.FIRST_PVP, "action", "start");
        }
        if (EventCountFilter.LifeTimeEventCount(data.PvPPlayCount) == data.PvPPlayCount)
        {
            logger.LogEvent(EventConst.LIFETIME_PVP_COUNT, "action", data.PvPPlayCount.ToString());
        }
        if (EventCountFilter.DailyEventCount(data.DailyPvPCount) == data.DailyPvPCount)
        {
            logger.LogEvent(EventConst.DAILY_PVP_COUNT, "action", data.DailyPvPCount.ToString());
        }
    }

    private void LogResult(PvPGameRecord record)
    {
        string result = record.Result.ToString().ToLower();
        BSKEventLogger logger = Singleton<BSKEventLogger>.Instance;
        logger.LogEvent(EventConst.RESULT_PVP, "result", record.AILevel + "_" + result);
        logger.LogEvent(EventConst.PVP_SCORE, "score", record.PlayScore.ToString());
        if (Singleton<CommonDataManager>.Instance.PvPPlayCount == 1)
        {
            logger.LogEvent(EventConst.FIRST_PVP_RESULT, "result", result);
        }
    }
}
