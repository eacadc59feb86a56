/*
 * Runs the start screen. Start loads the PvP lock state, adventure progress, pending skin-unlock
 * dialogs and the local record, requests the leaderboard, and wires the buttons to handlers that
 * open other windows through WindowUtil. While enabled, it listens for login, skin change, no-ads
 * purchase and unlock-next notifications, and a completed login reloads the lock, restore and IAP
 * states. pvpUnlockResult, set by LoadUnlockState, decides in OnClickPvP whether to enter PvP or
 * show a two-second toast. Update switches overlayObject in or out of overlay sorting every frame,
 * depending on whether other windows are open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BSKData;
using Config;
using GiftCore;
using Module.User;
using LitJson;
using BSKCore;
using BaseCore.Singleton;
using GiftCore.General;
using SharedFramework.BSKImport;
using PRIROLIO.Scripts.Ad;
using PRIROLIO;
using BSK.Billing.IAP;
using PRIROLIO.Scripts.Ad.Element;

public class StartController : MonoBehaviour {

    [SerializeField]
    StartView StartView;
    GameObject _UnlockDialog;
    SkinUnlockView _UnlockDialogScript;
    /// <summary>
    /// Holds the skins waiting for an unlock dialog. The 1 is only the initial capacity; the queue
    /// grows as CheckUnlockSkin adds every new skin.
    /// </summary>
    private Queue<BallSkinModel> skinDialogQueue = new Queue<BallSkinModel>(1);
    UnlockResult pvpUnlockResult;

    [SerializeField]
    Button PvPBtn;
    [SerializeField]
    Button AdventureBtn;
    [SerializeField]
    Button SkinBtn;
    [SerializeField]
    Button SettingBtn;

    Button StartBtn;

    [SerializeField]
    List<GameObject> overlayObject;

    /// <summary>
    /// Holds the running lock-toast coroutine so that a repeated click can stop it.
    /// </summary>
    Coroutine coroutine;

    /// <summary>
    /// Parent of the popup windows, looked up by name in Start. Update counts its children.
    /// </summary>
    GameObject PoupRoot;

    /// <summary>
    /// The PvP lock state has to be loaded before any click can reach OnClickPvP, which reads
    /// pvpUnlockResult.
    /// </summary>
    void Start () {
        LoadUnlockState();
        // Runs as a coroutine, so the progress is drawn one frame after AdventureManager.Init.
        StartCoroutine(LoadAdventureState());
        // Opens the first unlock dialog right away if any skins are pending.
        CheckUnlockSkin();

        StartView.ShowSkinReddot(Singleton<CommonDataManager>.Instance.HasNewSkin);
        BSKEventListener.Get(AdventureBtn.gameObject).onClick = OnClickChallenge;
        BSKEventListener.Get(SkinBtn.gameObject).onClick = OnClickSkin;
        BSKEventListener.Get(SettingBtn.gameObject).onClick = OnClickSetting;
        StartView.MarqueeBallSkins(Singleton<BallSkinManager>.Instance.AllBallSkin);
        StartView.ShowCurrentSkin(Singleton<BallSkinManager>.Instance.CurrentBallSkin);
        ShowLocalRecord();

        PoupRoot = GameObject.Find("PoupRoot");

        // enter_game is logged only while the flag is set; clearing it stops repeat logs.
        if (Singleton<CommonDataManager>.Instance.EveryEnterStart)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("enter_game", "action", "startview");
            Singleton<CommonDataManager>.Instance.EveryEnterStart = false;
        }
        
        // ShowWorldRecord receives the leaderboard response.
        BaseCore.Singleton.MonoSingleton<BSKBridge>.Instance.LeaderBoard(ShowWorldRecord);

        MonoSingleton<GameController>.Instance.ChangeStateToStartUp();

        LoadRestoreState();
        LoadIAPState();
    }

    private void OnClickSetting(GameObject go)
    {
        BSKUtil.WindowUtil.ShowPopUpWindow("HomeSettingView");
    }

    void OnEnable()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.LOGIN_COMPLETE, OnLoginComplete);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.UPDATESKIN, ShowCurrentSkin);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.NO_ADS_BOUGHT, CheckIAPStatus);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.UNLOCK_NEXT, UnLockNext);
    }

    void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.LOGIN_COMPLETE, OnLoginComplete);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.UPDATESKIN, ShowCurrentSkin);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.NO_ADS_BOUGHT, CheckIAPStatus);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.UNLOCK_NEXT, UnLockNext);
    }

    void CheckIAPStatus(Notification notific)
    {
        StartView.RefreshIAPStatus();
    }

    void ShowCurrentSkin(Notification notific)
    {
        StartView.ShowCurrentSkin(Singleton<BallSkinManager>.Instance.CurrentBallSkin);
    }

    void UnLockNext(Notification notific)
    {
        // Each call, whether from CheckUnlockSkin or an UNLOCK_NEXT notification, shows one queued
        // skin in a newly opened SkinUnlockView. Example: with two new skins, the first shows on
        // Start and the second on the first UNLOCK_NEXT. The second UNLOCK_NEXT finds the queue
        // empty, so it clears the manager's list and closes the last dialog.
        if (skinDialogQueue.Count > 0)
        {
            var ballSkinModel = skinDialogQueue.Dequeue();
            _UnlockDialog = null;
            if (_UnlockDialog == null)
            {
                _UnlockDialog = BSKUtil.WindowUtil.ShowPopUpWindow("SkinUnlockView");
                _UnlockDialogScript = _UnlockDialog.GetComponent<SkinUnlockView>();
                _UnlockDialogScript.InitView();
            }
            _UnlockDialogScript.Show(ballSkinModel);
        }
        else
        {
            Singleton<BallSkinManager>.Instance.ClearNewUnlockedSkins();
            BSKUtil.WindowUtil.CloseWindow(_UnlockDialog);
        }
    }

    void OnLoginComplete(Notification notific)
    {
        // Login can change the user config and unlock progress, so all three states are reloaded.
        LoadUnlockState();
        LoadRestoreState();
        LoadIAPState();
    }

    private void LoadIAPState()
    {
        // Either condition hides the IAP entry; nothing here shows it again.
        if (Singleton<UserDataManager>.Instance.UserConfig != null)
        {
            StartView.ShowIAP(false);
        }

        if (Singleton<CommonDataManager>.Instance.IsNoAdBought)
        {
            StartView.ShowIAP(false);
        }
    }

    private void ShowLocalRecord()
    {
        int record = Singleton<CommonDataManager>.Instance.BestScore;
        // A best score of 0 or less passes an empty string, which makes StartView hide the prefix
        // label.
        if(record > 0)
        {
            StartView.ShowLocalRecord(record.ToString());
        }
        else
        {
            StartView.ShowLocalRecord(string.Empty);
        }

        var classicRecord = Singleton<GameRecordManager>.Instance.TopClassicGameRecord();
    }

    private void ShowWorldRecord(PlatformResponse platformResponse)
    {
        var dataValue = platformResponse.data;
        // A nonzero meta code or missing data blanks the world record instead of parsing.
        if(platformResponse.meta.code != 0 || string.IsNullOrEmpty(dataValue))
        {
            StartView.ShowWorldRecord(string.Empty);
            return;
        }
        LeaderBoardInfo userRecord = JsonMapper.ToObject<LeaderBoardInfo>(dataValue);

        // The parsed score is stored in CommonDataManager before it is shown.
        Singleton<CommonDataManager>.Instance.WorldHighestScore = userRecord.score_info.score;
        StartView.ShowWorldRecord(Singleton<CommonDataManager>.Instance.WorldHighestScore.ToString());
    }

    private void CheckUnlockSkin()
    {
        List<BallSkinModel> newSkins = Singleton<BallSkinManager>.Instance.NewUnlockedSkins;
        if (newSkins != null && newSkins.Count > 0)
        {
            foreach (var ballSkin in newSkins)
            {
                skinDialogQueue.Enqueue(ballSkin);
            }
            UnLockNext(null);
        }
    }

    private void LoadRestoreState()
    {
        // With no user config, the button is left untouched. Otherwise it shows only when
        // IsLadyUser is set.
        if(Singleton<UserDataManager>.Instance.UserConfig != null)
        {
            StartView.ShowRestoreBtn(Singleton<UserDataManager>.Instance.UserConfig != null && Singleton<UserDataManager>.Instance.UserConfig.IsLadyUser);
        }
    }

    private void LoadUnlockState()
    {
        UnlockCondition pvpCondition = UnlockUtils.PvPModeUnlockCondiction();
        // No condition means PvP has no requirement, so it counts as unlocked.
        if (pvpCondition == null)
        {
            pvpUnlockResult = UnlockResult.unlock;
            StartView.ShowPvpBtn();
        }
        else
        {
            pvpUnlockResult = UnlockUtils.SatisfyCondition(pvpCondition);
            if (pvpUnlockResult.Unlocked)
            {
                StartView.ShowPvpBtn();
            }
            else
            {
                // desc is a format string whose {0} receives the current progress. For example, a
                // desc of "Win {0}/5" with CurrentValue 2 shows "Win 2/5".
                StartView.ShowLockedPvp(string.Format(pvpCondition.desc, pvpUnlockResult.CurrentValue));
            }
        }
        // Assignment replaces the handler, so the repeated calls after login don't stack clicks.
        BSKEventListener.Get(PvPBtn.gameObject).onClick = OnClickPvP;
    }

    //点击pvp
    public void OnClickPvP(GameObject gameObject)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();

        LogEveryFirstClick("pvp");

        // A null pvpUnlockResult falls through to entering PvP.
        if (pvpUnlockResult != null && !pvpUnlockResult.Unlocked)
        {
            // The condition is fetched again for its toast text; if it is null now, the click does
            // nothing more.
            UnlockCondition pvpCondition = UnlockUtils.PvPModeUnlockCondiction();
            if (pvpCondition != null)
            {
                // Stopping the previous toast before starting a new one keeps the old coroutine
                // from dismissing the new toast early.
                if(coroutine != null)
                {
                    StopCoroutine(coroutine);
                    StartView.DismissPopupUpWindow();
                }
               
                coroutine = StartCoroutine(AlertLockMessage(string.Format(pvpCondition.toast, pvpUnlockResult.CurrentValue)));
            }
        }
        else
        {
            EnterPvPGame();
        }
    }

     private IEnumerator AlertLockMessage(string alertMsg)
    {
        // The toast stays up for two seconds unless OnClickPvP stops this coroutine first.
        StartView.ShowPopupUpWindow(alertMsg);
        yield return new WaitForSeconds(2f);
        StartView.DismissPopupUpWindow();
    }

    private IEnumerator LoadAdventureState()
    {
        Singleton<AdventureManager>.Instance.Init();
        yield return null;

        // Shows the number of passed levels against the total level count.
        StartView.ShowAdventureProgress(Singleton<AdventureManager>.Instance.TotalPassNumber, Singleton<AdventureManager>.Instance.AllAdventureLevel().Length);
    }

    private void EnterPvPGame()
    {
        // Each flag logs once with the chosen mode and is then cleared; EnterClassicGame does the
        // same with "solo".
        if (Singleton<CommonDataManager>.Instance.FirstChooseMode)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("choose_mode_first_time", "action", "pvp");
            Singleton<CommonDataManager>.Instance.FirstChooseMode = false;
        }

        if (Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("mode_after_unlock", "action", "pvp");
            Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock = false;
        }

        // The pattern is set before the loading view opens, and this start window is closed last.
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.PvP;
        BSKUtil.WindowUtil.ShowPopUpWindow("PVPLoadingView");
        BSKUtil.WindowUtil.CloseWindow(this.gameObject);
    }

    public void OnClickChallenge(GameObject gameObject)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        LogEveryFirstClick("challenge");
        // The overlay is dropped before the window opens, and Update recomputes it every frame
        // anyway.
        CancelOverlay();
        EnterAdventureGame();
        
    }

    //按下开始
    public void OnClickStart(GameObject gameObject)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        StartCoroutine(EnterClassicGame());
    }

    public void OnClickSkin(GameObject gameObject)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        LogEveryFirstClick("skin");
        CancelOverlay();
        EnterSkin();
    }

    /// <summary>
    /// first_click is logged once, tagged with whichever button is pressed first while the flag is
    /// set.
    /// </summary>
    void LogEveryFirstClick(string choose)
    {
        if (Singleton<CommonDataManager>.Instance.EveryFirstClick)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("first_click", "action", choose);
            Singleton<CommonDataManager>.Instance.EveryFirstClick = false;
        }
    }

    private void EnterChallengeGame()
    {
        BSKUtil.WindowUtil.ShowPopUpWindow("ChallengeView");
    }

    private void EnterAdventureGame()
    {
        BSKUtil.WindowUtil.ShowPopUpWindow("AdventureView");
    }

    public void EnterSkin()
    {
        BSKUtil.WindowUtil.ShowPopUpWindow("SkinView");
        // Opening the skin view clears the red dot.
        StartView.ShowSkinReddot(false);
    }

    public void PlayEnterAnimation()
    {
        StartView.EnterGame();
    }

    IEnumerator EnterClassicGame()
    {
        if (Singleton<CommonDataManager>.Instance.FirstChooseMode)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("choose_mode_first_time", "action", "solo");
            Singleton<CommonDataManager>.Instance.FirstChooseMode = false;
        }

        if (Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("mode_after_unlock", "action", "solo");
            Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock = false;
        }
        // The logging and the window switch are spread over two frames.
        yield return null;

        LogEveryFirstClick("classic");
        yield return null;
        

        // The start window closes before ClassicView opens and the game controller switches to
        // play.
        BSKUtil.WindowUtil.CloseWindow(gameObject);
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
        GameObject classicView = BSKUtil.WindowUtil.ShowNormalWindow("ClassicView");
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
    }

    void Update() {
        // The overlay applies only while this window is the sole child of its parent and PoupRoot
        // has no open popup; any other window cancels it.
        if ((gameObject.transform.parent.childCount == 1) && (PoupRoot.transform.childCount == 0)) {
            EnterOverlay();
        }
        else
        {
            CancelOverlay();
        }
    }

    void EnterOverlay() {
        for (int i = 0; i < overlayObject.Count; i++) {
            // Every entry in overlayObject needs a SortingOrderCtrl component.
            overlayObject[i].GetComponent<SortingOrderCtrl>().EnterOverlay();
        }
    }

    void CancelOverlay() {
        for (int i = 0; i < overlayObject.Count; i++) {
            overlayObject[i].GetComponent<SortingOrderCtrl>().CancelOverlay();
        }
    }

    void AdCallBack(AdResult adResult, string name)
    {
        try
        {
            // Only a successful interstitial is logged, tagged with the given name. Any exception
            // inside is caught and ignored.
            switch (adResult)
            {
                case AdResult.AD_Interstitial_SUCCESS:
                    Singleton<BSKEventLogger>.Instance.LogEvent("interstitial_ad_show", "action", "startgame-" + name);
                    break;
                case AdResult.AD_FAILED:
                    break;
            }
        }
        catch (System.Exception)
        {
        }

    }
}
