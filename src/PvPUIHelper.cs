/*
 * Holds the on-screen parts of a versus match. The constructor looks up every named UI object in
 * the given dictionary, and the public methods drive the time slider, countdown text, scores,
 * combo label, unlock bar and background flashes. Each tween or sequence is built on first use,
 * set not to auto-kill and paused, then replayed with Restart on later calls. playerGoalSetting
 * and aiGoalSetting must be assigned after construction, before any score method runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using BSKData;

public class PvPUIHelper
{
    #region 常量
    /// <summary>
    /// 动画中球各种特效的变化时间
    /// </summary>
    private const float ANIM_FLASH_TIME = 1.6f;
    /// <summary>
    /// Matches the length of the unlock bar sequence: 0.5 s out, 0.5 s hold, 0.5 s back.
    /// </summary>
    private const float UNLOCK_ANIM_TIME = 1.5f;
    /// <summary>
    /// Format for the delta score popup, so a delta of 7 shows as + 7.
    /// </summary>
    private const string DELTA_SCORE_TXT = "+ {0}";

    #endregion

    GameObject _TimeSlider;

    /// <summary>
    /// The _ player goal setting.
    /// </summary>
    [HideInInspector]
    public GoalSetting playerGoalSetting;

    [HideInInspector]
    public GoalSetting aiGoalSetting;

    Dictionary<string, GameObject> allObjects = new Dictionary<string, GameObject>();

    private Image _StaticBackground;

    private GameObject _SelfScoreTxt;
    private Text _OpponentScoreTxt;
    private Text _DeltaTxt;
    private Text _SelfComboTxt;

    private Text _CountDownTxt;

    private GameObject TimeCountDown;


    /// <summary>
    /// Guards DOTimeSliderShake so the countdown text is recolored only once, until ScaleNormalEnd
    /// clears the flag.
    /// </summary>
    private bool isScale = false;

    private Image _ImgFill;
    private Sprite progressRed;
    private Sprite progressNormal;


    #region 解锁动画

    /// <summary>
    /// 解锁动画根节点
    /// </summary>
    private GameObject _UnlockRoot;

    /// <summary>
    /// 皮肤图片
    /// </summary>
    private Image _UnlockSkinImg;

    /// <summary>
    /// 解锁条背景图片
    /// </summary>
    private Image _UnlockBarBgImg;

    /// <summary>
    /// 解锁皮肤背景图片.
    /// </summary>
    private Image _UnlockSkinBgImg;

    /// <summary>
    /// 解锁皮肤成功的Sprite
    /// </summary>
    private Image _UnlockHook;

    /// <summary>
    /// 解锁文本
    /// </summary>
    private Text _UnlockText;

	private Image _AISkin;
	private Image _PlayerSkin;

    #endregion

    #region 辅助类
    DG.Tweening.Tweener normalcolorTween;

    DG.Tweening.Tweener specialcolorTween;

    DG.Tweening.Sequence scoreTweenSequence;

    DG.Tweening.Sequence unlockTweenSequence;

    #endregion

    /// <summary>
    /// Every lookup happens here, so a name missing from the dictionary throws KeyNotFoundException
    /// at construction.
    /// </summary>
    public PvPUIHelper(Dictionary<string, GameObject> allObjects)
    {
        this.allObjects = allObjects;
        InitView();
    }

    void InitView()
    {
        _StaticBackground = allObjects["StaticBg"].GetComponent<Image>();

        _SelfScoreTxt = allObjects["SelfScore"];
        _OpponentScoreTxt = allObjects["OpponentScore"].GetComponent<Text>();
        _DeltaTxt = allObjects["TextDeltaScore"].GetComponent<Text>();
        _SelfComboTxt = allObjects["SelfCombo"].GetComponent<Text>();

        _CountDownTxt = allObjects["TextTime"].GetComponent<Text>();

        TimeCountDown = allObjects["TimeCountDown"];

        _TimeSlider = allObjects["TimeSlider"];

        _ImgFill = allObjects["ImgFill"].GetComponent<Image>();

        _UnlockRoot = allObjects["UnlockBlock"];
        _UnlockSkinImg = allObjects["UnlockIcon"].GetComponent<Image>();
        _UnlockBarBgImg = allObjects["UnlockBg"].GetComponent<Image>();
        _UnlockSkinBgImg = allObjects["UnlockIconBg"].GetComponent<Image>();
        _UnlockHook = allObjects["UnlockHook"].GetComponent<Image>();
        _UnlockText = allObjects["UnlockDesc"].GetComponent<Text>();

		_AISkin = allObjects ["AISkin"].GetComponent<Image> ();
		_PlayerSkin = allObjects ["PlayerSkin"].GetComponent<Image> ();

		// Skin images are taken from the skin manager once, at construction.
		_AISkin.sprite = Singleton<BallSkinManager>.Instance.AIBallSkin;
		_PlayerSkin.sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;
    
    }

    public void ResetTime(float time)
    {
        // maxValue is set before value because the slider clamps value to its range; the other
        // order would cap value at the old maximum.
        _TimeSlider.GetComponent<Slider>().maxValue = time;
        _TimeSlider.GetComponent<Slider>().value = time;
    }

    public void ReduceTime(float reduceTime)
    {
        // The slider clamps to its minimum, so the value stops there instead of going below it.
        _TimeSlider.GetComponent<Slider>().value -= reduceTime;
    }

    public void SetImgFillToNormal()
    {
        // Each sprite loads on first use and is cached; overrideSprite leaves the image's own
        // sprite unchanged.
        if (progressNormal == null)
        {
            progressNormal = BSKUtil.ResourceUtils.GetSprite("ProgressBar_Top");
        }

        _ImgFill.overrideSprite = progressNormal;
    }

    public void SetImgFillToRed()
    {
        if (progressRed == null)
        {
            progressRed = BSKUtil.ResourceUtils.GetSprite("ProgressBar_Top_Red");
        }

        _ImgFill.overrideSprite = progressRed;
    }
    /// <summary>
    /// TimeSlider进行震动变红动画
    /// </summary>
    public void DOTimeSliderShake()
    {
        if (isScale == false)
        {
            TimeCountDown.GetComponent<Text>().color = new Color32(255, 98, 48, 255);
            isScale = true;
        }
    }
    void ScaleBiggerEnd()
    {
        _CountDownTxt.transform.DOScale(1f, 1).OnComplete(ScaleNormalEnd);
    }
    void ScaleNormalEnd()
    {
        isScale = false;
    }

    /// <summary>
    /// Shows minutes and seconds with two digits each, so 125 shows as 02:05.
    /// </summary>
    public void ShowTimeText(int timeInSecond)
    {
        _CountDownTxt.text = string.Format("{0:00}:{1:00}", timeInSecond / 60, timeInSecond % 60);   
    }

    public void ShowPluse()
    {
    }

    /// <summary>
    /// The unlock bar tween sequence.
    /// </summary>
    public void DOUnlockBarTransition(Sprite unlockSkinSprite)
    {
        if (unlockTweenSequence == null)
        {
            unlockTweenSequence = DOTween.Sequence();
            // The relative moves of +300 and -300 bring the root back to where it started.
            var downTween = _UnlockRoot.transform.DOLocalMoveX(300, 0.5f).SetEase(Ease.OutQuad).SetRelative();
            var upTween = _UnlockRoot.transform.DOLocalMoveX(-300, 0.5f).SetEase(Ease.InQuad).SetRelative();

            unlockTweenSequence.Append(downTween).AppendInterval(0.5f).Append(upTween).SetAutoKill(false).Pause();
        }

        this._UnlockSkinImg.sprite = unlockSkinSprite;
        // Restart replays the cached sequence from its beginning, even if an earlier run is still
        // playing.
        unlockTweenSequence.Restart();
    }

    /// <summary>
    /// 特殊效果背景变色效果.包括如下：
    /// <para>Bonus</para>
    /// <para>Ultimate</para>
    /// </summary>
    public void DOSpeacialBGColorTransition()
    {
        if (specialcolorTween == null)
        {
            specialcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            specialcolorTween.SetAutoKill(false);
            specialcolorTween.Pause();
        }
        // The background jumps to the particle manager's tone color, then the cached tween fades
        // it to the environment's normal color over ANIM_FLASH_TIME.
        _StaticBackground.color = Singleton<BallParticlenManager>.Instance.ToneColor;
        specialcolorTween.Restart();
    }

    /// <summary>
    /// 背景变成正常颜色.包括如下：
    /// <para>Blow</para>
    /// <para>Dual</para>
    ///<para>Normal</para>
    /// </summary>
    public void DONormalBGColorTransition()
    {
        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            normalcolorTween.SetAutoKill(false);
            normalcolorTween.Pause();
        }
        // White is set first, so the fade to the normal color starts from white.
        _StaticBackground.color = Color.white;
        normalcolorTween.Restart();
    }


    public void AddScore(int deltaScore)
    {
        var rect = _DeltaTxt.rectTransform;
        var vec = rect.position;
        var c = _DeltaTxt.color;
        _DeltaTxt.color = c;
        _DeltaTxt.text = string.Format(DELTA_SCORE_TXT, deltaScore);

        if (scoreTweenSequence == null)
        {
            // Built once: the text rises to local y 60 over 0.8 s, then fades to transparent over
            // 0.5 s, and OnDeltaTxtComplete resets it.
            scoreTweenSequence = DOTween.Sequence();
            var translate = _DeltaTxt.transform.DOLocalMoveY(60, 0.8f);
            var fade = _DeltaTxt.DOFade(0, 0.5f);

            scoreTweenSequence.Append(translate).Append(fade).SetAutoKill(false).Pause();
            scoreTweenSequence.OnComplete(OnDeltaTxtComplete);
        }

        _DeltaTxt.gameObject.SetActive(true);
        scoreTweenSequence.Restart();
    }
    void OnDeltaTxtComplete()
    {
        // Puts the popup back at (-5, 0), restores full opacity because a three-argument Color has
        // alpha 1, and hides it until the next AddScore.
        _DeltaTxt.transform.localPosition = new Vector3(-5, 0);
        var c = _DeltaTxt.GetComponent<Text>().color;
        _DeltaTxt.GetComponent<Text>().color = new Color(c.r, c.g, c.b);
        _DeltaTxt.gameObject.SetActive(false);
    }

    public void RefreshScore()
    {
        int singleShotScore = playerGoalSetting.SingleShotScore;

        _SelfComboTxt.text = "Combo  x" + playerGoalSetting.CleanCount;
        // The combo label is visible only while CleanCount is above zero.
        _SelfComboTxt.gameObject.SetActive(playerGoalSetting.CleanCount > 0);

        _SelfScoreTxt.GetComponent<Text>().text = playerGoalSetting.currentScore.ToString();
    }

    public void UpdateOpponentScore()
    {
        // Reads aiGoalSetting, so it must be assigned before this method is called.
        _OpponentScoreTxt.text = aiGoalSetting.currentScore.ToString();
    }

}
