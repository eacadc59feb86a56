/*
 * Drives the in-game HUD for adventure levels: countdown text and fill bar, score, combo, guide,
 * target, background colour flashes and the skin-unlock bar. Callers must call ResetTime with the
 * level's total time before ReduceTime, because each reduction is taken as a fraction of that
 * total. Each tween and sequence is built on first use, kept alive with auto-kill off, and
 * restarted on later calls, so repeated triggers reuse one object. DOTimeSliderShake uses the
 * isScale flag so that only one grow-and-shrink cycle runs at a time.
 */
using PRIROLIO.Scripts;
using BSKData;
using BSKUtil;
using DG.Tweening;
using System.Security.Principal;
using BSK.Common;
using PRIROLIO.Scripts.Ad;
using Controller;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// 冒险界面UI容器
/// </summary>
public class AdventureUIHelper : MonoBehaviour
{

    private const float ANIM_FLASH_TIME = 1.6f;
    private const float UNLOCK_ANIM_TIME = 1.5f;
    /// <summary>
    /// True while the countdown block's grow-and-shrink cycle is running; it blocks new shakes
    /// until ScaleNormalEnd clears it.
    /// </summary>
    private bool isScale = false;

    #region 界面元素绑定

    [SerializeField]
    private Image _StaticBackground;
    [SerializeField]
    private Text _SelfScoreTxt;
    [SerializeField]
    private Text _ComboTxt;
    [SerializeField]
    private Text _CountDownTxt;
    [SerializeField]
    private GameObject _CountDownBlock;
    /// <summary>
    /// 倒计时进度条
    /// </summary>
    [SerializeField]
    private Image _ImgFill;
    /// <summary>
    /// 关卡描述
    /// </summary>
    [SerializeField]
    private Text _Description;

    /// <summary>
    /// 关卡目标值
    /// </summary>
    [SerializeField]
    private Text _TargetValue;

    [SerializeField]
    private Image _Star;

    [SerializeField]
    private GameObject _Score;

    [SerializeField]
    private Button _PauseBtn;
    [SerializeField]
    private Text _Guide;
    [SerializeField]
    private GameObject _PlayerScoreBlock;
    [SerializeField]
    private GameObject _TimeBlock;

    [Header("解锁篮球皮肤")]
    [SerializeField]
    private GameObject _UnlockRoot;
    [SerializeField]
    private Image _UnlockSkinImg;
    [SerializeField]
    private Image _UnlockBarBgImg;
    [SerializeField]
    private Image _UnlockSkinBgImg;
    [SerializeField]
    private Image _UnlockHook;
    [SerializeField]
    private Text _UnlockText;

    [SerializeField]
    private DOTweenAnimation ScoreRefreshAnimation;
    [SerializeField]
    private Sprite progressRed;
    [SerializeField]
    private Sprite progressNormal;

    /// <summary>
    /// Total level time, used as the divisor in ReduceTime. The default of 1 makes reductions
    /// behave as plain fractions until ResetTime is called.
    /// </summary>
    private float maxtime = 1f;

    /// <summary>
    /// Built lazily and reused, one per background transition.
    /// </summary>
    private Tweener normalcolorTween;
    private Tweener specialcolorTween;

    /// <summary>
    /// The unlock sequence is built once and replayed from its start on every unlock.
    /// </summary>
    private Sequence scoreTweenSequence;
    private Sequence unlockTweenSequence;
    #endregion

    #region Unity生命周期

    void Start()
    {
        // The pause button's click is routed through BSKEventListener rather than the Button's own
        // onClick.
        BSKCore.BSKEventListener.Get(_PauseBtn.gameObject).onClick = OnClickPause;
    }

    #endregion


    #region Refresh View
    public void ShowDescription(string description)
    {
        _Description.text = description;
    }

