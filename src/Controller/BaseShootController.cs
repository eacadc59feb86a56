/*
 * Drives the player's ball in a two-hoop shooting game: a tap while GameController reports playing
 * throws the ball with an impulse, and an accepted goal notification triggers scoring, popup
 * feedback and a switch to the opposite ringboard. InitView has to run before Start, because
 * StartGame and OnGoal use the rigidbody, ringboard views and settings assets it resolves from the
 * object map built in Awake. currentSide, ForceVector and PlayerBallFigureIndex are shared state:
 * OnGoal flips the horizontal force at once, and SwitchRingboard flips currentSide and publishes
 * the figure index 0.4 seconds later. Subclasses supply WithGoal, which runs on every accepted
 * notification.
 */
using ComponentBind;
using UnityEngine;
using System.Collections;
using Controller;
using System.Collections.Generic;
using BSKData;
using DG.Tweening;
using g3_lib.MoneyUser;
using UnityEngine.UI;

namespace Controller
{
public abstract class BaseShootController : MonoBehaviour {

    private const float Enter_Delay = 0.2f;
    private const float Stay_Duration = 0.2f;

    [Header("玩家设置")]
    public Ball playerBallScript;
    public Rigidbody2D playerBallRigidBody;
    public GoalSetting playerGoalSetting;
    /// <summary>
    /// Impulse for each throw; only the sign of x changes between goals, so the magnitude set in
    /// StartGame is kept all game.
    /// </summary>
    public Vector2 ForceVector;
    
    [Header("玩家进球ui")]
    public Text ScorePluseTxt;
    public Text BallPluseTxt;
    public GameObject PlusTxt;
    protected GameObject floor;
    public RectTransform PlusUIRootTransForm;

    [Header("球皮肤")]
    public List<Image> ballImages = new List<Image>();

    [Header("粒子特效")]
    public ParticleSystem dropSystem;

    [Header("进球触发器")] 
    public GameObject triggerEnterL;
    public GameObject triggerEnterR;


    protected GameObject ringboardLeft; 
    protected GameObject ringboardRight; 
    public GameObject ringL;
    public GameObject ringR;

    /// <summary>
    /// Ring currently in play; at a goal it names the ring just scored until SwitchRingboard flips
    /// it.
    /// </summary>
    public RingBoardSide currentSide = RingBoardSide.Right;
    /// <summary>
    /// Shared asset holding Time.time of the last accepted goal notification, read by the debounce
    /// in OnGoal.
    /// </summary>
    public FloatVariable lastGoalTime;
    public IntVariable PlayerBallFigureIndex;
    /// <summary>
    /// Debounce window in seconds: with a goal accepted at 10.0, a notification at 10.3 is ignored
    /// (0.3 is not above 0.5) and one at 10.6 is accepted.
    /// </summary>
    public float NoGoalTime = 0.5f;
    /// <summary>
    /// Objects looked up by the string keys used in InitView and StartGame; an absent key makes the
    /// indexer throw KeyNotFoundException.
    /// </summary>
    protected Dictionary<string, GameObject> allObjects;
    protected RingboardView leftRingboardView;
    protected RingboardView rightRingboardView;

    /// <summary>
    /// When false, ShowGoalUI returns before MirrowUI, so the popups are neither moved nor
    /// animated.
    /// </summary>
    public bool ShouldShowGoalUI = true;

	private void Awake()
	{
		// Built in Awake so the map exists before InitView or StartGame index into it.
		allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
	}


	void Start()
    {
        StartGame();
    }
    /// <summary>
    /// Counts only Challenge games: lifetime counters always rise, daily counters rise when
    /// DailyEnterTime falls on the same day as now, otherwise daily data resets and both daily
    /// counters restart at 1, counting this game.
    /// </summary>
    protected virtual void RefreshRecord()
    {
        if (UserDataManager.Instance.CurrentPattern == BSKGameModel.Challenge)
        {
            CommonDataManager.Instance.ChallengePlayCount++;
            CommonDataManager.Instance.TotalPlayCount++;
            var currentTime = TimeUtils.ConvertDateTimeToUTC(System.DateTime.Now);
            if (TimeUtils.isSameDay(CommonDataManager.Instance.DailyEnterTime,currentTime))
            {
                CommonDataManager.Instance.DailyChallengeCount++;
                CommonDataManager.Instance.DailyTotalPlayCount++;
                
            }
            else
            {
                CommonDataManager.Instance.ResetDailyData();
                CommonDataManager.Instance.DailyChallengeCount = 1;
                CommonDataManager.Instance.DailyTotalPlayCount = 1;
            }
        }
    }

