/*
 * Runs the classic timed shooting mode: each goal, reported through the notification controller,
 * refreshes the score, checks skin unlocks and restarts a countdown that gets shorter as the goal
 * count grows. UpdateTime drains the slider every frame once the first goal has started timing,
 * and ends the game when the time runs out. The timeout handler then either offers one ad-based
 * continue or saves the record and shows the score view. Unlocked skins are queued and shown one
 * at a time by a coroutine. Awake must collect the named child objects before the helpers and view
 * are built, and OnDestroy removes the listeners.
 */
using PRIROLIO.Scripts.Ad;
using BSKData;
using BSKUtil;
using Controller;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ClassicView : MonoBehaviour
{
    #region 常量
    /// <summary>
    /// 动画中球各种特效的变化时间
    /// </summary>
    private const float ANIM_FLASH_TIME = 1.6f;
    #endregion

    /// <summary>
    /// The _ player goal setting.
    /// </summary>
    public GoalSetting playerGoalSetting;

    /// <summary>
    /// Classic界面辅助类.
    /// </summary>
    private ClassicUIHelper classicUIHelper;

    private ClassicDataHelper classicDataHelper;

    private float startTime;

    private float timeSliderValue = 270;

    /// <summary>
    /// Set once the ad continue has been offered, so a second timeout in the same view goes
    /// straight to the score view.
    /// </summary>
    private bool isSecondTime = false;

    /// <summary>
    /// 开始计时
    /// </summary>
    private bool isCountingTime = false;

    private DG.Tweening.Tweener normalcolorTween;
    private DG.Tweening.Tweener specialcolorTween;

    private int ballCount;

    /// <summary>
    /// Slider values already computed for each countable-ball count below 61, keyed by the count as
    /// a string; ResetCountableBallCount reads them back to find an earlier, longer interval.
    /// </summary>
    private Dictionary<string, float> countDic = new Dictionary<string, float>();

    /// <summary>
    /// 计算总数，达到某个数量之后该数量只会减小时间，不会再增加
    /// </summary>
    private short countableBallCount;

    /// <summary>
    /// Slider length for the current count. It falls linearly from 270 at count 1 to 140.2 at count
    /// 12. After that it is 301 minus 65 times the natural log: about 134.3 at count 13, and fixed
    /// at about 46.7 from count 51 on. Reading the property also records the value in countDic for
    /// counts below 61.
    /// </summary>
    public float TimeSliderValue
    {
        get
        {
            float reuslt = 0;
            if (countableBallCount < 13)
            {
                reuslt = 281.8f - 11.8f * countableBallCount;
            }
            else if (countableBallCount < 51)
            {
                reuslt = 301 - 65 * Mathf.Log(countableBallCount);
            }
            else
            {
                reuslt = 301 - 65 * Mathf.Log(50);
            }

            if (countableBallCount < 61 && !countDic.ContainsKey(countableBallCount.ToString()))
            {
                countDic.Add(countableBallCount.ToString(), reuslt);
            }
            return reuslt;
        }
    }

    /// <summary>
    /// Steps the count back to about where the interval was twice the current one. It finds the
    /// first earlier count whose recorded value is below double the current value, then uses the
    /// count just before it, with a minimum of 1. At count 20 the value is about 106.3 and double
    /// is 212.6; count 6 has 211, so the count becomes 5, which gives 222.8. If no count qualifies,
    /// delt stays 0 and the count becomes 1.
    /// </summary>
    private void ResetCountableBallCount()
    {
        int delt = 0;
        var timeSliderValue = TimeSliderValue;
        for (int i = 1; i < countableBallCount; i++)
        {
            if (countDic[i.ToString()] < 2 * timeSliderValue)
            {
                delt = i;
                break;
            }
        }
        countableBallCount = (short)Math.Max(1, delt - 1);
    }

    /// <summary>
    /// 剩余多少秒
    /// </summary>
    private int currentTime;

    private float countTime;

    private Text timeCountDown;

    private int timerSpeed = 30;

    private bool unLockShown;

    private Queue<BallSkinModel> unlockQueue = new Queue<BallSkinModel>(1);

    private Dictionary<string, GameObject> allObjects;

    private GameObject _ShootView;

    #region UnityEngine
    // Use this for initialization
    private void Awake()
    {
        // Collected first because InitData and InitView look up UI elements by name in this
        // dictionary.
        allObjects = GameUIUtils.CollectAllGameObjects(this.gameObject);

        InitData();

        InitView();

        RegisterListener();
    }

    private void Start()
    {
        // Fills the slider with the first interval; the countdown itself starts only with the
        // first goal.
        ResetTime();
    }


    public void InitData()
    {
        classicUIHelper = new ClassicUIHelper(allObjects);
        classicUIHelper.playerGoalSetting = this.playerGoalSetting;

        classicDataHelper = new ClassicDataHelper();

        // Both counts start at 1, so the first interval reads 270 from TimeSliderValue.
        countableBallCount = 1;
        ballCount = 1;
        playerGoalSetting.ReSetData();
    }

    // Update is called once per frame
    private void Update()
    {
        // The countdown runs only while the game controller reports play and a goal has started
        // timing, so pause and ad-wait states freeze it.
        if (MonoSingleton<GameController>.Instance.IsPlaying
            && isCountingTime)
        {
            UpdateTime();
        }
    }

    private void OnDestroy()
    {
        ballCount = 1;
        countableBallCount = 1;
        RemoveEventListener();
        StopCoroutine(NotifyUnlock());
    }

    #endregion 

    #region Local method

    /// <summary>
    /// Bonus and Utilmate goals flash the special background color; any other effect beyond normal
    /// uses the normal transition.
    /// </summary>
    private void OnOverCleanShot(GoalSetting goalSetting)
    {
        if (BallEffectState.Bonus == goalSetting.goalState.ballEffect
            || BallEffectState.Utilmate == goalSetting.goalState.ballEffect)
        {
            classicUIHelper.DOSpeacialBGColorTransition();
        }
        else
        {
            classicUIHelper.DONormalBGColorTransition();
        }
    }
    #endregion

    #region 监听事件

    private void RegisterListener()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotifyType.Goal, OnGoal);
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotifyType.TimeOut, TimeOut);

        // 继续游戏
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotifyType.ContinueToPlay, ContinueToPlay);
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotifyType.Unlock, OnUnlock);
    }

    private void RemoveEventListener()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)NotifyType.Goal, OnGoal);
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)NotifyType.TimeOut, TimeOut);

        // 继续游戏
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)NotifyType.ContinueToPlay, ContinueToPlay);
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)NotifyType.Unlock, OnUnlock);
    }

    /// <summary>
    /// 游戏继续
    /// </summary>
    /// <param name="notification"></param>
    private void ContinueToPlay(Notification notification)
    {
        // Timing stops until the next goal, and the count is stepped back so the continued game
        // gets a longer interval.
        isCountingTime = false;
        ResetCountableBallCount();
        ResetTime();
        Singleton<NotificationController>.Instance.SendNotification((uint)NotifyType.ResetShootView);
    }

    /// <summary>
    /// 进球了.
    /// </summary>
    /// <param name="notification">Notification.</param>
    private void OnGoal(Notification notific)
    {

        // The first goal starts the countdown; after a continue, the next goal restarts it.
        if (!isCountingTime)
        {
            isCountingTime = true;
        }

        GameObject ball = notific.sender;

        classicUIHelper.RefreshScore();

        //添加进球数
        Singleton<UserDataManager>.Instance.AddGoalsNum();
        classicDataHelper.CheckBestScore();

        if (playerGoalSetting.isGoalBeyondNormal())
        {
            OnOverCleanShot(playerGoalSetting);
        }

        ballCount++;
        // countableBallCount sets the interval length, so the ResetTime call below starts a
        // shorter countdown after each goal.
        countableBallCount++;
        Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.Score);
        Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.ComboInOneGame);
        Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum);

        ResetTime();
    }

    private void OnUnlock(Notification notific)
    {
        // The first notification parameter is taken as the unlocked skin; several unlocks from one
        // goal wait in the queue and are shown in turn.
        BallSkinModel unlockSkin = notific.param[0] as BallSkinModel;
        unlockQueue.Enqueue(unlockSkin);

        // A coroutine is started only when none is already draining the queue; a running one picks
        // up the new entry.
        if (unLockShown == false)
        {
            StartCoroutine(NotifyUnlock());
        }
    }

    /// <summary>
    /// Shows one unlock every 1.5 seconds and clears unLockShown once the queue is empty, so the
    /// next unlock starts a new coroutine.
    /// </summary>
    private IEnumerator NotifyUnlock()
    {
        while (unlockQueue.Count > 0)
        {
            unLockShown = true;
            BallSkinModel unLockSkin = unlockQueue.Dequeue();
            classicUIHelper.DOUnlockBarTransition(unLockSkin.BallSprite);
            yield return new WaitForSeconds(1.5f);
        }
        unLockShown = false;
    }

    /// <summary>
    /// 计时器时间到
    /// </summary>
    /// <param name="notification">Notification.</param>
    private void TimeOut(Notification notific)
    {
        Singleton<SoundController>.Instance.StopEnvrionmentAudio();
        //实现lady去广告逻辑
        if (Singleton<CommonDataManager>.Instance.IsNoAdBought && Singleton<UserDataManager>.Instance.UserConfig != null && Singleton<UserDataManager>.Instance.UserConfig.IsLadyUser)
        {
            ShowScoreView();
        }
        else if (!isSecondTime && Singleton<RewardAdsManager>.Instance.IsCanShow())
        {
            isSecondTime = true;
            WindowUtil.ShowPopUpWindow("ClassicTimeOutView");
            MonoSingleton<GameController>.Instance.ChangeStateToWaitForAd();
        }
        else
        {
            ShowScoreView();
        }
        Singleton<NotificationController>.Instance.SendNotification((uint)NotifyType.RefreshCoinOwned);
    }

	private void ShowScoreView()
	{
		// The score is saved with the current time before this view and the shoot view are
		// destroyed.
		Singleton<GameRecordManager>.Instance.SaveClassicGameRecord(new ClassicGameRecord { PlayScore = Singleton<ScoreController>.Instance.CurrentScore, PlayTime = DateTime.Now });
		WindowUtil.ShowPopUpWindow ("ClassicScoreView");
		Destroy (this.gameObject);
		Destroy (_ShootView);
	}
    #endregion

    #region 界面相关

    private void InitView()
    {
        timeCountDown = allObjects["TimeCountDown"].GetComponent<Text>();

        //暂停按钮
        GameObject pauseBtn = allObjects["ButtonPause"];
        BSKCore.BSKEventListener.Get(pauseBtn).onClick = OnClickPause;


        bgImage = allObjects["StaticBg"].GetComponent<Image>();
        bgImage.color = MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor;

        InitShootView();
    }

    private void InitShootView()
    {
        // An existing ShootView object is reused, or one is created; a SingleShootController is
        // then added and wired to this view's plus texts.
        _ShootView = GameObject.Find("ShootView");
        if (_ShootView == null)
        {
            _ShootView = WindowUtil.ShowThreeDWindow("ShootView");
        }
        Controller.SingleShootController singleShootController = null;
        singleShootController = _ShootView.AddComponent<Controller.SingleShootController>();

        singleShootController.ScorePluseTxt = allObjects["TextPlusScore"].GetComponent<Text>();
        singleShootController.BallPluseTxt = allObjects["TextPlusBall"].GetComponent<Text>();
        singleShootController.PlusTxt = allObjects["TextPlus"];
        singleShootController.InitView();
    }



    /// <summary>
    /// 暂停的时候停止计时，继续的时候继续计时;
    /// </summary>
    private void OnClickPause(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        WindowUtil.ShowPopUpWindow("PauseView");
        // SelfDestory is added to this view and to the shoot view only if it is missing, so
        // repeated pauses do not stack components.
        if (!this.gameObject.HasComponent<SelfDestory>())
        {
            this.gameObject.AddComponent<SelfDestory>();
        }
        if (!_ShootView.HasComponent<SelfDestory>())
        {
            _ShootView.AddComponent<SelfDestory>();
        }

        TogglePause();

    }
    /// <summary>
    /// Toggles the pause.
    /// </summary>
    public void TogglePause()
    {
        // Only switches to pause while the game is playing; resuming is not handled here.
        if (MonoSingleton<GameController>.Instance.IsPlaying)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToPause();
        }
        
    }

    /// <summary>
    /// The interval in seconds is the slider value divided by timerSpeed, for example 270 / 30 = 9
    /// seconds. Setting startTime to 0 makes UpdateTime record the start time on its first frame.
    /// </summary>
    private void ResetTime()
    {
        classicUIHelper.ResetTime(TimeSliderValue);
        countTime = TimeSliderValue / timerSpeed;
        startTime = 0;
		classicUIHelper.SetImgFillToNormal ();
    }
    /// <summary>
    /// The slider drops by timerSpeed units per second, so it reaches empty just as countTime
    /// elapses.
    /// </summary>
    private void UpdateTime()
    {
        //时间倒计时
        timeCountDown.text = Mathf.Abs(this.currentTime) + "s";

        //时间滑动条倒计时
        classicUIHelper.ReduceTime(Time.deltaTime * timerSpeed);

        if (startTime == 0)
        {
            startTime = Time.time;
        }

        float deltExceedTime = Time.time - startTime;
        // After half the interval has passed, the slider turns red and the countdown text changes
        // color.
        if (deltExceedTime > countTime / 2)
        {
            classicUIHelper.DOTimeSliderShake();
			classicUIHelper.SetImgFillToRed();
		}

        // currentTime is cut down to whole seconds and stops updating once the interval has
        // passed.
        if (deltExceedTime <= countTime)
        {
            currentTime = (int)(countTime - (Time.time - startTime));
        }

        //游戏逻辑	
        if (countTime - deltExceedTime <= Time.deltaTime)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToComplete();
            Singleton<NotificationController>.Instance.SendNotification((uint)NotifyType.GameOver);
        }
    }
    #endregion

    #region 辅助类

    private Image bgImage;


    #endregion
}