    /// <summary>
    /// 显示倒计时
    /// </summary>
    /// <param name="timeInSecond">剩余时间（秒）</param>
    public void ShowTimeText(float timeInSecond)
    {

        // The countdown's container is switched on the first time a time is shown.
        if (!_CountDownTxt.transform.parent.gameObject.activeInHierarchy)
        {
            _CountDownTxt.transform.parent.gameObject.SetActive(true);
        }
        // Values at or below 0.01 show "0s"; other values use two decimals, so 7.5 becomes
        // "7.50s".
        if (timeInSecond <= 0.01)
        {
            _CountDownTxt.text = "0s";
        }
        else
        {
            _CountDownTxt.text = string.Format("{0:F2}s", timeInSecond);
        }
    }

    /// <summary>
    /// Shows an empty countdown text and hides the countdown block.
    /// </summary>
    public void ActiveTimeText()
    {
        _CountDownTxt.transform.parent.gameObject.SetActive(true);
        _CountDownTxt.text = string.Empty;
        _CountDownBlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same formatting as ShowTimeText, but for a double, and it does not switch the container on.
    /// </summary>
    public void ShowLongTimeText(double timeInSecond)
    {
        if (timeInSecond <= 0.01)
        {
            _CountDownTxt.text = "0s";
        }
        else
        {
            _CountDownTxt.text = string.Format("{0:F2}s", timeInSecond);
        }
    }

    /// <summary>
    /// 时间刷新
    /// </summary>
    /// <param name="time">关卡总时间</param>
    public void ResetTime(float time)
    {
        maxtime = time;
        _ImgFill.fillAmount = 1;
    }

    /// <summary>
    /// 时间减少
    /// </summary>
    public void ReduceTime(float reduceTime)
    {
        // Converts the seconds spent into a share of the bar. With maxtime 30 and reduceTime 1.5,
        // change is 0.05 and a full bar drops to 0.95.
        float change = reduceTime / maxtime;
        _ImgFill.fillAmount -= change;
    }

    public void SetImgFillToNormal()
    {
        // Swaps overrideSprite, so the Image's own sprite stays unchanged and both methods can
        // switch back and forth.
        _ImgFill.overrideSprite = progressNormal;
    }

    public void SetImgFillToRed()
    {
        _ImgFill.overrideSprite = progressRed;
    }

    public void DOTimeSliderShake()
    {
        if (!isScale)
        {
            // Grows the block to 1.2 over 0.3s, then ScaleBiggerEnd shrinks it back to 1 over
            // 0.3s. Shakes requested during that 0.6s are ignored.
            _CountDownBlock.transform.DOScale(1.2f, 0.3f).OnComplete(ScaleBiggerEnd);
            _CountDownTxt.color = new Color32(0xFF, 0x62, 0x30, 0xFF);
            isScale = true;
        }
    }

    public void ScaleNormalEnd()
    {
        _CountDownTxt.color = Color.white;
        _CountDownTxt.transform.localScale = Vector3.one;
        isScale = false;
    }

    private void ScaleBiggerEnd()
    {
        // Resets the text's own scale and colour; only the block is tweened back to its normal
        // size.
        _CountDownTxt.color = Color.white;
        _CountDownTxt.transform.localScale = Vector3.one;
        _CountDownBlock.transform.DOScale(1, 0.3f).OnComplete(ScaleNormalEnd);
    }
    public void RefreshScore(string score)
    {
        // Assigns the text only when it differs, which avoids rebuilding the text every frame.
        if (_SelfScoreTxt.text != score)
        {
            _SelfScoreTxt.text = score;
        }
    }

    public void Tap2Start()
    {
        // CurrentLevel must be set here, because its setting is read without a null check.
        var level = Singleton<AdventureManager>.Instance.CurrentLevel;
        Time.timeScale = 1;
        _Guide.GetComponentInParent<Animator>().SetTrigger("Disappear");
        _PlayerScoreBlock.SetActive(true);
        // The time block appears for every level type except LongPass, StarChallenge and
        // TripleTreat.
        if (level.AdventureSetting.Type != (int)AdventureType.LongPass &&
            level.AdventureSetting.Type != (int)AdventureType.StarChallenge
            && level.AdventureSetting.Type != (int)AdventureType.TripleTreat)
        {
            _TimeBlock.SetActive(true);
        }

    }

    public void SetGuideText(string guide)
    {
        _Guide.text = guide;
    }

    /// <summary>
    /// 刷新连击数
    /// </summary>
    public void RefreshCombo(int combo)
    {
        _ComboTxt.text = "COMBO  x" + combo;
        // The combo text is hidden when combo is zero or negative.
        _ComboTxt.gameObject.SetActive(combo > 0);
    }
    public void InitTargetValue(string targetValue)
    {
        // Wrapped in a rich-text colour tag, so _TargetValue needs rich text enabled.
        _TargetValue.text = "<color=#FFFFFFFF>" + targetValue + "</color>";
    }

    public void OnResultShow()
    {
        int count = gameObject.transform.GetChildCount();
        // Starts at 1, so the first child stays visible and every later child is hidden.
        for (int i = 1; i < count; i++)
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 获得解锁篮球皮肤
    /// </summary>
    /// <param name="unlockSkinSprite">解锁篮球皮肤</param>
    public void DOUnlockBarTransition(Sprite unlockSkinSprite)
    {
        if (unlockTweenSequence == null)
        {
            unlockTweenSequence = DOTween.Sequence();
            // Both moves are relative: the bar moves right by 300, holds for 0.5s and moves back
            // by 300, ending where it began after 1.5s.
            Tween slideOut = _UnlockRoot.transform.DOLocalMoveX(300, 0.5f).SetEase(Ease.OutQuad).SetRelative();
            Tween slideBack = _UnlockRoot.transform.DOLocalMoveX(-300, 0.5f).SetEase(Ease.InQuad).SetRelative();
            unlockTweenSequence.Append(slideOut).AppendInterval(0.5f).Append(slideBack).SetAutoKill(false).Pause();
        }
        _UnlockSkinImg.sprite = unlockSkinSprite;
        // The sprite is set before the restart, so the bar already shows the new skin as it slides
        // in.
        unlockTweenSequence.Restart(true);
    }

    public void DOSpeacialBGColorTransition()
    {
        if (specialcolorTween == null)
        {
            // Fades from whatever colour the background has when the tween plays toward
            // BgNormalColor over ANIM_FLASH_TIME. The end colour is read once, when the tween is
            // created.
            specialcolorTween = _StaticBackground.DOColor(GameController.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            specialcolorTween.SetAutoKill(false);
            specialcolorTween.Pause();
        }

        // Jumps to the particle manager's tone colour first, so the restarted tween fades from it.
        _StaticBackground.color = Singleton<BallParticlenManager>.Instance.ToneColor;
        specialcolorTween.Restart(true);
    }

    public void DONormalBGColorTransition()
    {
        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(GameController.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            normalcolorTween.SetAutoKill(false);
            normalcolorTween.Pause();
        }

        // The normal transition starts from white instead of the tone colour.
        _StaticBackground.color = Color.white;
        normalcolorTween.Restart(true);
    }
    #endregion

    #region 界面按钮点击处理

    private void OnClickPause(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // The pause popup is opened before the game state changes.
        WindowUtil.ShowPopUpWindow("PauseView");
        TogglePause();
    }

    public void TogglePause()
    {
        // Only a running game is paused, so calls made while already paused do nothing.
        if (GameController.Instance.IsPlaying)
        {
            GameController.Instance.ChangeStateToPause();
        }
    }
    #endregion



    public void StarChallengeChangePos()
    {
        _Star.gameObject.SetActive(true);
        // Moves the score's left edge to -40 and keeps its bottom offset, making room for the star
        // icon.
        _Score.GetComponent<RectTransform>().offsetMin = new Vector2(-40, _Score.GetComponent<RectTransform>().offsetMin.y);
    }
}