	/// <summary>
	/// Reads the counters RefreshRecord raises; each milestone event is logged only when
	/// EventCountFilter maps the current count to itself, so that filter decides which counts are
	/// reported.
	/// </summary>
	protected virtual void LogEvent()
	{
		if (UserDataManager.Instance.CurrentPattern == BSKGameModel.Challenge)
		{
			BSKEventLogger.Instance.LogEvent("play_game_mode", "action", "challenge");
			//生涯统计数据
			var challengeCount = CommonDataManager.Instance.ChallengePlayCount;
			var gamePlayCount = CommonDataManager.Instance.TotalPlayCount;
			if (EventCountFilter.LifeTimeEventCount(challengeCount) == challengeCount)
			{
				BSKEventLogger.Instance.LogEvent("lifetime_play_challenge", "action", challengeCount.ToString());
			}
			if (EventCountFilter.LifeTimeEventCount(gamePlayCount) == gamePlayCount)
			{
				BSKEventLogger.Instance.LogEvent("lifetime_play_games", "action", gamePlayCount.ToString());
			}
			//当日统计数据
			var dailyChallengeCount = CommonDataManager.Instance.DailyChallengeCount;
			var dailyGamePlayCount = CommonDataManager.Instance.DailyTotalPlayCount;
			if (EventCountFilter.DailyEventCount(dailyChallengeCount) == dailyChallengeCount)
			{
				BSKEventLogger.Instance.LogEvent("daily_play_challenge", "action", dailyChallengeCount.ToString());
			}
			if (EventCountFilter.DailyEventCount(dailyGamePlayCount) == dailyGamePlayCount)
			{
				BSKEventLogger.Instance.LogEvent("daily_play_games", "action", dailyGamePlayCount.ToString());
			}

		}		
	}

    

    #region 游戏状态判定

    protected virtual void StartGame()
    {
        // Counts the game before the scene is set up, so the record changes even if a later step
        // throws.
        RefreshRecord();
		//初始化化球UI
		allObjects["ball_2D"].SetActive(true);
		allObjects["BallShadow"].SetActive(true);
		
        playerBallRigidBody.gameObject.SetActive(true);
        playerBallRigidBody.velocity = Vector2.zero;
        playerBallRigidBody.AddForce(new Vector2(0, 0), ForceMode2D.Impulse);
        // Positive x matches currentSide Right; UpdateForce flips the sign after each goal.
        ForceVector = new Vector2(4.7f, 18f);
        currentSide = RingBoardSide.Right;
        PlayerBallFigureIndex.Value = 2;
        // Uses the view built in InitView; without that call this is a null reference.
        rightRingboardView.Enter(false);
        foreach(var img in ballImages)
            img.gameObject.SetActive(true);
        // Ends on 1, the value SwitchRingboard uses for the right side, matching currentSide.
        PlayerBallFigureIndex.Value = 1;
    }





    #endregion

    /// <summary>
    /// No cooldown: each tap while playing calls ThrowBall, which zeroes velocity, so a tap
    /// mid-flight restarts the throw from the ball's current position.
    /// </summary>
    private void Update()
    {
        if (MonoSingleton<GameController>.Instance.IsPlaying)
        {
            if (Input.GetMouseButtonDown(0))
            {
                ThrowBall();
            }
        }
    }

    #region 控制通知


    /// <summary>
    /// Paired with OnDisable, so a disabled controller gets no goal notifications.
    /// </summary>
    protected virtual void OnEnable()
    {
        NotificationController.Instance.AddNotificationListener(Notifications.GOAL_SHOW_NOTIFIC, new NotificationController.NotificationDelegate(OnGoal));
    }

