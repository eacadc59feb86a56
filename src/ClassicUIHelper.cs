/*
 * Drives the in-game display for classic play: a countdown fill bar and clock, a shaking time
 * slider, background color flashes, an unlock banner and a floating score delta. The constructor
 * resolves every widget by name from the supplied object map, so the map must hold all the listed
 * keys before construction. Each animation is built once on first use, kept with auto-kill off and
 * paused, then restarted on later calls, so repeated triggers replay one tween instead of stacking
 * new ones. RefreshScore reads playerGoalSetting, which the caller must assign first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using PRIROLIO.Scripts.BigInt;
using BSKUtil;
using PRIROLIOBoard;
using Module.User;
using UnityEngine.UI;
using PRIROLIOCore;
using NorsaRia.Scripts;
using PRIROLIOData;
using PRIROLIO.Scripts.UI;
using PRIROLIO.Scripts.Pool;
using BaseCore.Singleton;
using PRIROLIO.Scripts.Managers;
using Scripts.Managers;
using GiftCore.General;

public class ClassicUIHelper
{
    /// <summary>
    /// Seconds each background flash takes to fade back to the normal color.
    /// </summary>
    private const float ANIM_FLASH_TIME = 1.6f;
    private const float UNLOCK_ANIM_TIME = 1.5f;
    private const string DELTA_SCORE_TXT = "+ {0}";


    [HideInInspector]
    public GoalSetting playerGoalSetting;

    private Image _StaticBackground;
    private GameObject _SelfScoreTxt;
    private Text _DeltaTxt;
    private Text _SelfComboTxt;
    private Text _CountDownTxt;
    private GameObject _CountDown;
    private GameObject _TimeSlider;
    Dictionary<string, GameObject> allObjects;
    private Image _ImgFill;
    /// <summary>
    /// Full duration the fill bar stands for; it starts at 1 so ReduceTime never divides by zero
    /// before ResetTime runs.
    /// </summary>
    float maxtime = 1;
    /// <summary>
    /// True while the slider's grow-and-shrink pair runs, so DOTimeSliderShake ignores calls until
    /// ScaleNormalEnd clears it.
    /// </summary>
    private bool isScale;

    Sprite progressRed;
    Sprite progressNormal;
    private GameObject _UnlockRoot;
    private Image _UnlockSkinImg;
    private Image _UnlockBarBgImg;
    private Image _UnlockSkinBgImg;
    private Image _UnlockHook;
    private Text _UnlockText;


    Tweener normalcolorTween;
    Tweener specialcolorTween;
    Sequence scoreTweenSequence;
    Sequence unlockTweenSequence;

    public ClassicUIHelper(Dictionary<string, GameObject> allObjects)
    {
        this.allObjects = allObjects;
        InitView();
    }

    /// <summary>
    /// Each lookup indexes the dictionary directly, so a missing key throws KeyNotFoundException
    /// during construction.
    /// </summary>
    private void InitView()
    {
        _StaticBackground = allObjects["StaticBg"].GetComponent<Image>();
        _SelfScoreTxt = allObjects["SelfScore"];
        _DeltaTxt = allObjects["TextDeltaScore"].GetComponent<Text>();
        _SelfComboTxt = allObjects["SelfCombo"].GetComponent<Text>();
        _CountDownTxt = allObjects["TextTime"].GetComponent<Text>();
        _CountDown = allObjects["TimeCountDownBg"];
        _TimeSlider = allObjects["TimeSlider"];
        _ImgFill = allObjects["ImgFill"].GetComponent<Image>();
        _UnlockRoot = allObjects["UnlockBlock"];
        _UnlockSkinImg = allObjects["UnlockIcon"].GetComponent<Image>();
        _UnlockBarBgImg = allObjects["UnlockBg"].GetComponent<Image>();
        _UnlockSkinBgImg = allObjects["UnlockIconBg"].GetComponent<Image>();
        _UnlockHook = allObjects["UnlockHook"].GetComponent<Image>();
        _UnlockText = allObjects["UnlockDesc"].GetComponent<Text>();
    }

    public void ResetTime(float time)
    {
        maxtime = time;
        _ImgFill.fillAmount = 1f;
    }

    /// <summary>
    /// Turns elapsed seconds into a fraction of maxtime: with maxtime 60, reducing by 1.5 lowers
    /// fillAmount by 0.025. Unity clamps fillAmount to 0..1, so the bar stops at empty.
    /// </summary>
    public void ReduceTime(float reduceTime)
    {
        var change = reduceTime / maxtime;
        _ImgFill.fillAmount -= change;
    }

    public void SetImgFillToNormal()
    {
        // The sprite is loaded once and cached, and later calls only swap the override sprite.
        if (progressNormal == null)
            progressNormal = ResourceUtils.GetSprite("loading/ProgressBar_Top_yellow");
        _ImgFill.overrideSprite = progressNormal;
    }
    public void SetImgFillToRed()
    {
        if (progressRed == null)
            progressRed = ResourceUtils.GetSprite("loading/ProgressBar_Top_red");
        _ImgFill.overrideSprite = progressRed;
    }

    public void DOTimeSliderShake()
    {
        if (!isScale)
        {
            // Grows to 1.2 over 0.3 s, then ScaleBiggerEnd returns to 1 over another 0.3 s, so one
            // shake lasts 0.6 s.
            _TimeSlider.transform.DOScale(1.2f, 0.3f).OnComplete(ScaleBiggerEnd);
            isScale = true;
        }
    }

    private void ScaleBiggerEnd()
    {
        _TimeSlider.transform.DOScale(1f, 0.3f).OnComplete(ScaleNormalEnd);
    }

    private void ScaleNormalEnd()
    {
        isScale = false;
    }


    public void ShowTimeText(int timeInSecond)
    {
        if (!_CountDown.activeInHierarchy)
        {
            _CountDown.SetActive(true);
        }
        // Shows minutes and seconds padded to two digits each: 125 seconds gives 02:05.
        _CountDownTxt.text = string.Format("{0:00}:{1:00}", timeInSecond / 60, timeInSecond % 60);
    }

    public void ShowPluse()
    {
    }

    /// <summary>
    /// The sequence uses relative moves: out 300 units over 0.5 s, a 0.5 s hold, then back 300 over
    /// 0.5 s, 1.5 s in all. Each call swaps the icon and replays the same sequence.
    /// </summary>
    public void DOUnlockBarTransition(Sprite unlockSkinSprite)
    {
        if (unlockTweenSequence == null)
        {
            unlockTweenSequence = DOTween.Sequence();
            var slideOut = _UnlockRoot.transform.DOLocalMoveX(300f, 0.5f).SetEase(Ease.OutQuad).SetRelative();
            var slideBack = _UnlockRoot.transform.DOLocalMoveX(-300f, 0.5f).SetEase(Ease.InQuad).SetRelative();
            unlockTweenSequence.Append(slideOut)
               .AppendInterval(0.5f)
               .Append(slideBack)
               .SetAutoKill(false)
               .Pause();
        }

        _UnlockSkinImg.sprite = unlockSkinSprite;
        unlockTweenSequence.Restart();
    }

    /// <summary>
    /// Snaps the background to the particle tone color, then fades it to the normal color. DOColor
    /// fixes that target color when the tween is first built, so later config changes are not
    /// picked up.
    /// </summary>
    public void DOSpeacialBGColorTransition()
    {
        if (specialcolorTween == null)
        {
            specialcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            specialcolorTween.SetAutoKill(false);
            specialcolorTween.Pause();
        }

        _StaticBackground.color = Singleton<BallParticlenManager>.Instance.ToneColor;
        specialcolorTween.Restart();
    }

    /// <summary>
    /// Same fade but starting from white; it has its own tween, so each flash restarts
    /// independently of the other.
    /// </summary>
    public void DONormalBGColorTransition()
    {
        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            normalcolorTween.SetAutoKill(false);
            normalcolorTween.Pause();
        }

        _StaticBackground.color = Color.white;
        normalcolorTween.Restart();
    }

    /// <summary>
    /// Writes the delta as "+ N" (15 shows "+ 15"), then replays a 0.8 s move to local y 60
    /// followed by a 0.5 s fade to transparent.
    /// </summary>
    public void AddScore(int deltaScore)
    {
        var rectTransform = _DeltaTxt.rectTransform;
        var origin = rectTransform.position;
        var originColor = _DeltaTxt.color;
        _DeltaTxt.color = originColor;
        _DeltaTxt.text = string.Format(DELTA_SCORE_TXT, deltaScore);

        if (scoreTweenSequence == null)
        {
            scoreTweenSequence = DOTween.Sequence();
            var rise = _DeltaTxt.transform.DOLocalMoveY(60, 0.8f);

            var fadeOut = _DeltaTxt.DOFade(0.0f, 0.5f);

            scoreTweenSequence.Append(rise)
                  .Append(fadeOut)
                  .SetAutoKill(false)
                  .OnComplete(OnDeltaTxtComplete)
                  .Pause();
        }

        _DeltaTxt.gameObject.SetActive(true);
        scoreTweenSequence.Restart();
    }

    /// <summary>
    /// Puts the text back at (-5, 0, 0) and, because the three-argument Color has alpha 1, undoes
    /// the fade before hiding it until the next AddScore.
    /// </summary>
    private void OnDeltaTxtComplete()
    {
        _DeltaTxt.transform.localPosition = new Vector3(-5, 0, 0);
        var oriColor = _DeltaTxt.GetComponent<Text>().color;
        _DeltaTxt.GetComponent<Text>().color = new Color(oriColor.r, oriColor.g, oriColor.b);
        _DeltaTxt.gameObject.SetActive(false);
    }

    /// <summary>
    /// For CleanCount 3 the label reads "COMBO  x3"; a count of 0 or below hides it.
    /// </summary>
    public void RefreshScore()
    {
        _SelfComboTxt.text = "COMBO  x" + playerGoalSetting.CleanCount;
        _SelfComboTxt.gameObject.SetActive(playerGoalSetting.CleanCount > 0);
        _SelfScoreTxt.GetComponent<Text>().text = playerGoalSetting.currentScore.ToString();
    }
}
