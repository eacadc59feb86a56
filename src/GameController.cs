/*
 * Loads the GameSetting asset, routes launch to the guide, the menu or neither, and holds the game
 * state other scripts poll through IsPlaying. Each ChangeStateTo method sets isPlaying and
 * gameState; pause, play, start-up and game over also set Time.timeScale, while Complete and
 * WaitForAd leave it unchanged. Game over also counts a session and runs skin unlock checks, and
 * regaining focus updates the login streak.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ComponentBind;
using LitJson;
using SDK.Frameworks.Ad;
using BSKData;
using g3_lib.MoneyUser;
using System.Runtime.CompilerServices;
using app;
using lib;

[RequireComponent(typeof(AudioSource))]
public class GameController : MonoSingleton<GameController> {

    #region 游戏状态

    public enum State
    {
        InGame,
        Paused,
        Complete,
        WaitForAd,
        StartUp,
        GameOver
    }
    #endregion

    /// <summary>
    /// Starts true, so IsPlaying reports playing before any ChangeStateTo call.
    /// </summary>
    private bool isPlaying = true;
    /// <summary>
    /// Holds InGame, the enum's first member, until a ChangeStateTo method or the setter changes
    /// it.
    /// </summary>
    private State gameState;
    private AudioSource audioSource;
    private AudioSource playAudio;
    private AudioSource aiAudio;

	public GameSetting GameSetting;
    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }

    }

    /// <summary>
    /// Forwards to GameSetting, which is null until InitSetting has loaded it.
    /// </summary>
    public GoalSetting playerGoalSetting
    {
        get
        {
            return GameSetting.PlayerGoalSetting;
        }
    }

    public GoalSetting aiGoalSetting
    {
        get
        {
            return GameSetting.AIGoalSetting;
        }
    }

    public EnvironmentConfig EnvironmentConfig
    {
        get
        {
            return GameSetting.EnvironmentConfig;
        }
    }
	
	public State GameState {
		get {
			return gameState;
		}
		set {
			gameState = value;
		}
	}

    void Awake(){
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        
        StartCoroutine(InitSetting());
        
    }


    /// <summary>
    /// StartPlay runs only from the callback passed to Setup, so scenes load after setup has
    /// finished.
    /// </summary>
    IEnumerator InitSetting(){
        GameSetting = Resources.Load("Configs/GameSetting") as GameSetting;
		yield return GameSetting.Setup(gameObject, (gameObject) => {
            StartPlay();
            Debug.Log("Apllication version " + Application.version);
        });
    }

    /// <summary>
    /// An empty record starts a new model. CheckTime true extends the streak, a return on the same
    /// day keeps it, otherwise the streak restarts at 1. The time is always stamped and saved back as
    /// JSON.
    /// </summary>
    void CheckLoginDays(){
        LoginTimeModel loginTimeModel;
        if (string.IsNullOrEmpty(CommonDataManager.Instance.ContinuousGameDays)){
            loginTimeModel = new LoginTimeModel();
            loginTimeModel.ContinuousDay++;
        }
        else
        {
            loginTimeModel =  JsonMapper.ToObject<LoginTimeModel>(CommonDataManager.Instance.ContinuousGameDays);
            if (loginTimeModel.CheckTime())
            {
                loginTimeModel.ContinuousDay++;
            }
            else if (loginTimeModel.Year != System.DateTime.Now.Year || loginTimeModel.Day != System.DateTime.Now.DayOfYear)
            {
                loginTimeModel.ContinuousDay = 1;
            }
        }
        loginTimeModel.UpdateTime();
        CommonDataManager.Instance.ContinuousGameDays = JsonMapper.ToJson(loginTimeModel);
    }

    void StartPlay()
    {
        Time.timeScale = 1;
        
        // Money users skip both scene loads and stay where they are.
        if (Singleton<MoneyUserGameConfig>.Instance.IsMoneyUser)
        {
            return;
        }

        // The guide is chosen only for a player who has neither seen it nor scored a goal.
        if (!CommonDataManager.Instance.HadShowGuide && CommonDataManager.Instance.GoalsNum == 0)
        {
            Singleton<BSKData.UserDataManager>.Instance.CurrentPattern = BSKGameModel.Guide;
            BSKSceneManager.LoadMainScene();
        }
        else
        {
            BSKSceneManager.LoadMenuScene();
        }
    }

    #region 游戏切换

    public void ChangeStateToPause(){
        isPlaying = false;
        gameState = State.Paused;
        // A time scale of 0 halts physics and scaled waits such as those in SwitchRingboard.
        Time.timeScale = 0f;
    }

    public void ChangeStateToPlay()
    {
        isPlaying = true;
        gameState = State.InGame;
        Time.timeScale = 1f;
        // Resets play state through GameSetting before checking trial skins.
        GameSetting.ResetGamePlayState();

        //解锁尝试皮肤处理
        BallSkinManager.Instance.CheckDiffSkins();
    }
    public void ChangeStateToComplete()
    {
        isPlaying = false;
        gameState = State.Complete;
    }
    public void ChangeStateToWaitForAd()
    {
        isPlaying = false;
        gameState = State.WaitForAd;
    }

    public void ChangeStateToStartUp(){
        isPlaying = false;
        gameState = State.StartUp;
        Time.timeScale = 1f;
    }
    public void ChangeStateToGameOver()
    {
        // The session is counted and unlocks checked before time stops; the one-off skin is
        // cleared last.
        Singleton<BSKData.UserDataManager>.Instance.AddPlaySessions();
        //解锁皮肤判定
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.GameSessions);
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.UseSkinNum);
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.TrySkinTimes);

        isPlaying = false;
        gameState = State.GameOver;
        Time.timeScale = 0f;

        BallSkinManager.Instance.ClearOnceSkin();

    }

    public bool IsCompelete()
    {
        return gameState == State.Complete;
    }

    #endregion

    #region 程序前后台处理
    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            // Runs on each gain of focus, so the streak and its skin unlock are rechecked whenever
            // the app comes back.
            CheckLoginDays();
            BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.ContinuousGameDays);
        }
    }

    #endregion 

    #region 广告回调

    private void onAppLovinEventReceived(string msg)
    {
        Debug.Log("onAppLovinEventReceived = " + msg);
    }

    #endregion
}