    protected virtual void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(Notifications.GOAL_SHOW_NOTIFIC, new NotificationController.NotificationDelegate(OnGoal));
    }

    #endregion
    #region 球初始化

    //初始化球属性
    protected virtual void InitBall()
    {
        playerBallRigidBody.angularDrag = 2;
        SphereCollider ballCollider = playerBallScript.GetComponent<SphereCollider>();
        for(int i=0;i<ballImages.Count;i++){
            // All three figure images (left, right, centre, added in InitView) show the current
            // skin.
            ballImages[i].sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;
        }
        playerBallScript.Init();
        playerBallScript.SetupBallPerfmence();
        playerBallScript.EnterNormalStatus();
    }

    /// <summary>
    /// Moves the goal popup to the ring being scored on and resets the texts to hidden and opaque.
    /// Tweens are killed first, without completing, so moves or fades from the previous goal cannot
    /// override the new positions or alpha.
    /// </summary>
    protected void MirrowUI()
    {
        DOTween.Kill("score", false);
        DOTween.Kill("ball", false);
        var newPos = PlusUIRootTransForm.position;
        var view = currentSide == RingBoardSide.Left ? leftRingboardView : rightRingboardView;
        float ringboardY = view.RingboardPositionY();
        // Negated on every call; since each accepted player goal switches sides, x alternates,
        // e.g. 3 then -3 then 3.
        newPos.x *= -1;
        newPos.y = ringboardY;
        PlusUIRootTransForm.position = newPos;

        var newScorePos = ScorePluseTxt.gameObject.transform.localPosition;
        var newBallPos = BallPluseTxt.gameObject.transform.localPosition;
        var newParticlePos = dropSystem.gameObject.transform.localPosition;
        var newPlusTxtPos = PlusTxt.GetComponent<RectTransform>().position;


        newScorePos.x *= -1;
        // Fixed y values undo the relative +90 rise from ShowGoalUI; e.g. the score text climbs
        // from -5 to 85 and the next goal puts it back at -5.
        newScorePos.y = -5f;


        newBallPos.x *= -1;
        newBallPos.y = -61f;


        newParticlePos.x *= -1;
        newParticlePos.y = -96f;

        // PlusTxt is only aligned to the new height, not mirrored.
        newPlusTxtPos.y = newPos.y;


        ScorePluseTxt.gameObject.transform.localPosition = newScorePos;
        BallPluseTxt.gameObject.transform.localPosition = newBallPos;
        dropSystem.gameObject.transform.localPosition = newParticlePos;
        PlusTxt.GetComponent<RectTransform>().position = newPlusTxtPos;

        // DOFade leaves the texts at alpha 0, so alpha is restored before they are shown again.
        ScorePluseTxt.color = ResetAlpha(ScorePluseTxt.color);
        BallPluseTxt.color = ResetAlpha(BallPluseTxt.color);

        // Hidden here; ShowGoalUI re-enables the texts, and OnGoal enables the particles only when
        // on fire.
        ScorePluseTxt.gameObject.SetActive(false);
        BallPluseTxt.gameObject.SetActive(false);
        dropSystem.gameObject.SetActive(false);
    }

    Color ResetAlpha(Color color)
    {
        return new Color(color.r, color.g, color.b, 1);
    }

    /// <summary>
    /// At 0.2 seconds the incoming view enters and index 2 is published; at 0.4 seconds currentSide
    /// flips, the outgoing view exits and index 0 (left) or 1 (right) is published. Between goal
    /// and flip ForceVector already points at the new ring while the torque sign in ThrowBall still
    /// follows the old side. Pausing with timeScale 0 also holds these waits.
    /// </summary>
    protected IEnumerator SwitchRingboard(RingboardView outView,RingboardView inView)
    {
        yield return new WaitForSeconds(0.2f);
        inView.Enter();
        var ballIndex = 2;
        OnBallIndexChanged(ballIndex);
        yield return new WaitForSeconds(0.2f);
        currentSide = currentSide == RingBoardSide.Left ? RingBoardSide.Right : RingBoardSide.Left;
        outView.Exit();
        ballIndex = currentSide == RingBoardSide.Left ? 0 : 1;
        OnBallIndexChanged(ballIndex);
    }


