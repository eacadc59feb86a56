using GiftClient;
using GiftCore;
using GiftCore.General;
using GiftCore.Launch;
using GiftUnityNetwork;
using g3_lib.MoneyUser;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Config;
using NorsaRia.Scripts;

/// <summary>
/// The app's start. Native is told the game starts; with the device it answers, the user logs in to
/// the game server, which fills the user and config caches, and native hears LoginSucceed or
/// LoginFail. A money user ("m") then goes to the gift app's scene, where the first launch shows the
/// starter spin and the home follows its end (1001); the CommonController opens the home window. Any
/// other user goes to the basketball game's GameController.
/// </summary>
public class GiftAppLaunchControl : MonoSingleton<GiftAppLaunchControl>
{
    public const string GIFT_SCENE = "G3";
    private const string DEBUG_USER_TYPE = "debug_user_type";
    public const uint LOADING_ADS_COMPLETED = 1000u;
    public const uint FINISH_STARTER_SPIN = 1001u;
    public const uint TRY_LOGIN_AGAIN = 1002u;

    private bool _loggedIn;
    private GameObject _starterSpin;

    void Awake()
    {
        // The bridge routes the event helpers to native when it wakes, so it is made before any
        // launch event.
        _ = MonoSingleton<AppUnityBridge>.Instance;
        Singleton<NotificationController>.Instance.AddNotificationListener(TRY_LOGIN_AGAIN, OnTryLoginAgain);
        Singleton<NotificationController>.Instance.AddNotificationListener(LOADING_ADS_COMPLETED, OnLoadingAdsCompleted);
        Singleton<NotificationController>.Instance.AddNotificationListener(FINISH_STARTER_SPIN, OnFinishStarterSpin);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(TRY_LOGIN_AGAIN, OnTryLoginAgain);
        Singleton<NotificationController>.Instance.RemoveEventListener(LOADING_ADS_COMPLETED, OnLoadingAdsCompleted);
        Singleton<NotificationController>.Instance.RemoveEventListener(FINISH_STARTER_SPIN, OnFinishStarterSpin);
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Start()
    {
        Launch();
    }

    public void Launch()
    {
        Gift3LaunchEventHelper launchEvents = Singleton<Gift3LaunchEventHelper>.Instance;
        launchEvents.DidStartLaunch();
        launchEvents.LogBeginLaunch();
        launchEvents.CheckFBAnalytics();
        MonoSingleton<GiftAccountBridge>.Instance.OnGameStart(OnNativeStarted);
    }

    private void OnNativeStarted(PlatformResponse response)
    {
        if (response.meta.code != 0)
        {
            OnLoginFail(new NetworkError { code = response.meta.code, message = response.meta.error_message });
            return;
        }
        GiftClientRequest<LoginOperation, LoginInput, LoginOutput> request = new GiftClientRequest<LoginOperation, LoginInput, LoginOutput>();
        if (!string.IsNullOrEmpty(response.data))
        {
            request.API.input = JsonMapper.ToObject<LoginInput>(response.data);
        }
        GiftUserInfo cachedUser = Singleton<GiftUserInfoCache>.Instance.CurrentUser;
        request.API.input.user_id = cachedUser == null ? string.Empty : cachedUser.user_id;
        request.API.input.ut = PlayerPrefs.GetString(DEBUG_USER_TYPE);
        request.Request(OnLogin, OnLoginFail);
    }

    private void OnLogin(LoginOutput output)
    {
        Singleton<GiftUserInfoCache>.Instance.CurrentUser = output.user;
        Singleton<GiftConfigCache>.Instance.RemoteConfig = output.remote_config;
        NorsaRia.Scripts.GameManager.getInstance().RemoteConfig = output.remote_config;
        MonoSingleton<GiftCore.Iap.IapManager>.Instance.InitIap(output.remote_config.iap_config);
        string user = JsonMapper.ToJson(output.user);
        string config = GiftAccountBridge.ConfigInfoSentToNative();
        Gift3LaunchEventHelper launchEvents = Singleton<Gift3LaunchEventHelper>.Instance;
        if (_loggedIn)
        {
            MonoSingleton<GiftAccountBridge>.Instance.ReloginSucceed(user, config);
            launchEvents.LogReloginDidSuccess();
            launchEvents.LogAfterRelogin(output.user.ut);
        }
        else
        {
            MonoSingleton<GiftAccountBridge>.Instance.LoginSucceed(user, config);
            launchEvents.LogLoginDidSuccess();
        }
        _loggedIn = true;
        launchEvents.LogLaunch(output.user.ut);
        Route(output.user.ut);
    }

    private void OnLoginFail(NetworkError error)
    {
        MonoSingleton<GiftAccountBridge>.Instance.LoginFail(error.code, error.message);
    }

    private void OnTryLoginAgain(Notification notification)
    {
        Launch();
    }

    /// <summary>
    /// The next scene replaces whatever ran before. The basketball game's controller is made once
    /// and kept; a launch that finds it starts its play again, outside the gift app.
    /// </summary>
    private void Route(string userType)
    {
        if (userType == "m")
        {
            SceneManager.LoadScene(GIFT_SCENE);
        }
        else
        {
            Singleton<MoneyUserGameConfig>.Instance.IsMoneyUser = false;
            GameController running = FindObjectOfType<GameController>();
            if (running != null)
            {
                running.SendMessage("StartPlay");
            }
            else
            {
                GameObject root = new GameObject("GameController", typeof(AudioSource));
                DontDestroyOnLoad(root);
                root.AddComponent<GameController>();
                // Made after the launch's focus, the controller hears it now, so the launch counts the day.
                root.SendMessage("OnApplicationFocus", true);
            }
        }
        Singleton<Gift3LaunchEventHelper>.Instance.LogEnterRootPage();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != GIFT_SCENE)
        {
            return;
        }
        // The scene's camera, which the basketball game inside the gift app (UIBSKWindow) plays under.
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        EnterGiftApp();
    }

