/*
 * Runs the HUD and timing of an adventure level. Start reads the current level, builds a game
 * record and the shooting view, then pauses scaled time until the first tap. Each ADVENTURE_SCORED
 * goal raises countableBallCount, which shortens the per-goal timer that TimeSliderValue and
 * ResetTime derive, and refreshes the record that decides a win or a quick loss. Update drains
 * either that per-goal timer or the level's time limit and announces time-outs. TimeOut then picks
 * between the score window and a one-time continue offer, and ContinueToPlay lowers the count and
 * restarts both timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controller;
using UnityEngine;
using UnityEngine.UI;
using BSKCore;
using BSKData;
using BSKUtil;

public class AdventureBgView : MonoBehaviour
{
	private const float ANIM_FLASH_TIME = 1.6f;

	[SerializeField]
	private AdventureUIHelper uiHelper;

	public GoalSetting playerGoalSetting;

	public bool isCountingTime;

	public bool isLongTimer;

	private bool unLockShown;

	private bool isSecondTime;

	private GameObject _ShootView;

	/// <summary>
	/// Skins waiting to be announced; NotifyUnlock takes one every 1.5 seconds, and the queue grows
	/// past its initial capacity when several unlock together.
	/// </summary>
	private Queue<BallSkinModel> unlockQueue = new Queue<BallSkinModel>(1);

	private AdventureLevel adventureLevel;

	private AdventureGameRecord _TempRecord;

	[SerializeField]
	private IntVariable collectStarNum;

	private int ballCount = 1;

	/// <summary>
	/// Goal count that sets the per-goal timer length; unlike ballCount, ResetCountableBallCount
	/// lowers it again when play continues.
	/// </summary>
	private short countableBallCount = 1;

	private float timeSliderValue = 270f;

	private float startTime;

	private float longStartTime;

	private double timeLimit;

	/// <summary>
	/// Seconds left on the per-goal timer; UpdateTime recomputes it each frame and
	/// OnApplicationFocus subtracts time spent away.
	/// </summary>
	private float currentTime;

	/// <summary>
	/// Length in seconds of the current per-goal timer, TimeSliderValue / timerSpeed, e.g. 270 / 30
	/// = 9 s at one ball.
	/// </summary>
	private float countTime;

	/// <summary>
	/// realtimeSinceStartup when focus was lost during play; 0 means no absence is pending.
	/// </summary>
	private float intervalTime;

	private float deltaTime;

	private bool endLock;

	private bool hasShowScore;

	/// <summary>
	/// Slider value per countableBallCount, keyed by the count's string form and filled by
	/// TimeSliderValue for counts below 61; ResetCountableBallCount looks earlier counts up here.
	/// </summary>
	private Dictionary<string, float> countDic = new Dictionary<string, float>();

	private int timerSpeed = 30;

	private bool firstEnter = true;

	/// <summary>
	/// Slider length for the current count, shrinking as goals add up: linear below 13 balls,
	/// logarithmic up to 50, fixed after that. Examples: 1 ball gives 281.8 - 11.8 = 270, 12 gives
	/// 140.2, 13 gives 301 - 65 ln 13 ≈ 134.3, and 50 or more gives ≈ 46.7. Each read also stores
	/// the value in countDic the first time a count below 61 is seen.
	/// </summary>
	public float TimeSliderValue
	{
		get
		{
			float result = 0f;
			if (countableBallCount < 13)
			{
				result = 281.8f - 11.8f * countableBallCount;
			}
			else if (countableBallCount < 51)
			{
				result = 301f - 65f * Mathf.Log(countableBallCount);
			}
			else
			{
				result = 301f - 65f * Mathf.Log(50f);
			}
			if (countableBallCount < 61 && !countDic.ContainsKey(countableBallCount.ToString()))
			{
				countDic.Add(countableBallCount.ToString(), result);
			}
			return result;
		}
	}

	/// <summary>
	/// Resets the counters and subscribes to four notifications; OnDestroy removes the same four.
	/// </summary>
	private void Awake()
	{
		InitData();
		RegisterListener();
	}

	private void Start()
	{
		// AdventureManager must already hold the chosen level; every later type switch reads it
		// through adventureLevel.
		adventureLevel = Singleton<AdventureManager>.Instance.CurrentLevel;
		_TempRecord = new AdventureGameRecord
		{
			LevelIndex = adventureLevel.AdventureSetting.ID,
			TargetePoint = adventureLevel.AdventureSetting.TargetValue,
			PlayTime = DateTime.Now,
			Type = adventureLevel.AdventureSetting.Type
		};
		timeLimit = adventureLevel.AdventureSetting.TimeLimit;
		ResetTime();
		InitShootView();
		uiHelper.InitTargetValue("/" + adventureLevel.AdventureSetting.TargetValue);
		// Type 4 replaces the plain target with a whole-metre form, e.g. a target of 12.5 shows as
		// /12m.
		if (adventureLevel.AdventureSetting.Type == 4)
		{
			uiHelper.InitTargetValue("/" + (int)adventureLevel.AdventureSetting.TargetValue + "m");
		}
		uiHelper.SetGuideText(adventureLevel.LevelDesc);
		// Freezes scaled time, so Time.time and WaitForSeconds stand still; Update still runs
		// every frame, which lets the first click reach Tap2Start.
		Time.timeScale = 0f;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0) && firstEnter)
		{
			firstEnter = false;
			uiHelper.Tap2Start();
		}
		// Timers advance only while playing and counting; counting starts on the first goal for
		// most types and at once for types 3, 7 and 8.
		if (GameController.Instance.IsPlaying && isCountingTime)
		{
			if (!isLongTimer)
			{
				UpdateTime();
			}
			else
			{
				UpdateLongTime();
			}
		}
		// The score text is rebuilt every frame, whatever the timer state.
		UpdateScore();
	}

	private void OnDestroy()
	{
		RemoveEventListener();
		StopAllCoroutines();
	}

	/// <summary>
	/// Picks a smaller count whose timer is about twice the current one: it finds the first count
	/// whose cached value falls below double the current value, then steps back one. At 20 balls
	/// the current value is ≈ 106.3 and double is ≈ 212.6; count 6 gives 211.0, so the count
	/// becomes 5 (slider 222.8). With no qualifying count the result is 1. It needs countDic
	/// entries for every lower count, which the TimeSliderValue read in each ResetTime supplies.
	/// </summary>
	private void ResetCountableBallCount()
	{
		int shorterCount = 0;
		float timeSliderValue = TimeSliderValue;
		for (int i = 1; i < countableBallCount; i++)
		{
			if (countDic[i.ToString()] < timeSliderValue * 2f)
			{
				shorterCount = i;
				break;
			}
		}
		countableBallCount = (short)Math.Max(1, shorterCount - 1);
	}

	private void RegisterListener()
	{
		Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.ADVENTURE_SCORED, OnGoal);
		Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.TIME_OUT, TimeOut);
		Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.CONTINUE_TO_PLAY, ContinueToPlay);
		Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.UNLOCK_NEW_BALL, OnUnlock);
	}

	private void RemoveEventListener()
	{
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.ADVENTURE_SCORED, OnGoal);
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.TIME_OUT, TimeOut);
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.CONTINUE_TO_PLAY, ContinueToPlay);
		Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.UNLOCK_NEW_BALL, OnUnlock);
	}

	/// <summary>
	/// Refills the per-goal timer from the current count and clears startTime and the focus charge,
	/// so UpdateTime restarts the timer on its next frame. Types 3, 7 and 8 switch to the long
	/// timer and start counting at once.
	/// </summary>
	private void ResetTime()
	{
		uiHelper.ResetTime(TimeSliderValue);
		uiHelper.SetImgFillToNormal();
		uiHelper.ScaleNormalEnd();
		countTime = TimeSliderValue / timerSpeed;
		startTime = 0f;
		deltaTime = 0f;
		if (adventureLevel.AdventureSetting.Type == 3 || adventureLevel.AdventureSetting.Type == 7 || adventureLevel.AdventureSetting.Type == 8)
		{
			uiHelper.ActiveTimeText();
			isLongTimer = true;
			isCountingTime = true;
		}
		Singleton<SoundController>.Instance.StopEnvrionmentAudio();
	}

	/// <summary>
	/// Resumes after a time-out. ResetCountableBallCount runs before ResetTime so the refill uses
	/// the lowered count, and clearing longStartTime restarts the long timer from its next frame.
	/// </summary>
	private void ContinueToPlay(Notification notification)
	{
		isCountingTime = false;
		ResetCountableBallCount();
		ResetTime();
		endLock = false;
		// Every retry halves this round's long-timer limit; the shared level setting keeps its own.
		timeLimit /= 2.0;
		longStartTime = 0f;
	}

	public void InitData()
	{
		countableBallCount = 1;
		ballCount = 1;
		collectStarNum.Value = 0;
		playerGoalSetting.ReSetData();
	}

	private void InitShootView()
	{
		_ShootView = WindowUtil.ShowThreeDWindow("ShootView");
		// The controller is added at runtime and given plus-score texts found by object name in
		// the loaded scene.
		BaseShootController baseShootController = _ShootView.AddComponent<AdventureShootController>();
		if (baseShootController)
		{
			baseShootController.InitView();
			baseShootController.ScorePluseTxt = GameObject.Find("TextPlusScore").GetComponent<Text>();
			baseShootController.BallPluseTxt = GameObject.Find("TextPlusBall").GetComponent<Text>();
			baseShootController.PlusTxt = GameObject.Find("TextPlus");
			if (adventureLevel.AdventureSetting.Type == 7 || adventureLevel.AdventureSetting.Type == 8)
			{
				baseShootController.ShouldShowGoalUI = false;
			}
			else
			{
				baseShootController.ShouldShowGoalUI = true;
			}
		}
	}

	/// <summary>
	/// Starts NotifyUnlock only when none is running; a running one picks up the new item in its
	/// loop.
	/// </summary>
	private void OnUnlock(Notification notific)
	{
		BallSkinModel item = notific.param[0] as BallSkinModel;
		unlockQueue.Enqueue(item);
		if (!unLockShown)
		{
			StartCoroutine(NotifyUnlock());
		}
	}

	/// <summary>
	/// unLockShown is set before the first yield, so a second notification in the same frame does
	/// not start a second coroutine.
	/// </summary>
	private IEnumerator NotifyUnlock()
	{
		while (unlockQueue.Count > 0)
		{
			unLockShown = true;
			BallSkinModel unLockSkin = unlockQueue.Dequeue();
			uiHelper.DOUnlockBarTransition(unLockSkin.BallSprite);
			yield return new WaitForSeconds(1.5f);
		}
		unLockShown = false;
	}

	/// <summary>
	/// The first goal starts the per-goal timer for types that wait for it. ResetTime then refills
	/// the now shorter timer. The record is refreshed before isWin and QuickLose are read; either
	/// one ends the game and broadcasts TIME_OUT to this object's TimeOut. A quick loss also sets
	/// isSecondTime, so no continue offer follows.
	/// </summary>
	private void OnGoal(Notification notific)
	{
		if (!isCountingTime)
		{
			isCountingTime = true;
		}
		Singleton<UserDataManager>.Instance.AddGoalsNum();
		if (playerGoalSetting.isGoalBeyondNormal())
		{
			OnOverCleanShot(playerGoalSetting);
		}
		ballCount++;
		countableBallCount++;
		Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.Score, true);
		Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.ComboInOneGame, true);
		Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum, true);
		ResetTime();
		UpdateGameRecord(_TempRecord);
		if (_TempRecord.isWin)
		{
			GameController.Instance.ChangeStateToComplete();
			Singleton<NotificationController>.Instance.SendNotification(NotificationConst.TIME_OUT);
		}
		if (_TempRecord.QuickLose)
		{
			GameController.Instance.ChangeStateToComplete();
			isSecondTime = true;
			Singleton<NotificationController>.Instance.SendNotification(NotificationConst.TIME_OUT);
		}
	}

	private void OnOverCleanShot(GoalSetting goalSetting)
	{
		if (goalSetting.goalState.ballEffect == BallEffectState.Bonus || goalSetting.goalState.ballEffect == BallEffectState.Utilmate)
		{
			uiHelper.DOSpeacialBGColorTransition();
		}
		else
		{
			uiHelper.DONormalBGColorTransition();
		}
	}

	/// <summary>
	/// Checks cases in order: IsNoAdBought users flagged IsLadyUser, and winners, get the score
	/// window. Otherwise a rewarded-ad continue is offered if an ad can show, at most once because
	/// isSecondTime is only ever set true. All remaining cases get the score window. hasShowScore
	/// stops it from opening twice, since a time-out can come from OnGoal, from other senders or
	/// from OnApplicationFocus.
	/// </summary>
	private void TimeOut(Notification notific)
	{
		Singleton<SoundController>.Instance.StopEnvrionmentAudio();
		if (Singleton<CommonDataManager>.Instance.IsNoAdBought && Singleton<UserDataManager>.Instance.UserConfig != null && Singleton<UserDataManager>.Instance.UserConfig.IsLadyUser)
		{
			if (!hasShowScore)
			{
				ShowScoreView();
			}
		}
		else if (_TempRecord.isWin && !hasShowScore)
		{
			ShowScoreView();
		}
		else if (!isSecondTime && Singleton<PRIROLIO.Scripts.Ad.RewardAdsManager>.Instance.IsCanShow())
		{
			isSecondTime = true;
			WindowUtil.ShowPopUpWindow("AdventureTimeOutView");
			GameController.Instance.ChangeStateToWaitForAd();
		}
		else if (!hasShowScore)
		{
			ShowScoreView();
		}
		uiHelper.ScaleNormalEnd();
	}

	private void ShowScoreView()
	{
		hasShowScore = true;
		WindowUtil.ShowPopUpWindow("AdventureScoreView");
		Singleton<NotificationController>.Instance.SendNotification(NotificationConst.HIDE);
	}

	/// <summary>
	/// Stores as AdventurePoint the metric each type is judged on, matching what UpdateScore shows;
	/// types outside 1 to 8 throw.
	/// </summary>
	private void UpdateGameRecord(AdventureGameRecord adventureGameRecord)
	{
		switch (adventureLevel.AdventureSetting.Type)
		{
		case 1:
		case 2:
		case 3:
			adventureGameRecord.AdventurePoint = playerGoalSetting.currentScore;
			break;
		case 4:
			adventureGameRecord.AdventurePoint = playerGoalSetting.goalState.maxHeight;
			break;
		case 5:
			adventureGameRecord.AdventurePoint = playerGoalSetting.MaxCleanCount;
			break;
		case 6:
			adventureGameRecord.AdventurePoint = playerGoalSetting.HighDropCount;
			break;
		case 7:
			adventureGameRecord.AdventurePoint = collectStarNum.Value;
			break;
		case 8:
			adventureGameRecord.AdventurePoint = playerGoalSetting.TotalGoalCount;
			break;
		default:
			throw new UnityException("未定义的AdventureType");
		}
	}

	/// <summary>
	/// Clears the description, then each type sets its own caption, number and extras such as the
	/// combo bar or the star panel position.
	/// </summary>
	private void UpdateScore()
	{
		string scoreText = string.Empty;
		string score = playerGoalSetting.currentScore.ToString();
		uiHelper.ShowDescription(string.Empty);
		switch (adventureLevel.AdventureSetting.Type)
		{
		case 1:
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		case 2:
			uiHelper.ShowDescription("END WITH");
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		case 3:
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		case 4:
			score = (int)playerGoalSetting.goalState.maxHeight + "M";
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		case 5:
			uiHelper.ShowDescription("COMBO");
			score = playerGoalSetting.MaxCleanCount.ToString();
			uiHelper.RefreshCombo(playerGoalSetting.CleanCount);
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		case 6:
			score = playerGoalSetting.HighDropCount.ToString();
			uiHelper.ShowDescription("FROM DOWNTOWN");
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		case 7:
			score = collectStarNum.Value.ToString();
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			uiHelper.StarChallengeChangePos();
			break;
		case 8:
			score = playerGoalSetting.TotalGoalCount.ToString();
			scoreText = "<color=#00C1EAFF>" + score + "</color>";
			break;
		default:
			throw new UnityException("未定义的AdventureType");
		}
		uiHelper.RefreshScore(scoreText);
	}

	/// <summary>
	/// Drains 30 slider units per second, so the slider empties in countTime seconds. The time-out
	/// fires when currentTime goes negative or less than one frame remains. The warning starts
	/// below a fifth of countTime, e.g. under 1.8 s of a 9 s timer.
	/// </summary>
	private void UpdateTime()
	{
		uiHelper.ReduceTime(Time.deltaTime * timerSpeed);
		if (startTime == 0f)
		{
			startTime = Time.time;
		}
		float elapsed = Time.time - startTime;
		if (elapsed <= countTime)
		{
			// deltaTime holds background seconds charged through OnApplicationFocus during this
			// timer, so time spent away still counts against it.
			currentTime = countTime - deltaTime - Time.time + startTime;
		}
		if (!endLock && (currentTime < 0f || countTime - elapsed <= Time.deltaTime))
		{
			GameController.Instance.ChangeStateToComplete();
			Singleton<NotificationController>.Instance.SendNotification(NotificationConst.CHECK_TIME_OUT);
		}
		if (!hasShowScore && currentTime < TimeSliderValue / timerSpeed * 0.2f && !hasShowScore)
		{
			uiHelper.DOTimeSliderShake();
			uiHelper.SetImgFillToRed();
			Singleton<SoundController>.Instance.PlayTimeOutCountDown();
		}
	}

	/// <summary>
	/// Counts the level limit from the first counted frame. Past the limit, remaining stays 0,
	/// which is below any positive frame time, so the time-out fires.
	/// </summary>
	private void UpdateLongTime()
	{
		if (longStartTime == 0f)
		{
			longStartTime = Time.time;
		}
		double elapsed = Time.time - longStartTime;
		double remaining = 0.0;
		if (elapsed <= timeLimit)
		{
			remaining = timeLimit - elapsed;
			uiHelper.ShowLongTimeText(remaining);
		}
		if (!endLock && (remaining < 0.0 || remaining < Time.deltaTime))
		{
			GameController.Instance.ChangeStateToComplete();
			Singleton<NotificationController>.Instance.SendNotification(NotificationConst.CHECK_TIME_OUT);
		}
	}

	/// <summary>
	/// Charges time out of focus to the per-goal timer in whole seconds, e.g. 3.7 s away costs 3 s.
	/// If that empties the timer, TimeOut runs at once instead of waiting for Update.
	/// </summary>
	private void OnApplicationFocus(bool isFocus)
	{
		if (!isFocus && GameController.Instance.IsPlaying)
		{
			intervalTime = Time.realtimeSinceStartup;
		}
		else if (intervalTime > 0f)
		{
			int secondsAway = (int)(Time.realtimeSinceStartup - intervalTime);
			// Zeroing it means a later focus gain with no recorded loss charges nothing.
			intervalTime = 0f;
			currentTime -= secondsAway;
			deltaTime += secondsAway;
			int randomNumber = RandomUtil.GetRandomNumber(secondsAway / 2, secondsAway * 2);
			if (currentTime < 0f)
			{
				TimeOut(null);
			}
		}
	}
}