    /// <summary>
    /// Overridable hook; the base just writes the shared index asset.
    /// </summary>
    protected virtual void OnBallIndexChanged(int index)
    {
        PlayerBallFigureIndex.Value = index;
    }

    /// <summary>
    /// Keeps the magnitude and sets only the sign: side Left gives +|x|, side Right gives -|x|.
    /// Called with the ring just scored, so x 4.7 after a goal on the right becomes -4.7, aiming at
    /// the left ring.
    /// </summary>
    protected virtual void UpdateForce(RingBoardSide side)
    {
        ForceVector.x = side == RingBoardSide.Left ? Mathf.Abs(ForceVector.x) : -Mathf.Abs(ForceVector.x);
    }

    /// <summary>
    /// If an asset is missing or of another type, the as cast yields null and the following Value
    /// assignment throws.
    /// </summary>
    public virtual void InitSetting()
    {
        playerGoalSetting = MonoSingleton<GameController>.Instance.playerGoalSetting;
        lastGoalTime = Resources.Load("Configs/LastGoalTime") as FloatVariable;
        PlayerBallFigureIndex = Resources.Load("Configs/BallFigureIndex") as IntVariable;
        PlayerBallFigureIndex.Value = 2;
        // Reset to 0 so the debounce accepts any goal once Time.time exceeds NoGoalTime.
        lastGoalTime.Value = 0f;
    }

    /// <summary>
    /// ballImages is appended to, never cleared, so calling InitView twice adds the three figure
    /// images again. InitBall runs last because it needs ballImages and the ball components found
    /// here.
    /// </summary>
    public virtual void InitView()
    {
        InitSetting();
        var ballObject = allObjects["ball_2D"];
        playerBallRigidBody = ballObject.GetComponent<Rigidbody2D>();
        playerBallScript = ballObject.GetComponent<Ball>();
        dropSystem = allObjects["SpecialPartical"].GetComponent<ParticleSystem>();
        PlusUIRootTransForm = allObjects["PlusUI"].GetComponent<RectTransform>();

        // If the ring/TriggerEnter path is absent, Find returns null and .gameObject throws.
        triggerEnterL = allObjects["backboard_left"].gameObject.transform.Find("ring/TriggerEnter").gameObject;
        triggerEnterR = allObjects["backboard_right"].gameObject.transform.Find("ring/TriggerEnter").gameObject;

        ringL = allObjects["backboard_left"].gameObject.transform.Find("ring").gameObject;
        ringR = allObjects["backboard_right"].gameObject.transform.Find("ring").gameObject; 

        ringboardLeft = allObjects["backboard_left"];
        ringboardRight = allObjects["backboard_right"];
        leftRingboardView = new RingboardView(allObjects["backboard_left"], RingBoardSide.Left);
        rightRingboardView = new RingboardView(allObjects["backboard_right"], RingBoardSide.Right);
        var figure_left = allObjects["figure_left"];
        var figure_right = allObjects["figure_right"];
        var figure = allObjects["figure"]; 
        floor = allObjects["Floor"];

        var ballImageLeft = figure_left.GetComponent<Image>();
        var ballImageRight = figure_right.GetComponent<Image>();
        var ballImage = figure.GetComponent<Image>();

        ballImages.Add(ballImageLeft);
        ballImages.Add(ballImageRight);
        ballImages.Add(ballImage);

        InitBall();
    }