    /// <summary>
    /// The gift app's first page, once a scene: the starter spin until its end has been heard once,
    /// then the home, which the CommonController opens. Native's end of its loading ads (1000) comes
    /// here too, after which the launch goes on the same way.
    /// </summary>
    private void EnterGiftApp()
    {
        if (SceneManager.GetActiveScene().name != GIFT_SCENE || _starterSpin != null || FindObjectOfType<CommonController>() != null)
        {
            return;
        }
        if (PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_FINISH_STARTER_SPIN) != 1)
        {
            _starterSpin = Instantiate(Resources.Load<GameObject>("Prefabs/UIStartupSpinWindow"));
            _starterSpin.name = "UIStartupSpinWindow";
            Singleton<Gift3LaunchEventHelper>.Instance.LogEnterStarterSpin();
            return;
        }
        GameObject commonController = Instantiate(Resources.Load<GameObject>("Prefabs/CommonController"));
        commonController.name = "CommonController";
    }

    private void OnLoadingAdsCompleted(Notification notification)
    {
        EnterGiftApp();
    }

    /// <summary>The starter spin's end: logged once, kept, and the home follows.</summary>
    private void OnFinishStarterSpin(Notification notification)
    {
        if (_starterSpin == null)
        {
            return;
        }
        Singleton<Gift3LaunchEventHelper>.Instance.LogFinishStarterSpin(Singleton<GiftUserInfoCache>.Instance.CurrentUser.ut);
        PlayerPrefs.SetInt(PlayerPrefsConstant.HAS_FINISH_STARTER_SPIN, 1);
        PlayerPrefs.Save();
        Destroy(_starterSpin);
        _starterSpin = null;
        EnterGiftApp();
    }

    /// <summary>Keeps the user type for the next logins and launches again.</summary>
    public void ChangeUserTypeInDebugMode(string userType)
    {
        GiftUserInfo user = Singleton<GiftUserInfoCache>.Instance.CurrentUser;
        Singleton<Gift3LaunchEventHelper>.Instance.LogUserModeChange(user == null ? string.Empty : user.ut, userType);
        PlayerPrefs.SetString(DEBUG_USER_TYPE, userType);
        PlayerPrefs.Save();
        Launch();
    }

    /// <summary>Forgets the user, tells native, and launches again as a new user.</summary>
    public void DeleteUser()
    {
        Singleton<GiftUserInfoCache>.Instance.Clear();
        MonoSingleton<GiftAccountBridge>.Instance.DeleteUser();
        Launch();
    }
}
