/*
 * Runs the home screen. On Start it binds the skins, tap and challenge buttons, shows the best
 * score, works out whether versus mode is unlocked and styles its button to match, then begins
 * showing popups for newly unlocked skins. The popups come one at a time from a queue: each
 * UNLOCK_NEXT notification shows the next one, and an empty queue clears the manager's new-skin
 * list. The versus state is computed again on LOGIN_COMPLETE. A click on a locked versus button
 * pulses the lock text with the condition's toast and then restores the progress text.
 */
using UnityEngine;
using BSKCore;
using BSKUtil;
using BSKData;
using System.Collections;
using System.Collections.Generic;
using Module.User;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HomeView : MonoBehaviour
{
    Dictionary<string, GameObject> allObjects;
    private GameObject _TapBtn;
    private GameObject _Taptop;
    private GameObject _TapBottom;
    private GameObject _Record;
    private Text _MaxScoreTxt;
    private GameObject _RedDot;
    private GameObject _UnlockDialog;
    private SkinUnlockView _UnlockDialogScript;


    [SerializeField] private Button PvPBtn;
    [SerializeField] private Button ChallengeBtn;
    [SerializeField] private Image PvPBg;
    [SerializeField] private Transform PvPPosition;
    [SerializeField] private Text PvPLockText;
    [SerializeField] private Image PvPLockIcon;
    [SerializeField] private Sprite PvPLockBg;
    [SerializeField] private Sprite PvPUnLockBg;

    private UnlockResult pvpUnlockResult;

    private Coroutine coroutine = null;

    /// <summary>
    /// Tuning for AlertLockMessage: speed scales the growth per frame, and totalFrame is the number
    /// of frames in each grow or shrink half.
    /// </summary>
    public float speed = 1f;
    public int totalFrame = 20;
    public float targetSize = 32.0f;
    public float origintSize = 24.0f;

    /// <summary>
    /// Pending skin popups; the capacity of 1 is only an initial size, and the queue grows as
    /// needed.
    /// </summary>
    Queue<BallSkinModel> skinDialogQueue = new Queue<BallSkinModel>(1);

    private void Awake()
    {
        // Collected in Awake so the map exists before Start indexes it by name.
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
    }

    private void Start()
    {
        GameObject skinButton = allObjects["BtnSkins"];
        BSKEventListener.Get(skinButton).onClick = OnClickSkill;
        _Record = allObjects["Record"];
        _MaxScoreTxt = allObjects["MaxScore"].GetComponent<Text>();
        _TapBtn = allObjects["BtnTap"];
        BSKEventListener.Get(_TapBtn).onClick = OnClickTap;
        _RedDot = allObjects["RedDot"];
        // InitView must run before any versus click, since it is what sets pvpUnlockResult and the
        // button handlers.
        InitView();
        ShowRecord();
        CheckUnlockSkin();
    }

    private void OnDestroy()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        PvPBtn.onClick.RemoveAllListeners();
    }

    private void ShowRecord()
    {
        // 最高分
        var score = Singleton<CommonDataManager>.Instance.BestScore;
        _MaxScoreTxt.text = score.ToString();

        var record = Singleton<GameRecordManager>.Instance.TopClassicGameRecord();

        // A best score of 0 hides the record block; only a positive score shows it.
        _Record.SetActive(score > 0);
    }

    private void CheckUnlockSkin()
    {
        // 新解锁皮肤弹窗
        var ballskinmgr = Singleton<BallSkinManager>.Instance;
        // Only a non-empty list starts the popup chain; a null list is skipped.
        if (ballskinmgr.NewUnlockedSkins != null && ballskinmgr.NewUnlockedSkins.Count > 0)
        {
            foreach (var item in ballskinmgr.NewUnlockedSkins)
            {
                skinDialogQueue.Enqueue(item);
            }
            // The null argument stands in for a notification to show the first popup; the ones
            // after it arrive through UNLOCK_NEXT.
            UnLockNext(null);
        }
    }

    private void OnEnable()
    {
        // Listens for LOGIN_COMPLETE while enabled so the versus lock state is reloaded; the
        // listener is removed in OnDisable to match.
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.LOGIN_COMPLETE, ReloadUnlockCondition);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.UNLOCK_NEXT, UnLockNext);
    }

    private void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.LOGIN_COMPLETE, ReloadUnlockCondition);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.UNLOCK_NEXT, UnLockNext);
    }

    /// <summary>
    /// Each call shows at most one popup, calling InitView on the dialog before Show receives the
    /// skin. Once the queue is empty, it clears the manager's new-skin list and drops the dialog
    /// reference.
    /// </summary>
    private void UnLockNext(Notification notific)
    {
        if (skinDialogQueue.Count > 0)
        {
            var item = skinDialogQueue.Dequeue();
            _UnlockDialog = WindowUtil.ShowPopUpWindow("SkinUnlockView");
            _UnlockDialogScript = _UnlockDialog.GetComponent<SkinUnlockView>();
            _UnlockDialogScript.InitView();
            _UnlockDialogScript.Show(item);
        }
        else
        {
            Singleton<BallSkinManager>.Instance.ClearNewUnlockedSkins();
            _UnlockDialog = null;
        }
    }

    private void ReloadUnlockCondition(Notification notific)
    {
        LoadUnlockState();
    }

    private void OnClickSkill(GameObject go)
    {
        WindowUtil.ShowNormalWindow("SkinView");
        _RedDot.SetActive(false);
    }

    private void OnClickPrize(GameObject go)
    {
        WindowUtil.ShowNormalWindow("PrizeView");
    }

    private void OnClickTap(GameObject go)
    {
        WindowUtil.CloseWindow(gameObject);
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
        BSKSceneManager.LoadMainScene();
    }

    /// <summary>
    /// Logs the first-mode-choice and first-choice-after-unlock events at most once each, clearing
    /// each flag after logging, then closes this window, sets the Classic pattern and loads the
    /// main scene.
    /// </summary>
    public void EnterClassicGame()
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

        WindowUtil.CloseWindow(gameObject);
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
        BSKSceneManager.LoadMainScene();
    }

    /// <summary>
    /// A null result, before LoadUnlockState has run, counts as unlocked and enters versus. A
    /// locked state whose condition lookup returns null makes the click do nothing.
    /// </summary>
    public void OnClickPvP(GameObject gameObject)
    {
        if(pvpUnlockResult != null && pvpUnlockResult.Unlocked == false)
        {
            UnlockCondition unlockCondition = UnlockUtils.PvPModeUnlockCondiction();
            if(unlockCondition != null)
            {
                // Each click starts its own coroutine. Overlapping runs each add and then remove
                // the same scale steps, so the text still ends at its starting scale.
                StartCoroutine(AlertLockMessage(PvPLockText, unlockCondition));
            }
        }else
        {
            EnterPvPGame();
        }
    }

    public void OnClickChallenge(GameObject gameObject)
    {
        EnterAdventureGame();
    }

    /// <summary>
    /// Same first-choice logging as classic entry but tagged "pvp"; the pattern is set before the
    /// loading popup opens and this window closes.
    /// </summary>
    private void EnterPvPGame()
    {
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

        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.PvP;
        WindowUtil.ShowPopUpWindow("PVPLoadingView");
        WindowUtil.CloseWindow(gameObject);
    }

    private void EnterChallengeGame()
    {
        WindowUtil.ShowPopUpWindow("ChallengeView");
    }

    private void EnterAdventureGame()
    {
        WindowUtil.ShowPopUpWindow("AdventureView");
    }

    /// <summary>
    /// Raises the label group to y 25 to make room for the lock text and icon. desc is a format
    /// string whose {0} takes the current progress: desc "Score {0}/500" with 120 shows "Score
    /// 120/500".
    /// </summary>
    private void LoadLockPvPBtn(UnlockCondition unlockCondition)
    {
        var pos = new Vector3(0.0f, 25.0f, 0.0f);
        PvPPosition.localPosition = pos;
        PvPBg.sprite = PvPLockBg;
        PvPLockText.gameObject.SetActive(true);
        PvPLockIcon.gameObject.SetActive(true);
        PvPLockText.text = string.Format(unlockCondition.desc, pvpUnlockResult.CurrentValue);
    }

    /// <summary>
    /// The unlocked layout lowers the group to y 6 and hides the lock text and icon.
    /// </summary>
    private void LoadUnLockPvpBtn()
    {
        var pos = new Vector3(0.0f, 6.0f, 0.0f);
        PvPPosition.localPosition = pos;
        PvPBg.sprite = PvPUnLockBg;
        PvPLockText.gameObject.SetActive(false);
        PvPLockIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// deltaScale is taken once from the first frame's time, so the grow and shrink steps match and
    /// the text returns to its start scale. With speed 1, totalFrame 20 and 1/60 s frames, it grows
    /// by about 0.33 before shrinking back.
    /// </summary>
    private IEnumerator AlertLockMessage(Text unlockText, UnlockCondition unlockCondition)
    {
        var deltaScale = speed * Time.deltaTime;

        unlockText.text = unlockCondition.toast;
        for (var i = 0; i < totalFrame; i++)
        {
            unlockText.gameObject.transform.localScale += new Vector3(deltaScale, deltaScale, 0.0f);
            yield return null;
        }

        for (var i = 0; i < totalFrame; i++)
        {
            unlockText.gameObject.transform.localScale -= new Vector3(deltaScale, deltaScale, 0.0f);
            yield return null;
        }

        // Keeps the toast on screen for a second after the pulse ends.
        yield return new WaitForSeconds(1.0f);

        // Overwrites the toast with the progress description again, using the stored pvpUnlockResult
        // value.
        PvPLockText.text = string.Format(unlockCondition.desc, pvpUnlockResult.CurrentValue);

    }

    private void InitView()
    {
        if (Singleton<CommonDataManager>.Instance.HasNewSkin)
        {
            _RedDot.SetActive(true);
        }
        else
        {
            _RedDot.SetActive(false);
        }

        // Binding here makes the challenge button open the adventure popup.
        BSKEventListener.Get(ChallengeBtn.gameObject).onClick = OnClickChallenge;
        LoadUnlockState();
    }

    private void LoadUnlockState()
    {
        // A null condition means versus has no requirement, so it is treated as unlocked.
        UnlockCondition unlockCondition = UnlockUtils.PvPModeUnlockCondiction();
        if (unlockCondition == null)
        {
            pvpUnlockResult = UnlockResult.unlock;
            LoadUnLockPvpBtn();
        }
        else
        {
            pvpUnlockResult = UnlockUtils.SatisfyCondition(unlockCondition);
            if (pvpUnlockResult.Unlocked)
            {
                LoadUnLockPvpBtn();
            }
            else
            {
                LoadLockPvPBtn(unlockCondition);
            }
        }
        
        // onClick is assigned, not added, so each reload replaces the earlier handler instead of
        // stacking another.
        BSKEventListener.Get(PvPBtn.gameObject).onClick = OnClickPvP;
    }
}