    /// <summary>
    /// The player branch matches by object name, so any sender named like the ball is treated as
    /// the player ball.
    /// </summary>
    protected void OnGoal(Notification notific)
    {
        GameObject sender = notific.sender;
        if ((Time.time - lastGoalTime.Value > NoGoalTime))
        {
            //中间球
            if (sender.gameObject.name == playerBallRigidBody.gameObject.name)
            {
                // Runs before the steps that read playerGoalSetting (popup text, score,
                // CleanCount), so they read it after this goal is passed in.
                playerGoalSetting.OnGoal(sender.GetComponent<Ball>());
                UpdateForce(currentSide);
                ShowGoalUI();
                UpdateRecord();
                // Out is the ring just scored, in is the other one.
                var outView = currentSide == RingBoardSide.Left ? leftRingboardView : rightRingboardView;
                var inView = currentSide == RingBoardSide.Left ? rightRingboardView : leftRingboardView;
                outView.OnGoal(playerBallScript, playerGoalSetting);
                StartCoroutine(SwitchRingboard(outView, inView));

                if (playerGoalSetting.isGoalBeyondNormal())
                {
                    outView.ShowGoalAnimation();
                }

                // On fire, the particles play at the popup position set by MirrowUI and the device
                // vibrates.
                if (playerGoalSetting.isOnFire)
                {
                    dropSystem.gameObject.SetActive(true);
                    dropSystem.Play();
                    Handheld.Vibrate();
                }

                NotificationController.Instance.SendNotification(Notifications.CHECK_COMPLTE_PAGE_NOTIFIC);

                NotificationController.Instance.SendNotification(Notifications.PLAYER_UPDATE_ATTACK_NOTIFIC, new object[] { AIConst.MSG_GOAL });
                NotificationController.Instance.SendNotification(Notifications.AI_UPDATE_SCORE_NOTIFIC, new object[] { AIConst.MSG_GOAL });
            }
            // Runs for every notification that passes the debounce, player or not, and stamping
            // the time afterwards means any such goal opens a new window.
            WithGoal(notific);
            lastGoalTime.Value = Time.time;
        }
        
    }

    protected abstract void WithGoal(Notification notific);

    #endregion


    /// <summary>
    /// Zeroing velocity first makes each throw independent of current motion: with ForceVector
    /// (4.7, 18) and a mass of 1 the ball leaves at (4.7, 18). Spin is random between 0 and 0.5,
    /// its sign chosen by currentSide.
    /// </summary>
    public void ThrowBall()
    {
        playerBallRigidBody.velocity = Vector2.zero;
        playerBallRigidBody.AddForce(ForceVector, ForceMode2D.Impulse);
        playerBallRigidBody.AddTorque(currentSide == RingBoardSide.Left ? Random.Range(0,0.5f) : -Random.Range(0, 0.5f), ForceMode2D.Impulse);
        SoundController.Instance.PlayWoofBall();
    }



    private void UpdateRecord()
    {
        // MaxCombo only ever rises.
        if (playerGoalSetting.CleanCount > Singleton<CommonDataManager>.Instance.MaxCombo)
        {
            Singleton<CommonDataManager>.Instance.MaxCombo = playerGoalSetting.CleanCount;
        }
    }


    /// <summary>
    /// Money users see the shot score times GameLevel, e.g. 3 at level 2 shows "+ 6". Each text
    /// rises 90 units over 0.6 seconds and fades to 0 over 0.4 seconds after a 1 second delay; the
    /// ids let MirrowUI kill these tweens at the next goal.
    /// </summary>
    private void ShowGoalUI()
    {
        if (!ShouldShowGoalUI) return;
        MirrowUI();
        Color color = new Color(0, 193f/255f, 234f/255f);
        BallPluseTxt.color = color;
        ScorePluseTxt.color = color;

        BallPluseTxt.text = playerGoalSetting.GoalPoupText();

        if (Singleton<MoneyUserGameConfig>.Instance.IsMoneyUser)
        {
            ScorePluseTxt.text = "+ " + playerGoalSetting.SingleShotScore * Singleton<MoneyUserGameConfig>.Instance.GameLevel;
        }
        else
        {
            ScorePluseTxt.text = "+ " + playerGoalSetting.SingleShotScore;
        }
        ScorePluseTxt.gameObject.SetActive(true);
        BallPluseTxt.gameObject.SetActive(true);
        
        ScorePluseTxt.transform.DOLocalMoveY(90f, 0.6f).SetRelative(true).SetId("score");
        ScorePluseTxt.DOFade(0f, 0.4f).SetDelay(1).SetId("score");
        BallPluseTxt.transform.DOLocalMoveY(90f, 0.6f).SetRelative(true).SetId("ball");
        BallPluseTxt.DOFade(0f, 0.4f).SetDelay(1).SetId("ball");
    }
}
}
