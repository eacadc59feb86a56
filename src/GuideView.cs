/*
 * Drives the guide overlay. It opens the GuideShootView window, repeats a tap-hint animation every
 * two seconds while that view's CloseGuideAnimation flag is false, and fills one orange marker for
 * each NT_GAME_GOAL notification. Awake builds the name lookup that InitView needs to find the
 * markers and the hint parts, so it must run before them. The third goal stops the shoot view,
 * marks the guide as shown and loads the menu scene after a short exit animation. A
 * SHOW_GUIDE_HAND notification hides the hint at once, and the next hint cycle then starts after a
 * short pause.
 */
using BSKData;
using BSKEvents;
using BSKUtil;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideView : MonoBehaviour
{
    GameObject _GuideShootView;
    GuideShootView guideShootView;
    List<GameObject> _OrangePoints = new List<GameObject>();
    List<GameObject> _OrangeBGs = new List<GameObject>();
    private Dictionary<string, GameObject> allObjects;
    GameObject _TapCircle;
    GameObject _TapRound;
    GameObject _TapHand;
    GameObject _TapText;
    /// <summary>
    /// Set by CloseHand so that the next GuideAnimation run hides the hint and waits 0.2 s before
    /// tapping again.
    /// </summary>
    bool isTimeCloseHand;
    [SerializeField]
    Animator animator;
    bool IsShouldShowAnimation = true;
    /// <summary>
    /// Seconds between restarts of the hint coroutine, counted up in totalTime by Update.
    /// </summary>
    float AnimationTime = 2;
    /// <summary>
    /// Goals scored so far, also used as a 1-based index into the three marker lists.
    /// </summary>
    int goalNumber = 0;
    float totalTime;
    /// <summary>
    /// True until the first mouse click is logged; Update clears both this and the shared
    /// EveryFirstClick flag it starts from.
    /// </summary>
    bool enableLog;
    void Awake()
    {
        // The shoot window is opened and initialised here because Update reads its
        // CloseGuideAnimation flag on every frame.
        _GuideShootView = WindowUtil.ShowThreeDWindow("GuideShootView", -1);
        guideShootView = _GuideShootView.GetComponent<GuideShootView>();
        guideShootView.InitViews();
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
        enableLog = Singleton<CommonDataManager>.Instance.EveryFirstClick;
        InitView();
    }
    void InitView()
    {
        // List order matters: entry i belongs to goal i+1, which matches the goalNumber - 1 index
        // in OrangeAnimation. A missing child name throws from the dictionary indexer.
        _OrangePoints.Add(allObjects["OrangeOne"]);
        _OrangePoints.Add(allObjects["OrangeTwo"]);
        _OrangePoints.Add(allObjects["OrangeThree"]);

        _TapCircle = allObjects["TapCircle"];
        _TapRound = allObjects["TapRound"];
        _TapHand = allObjects["TapHand"];
        _TapText = allObjects["TapText"];
        _OrangeBGs.Add(allObjects["OrangePointOne"]);
        _OrangeBGs.Add(allObjects["OrangePointTwo"]);
        _OrangeBGs.Add(allObjects["OrangePointThree"]);
    }
    void OnEnable()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationType.NT_GAME_GOAL, OnGoal);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.SHOW_GUIDE_HAND, CloseHand);
    }

    void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationType.NT_GAME_GOAL, OnGoal);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.SHOW_GUIDE_HAND, CloseHand);
    }

    void OnDestroy()
    {
        StopCoroutine(GuideAnimation());
        StopCoroutine(OnLoadingRewardView());
        StopCoroutine(OrangeAnimation());
    }

    void Start()
    {
        StartCoroutine(GuideAnimation());
        // enter_game is logged only while EveryEnterStart is set, and clearing the flag stops
        // later entries from logging it again.
        if (Singleton<CommonDataManager>.Instance.EveryEnterStart)
        {
            Singleton<BSKEventLogger>.Instance.LogEvent("enter_game", "action", "guideview");
            Singleton<CommonDataManager>.Instance.EveryEnterStart = false;
        }
    }

    void OnGoal(Notification notific)
    {
        // The count goes up before the animation starts, so the first goal animates index 0. Goals
        // past the third have no marker to index.
        goalNumber++;
        StartCoroutine(OrangeAnimation());
        if (goalNumber == 3)
        {
            guideShootView.isPlaying = false;
            GuideComplete();
        }
        // Logged for every goal, for example score_2 on the second.
        Singleton<BSKEventLogger>.Instance.LogEvent("show_guide", "pass", "score_" + goalNumber);
    }
    void GuideComplete()
    {
        Singleton<BSKEventLogger>.Instance.LogEvent("show_guide", "pass", "cool");
        Singleton<NotificationController>.Instance.SendNotification(34u, new object[0]);
        Singleton<CommonDataManager>.Instance.HadShowGuide = true;
        animator.SetTrigger("over");
        // The menu scene loads 0.6 s after the over trigger fires.
        Invoke("Close", 0.6f);
    }
    void Close()
    {
        BSKSceneManager.LoadMenuScene();
    }
    IEnumerator OnLoadingRewardView()
    {
        yield return new WaitForSeconds(1f);
        WindowUtil.CloseWindow(gameObject);
        WindowUtil.CloseWindow(_GuideShootView);
        WindowUtil.ShowNormalWindow("RewardBallSkinView", -1);
        Singleton<CommonDataManager>.Instance.HadShowGuide = true;
    }

    IEnumerator OrangeAnimation()
    {
        // Pops the marker to full size in 0.1 s, then pulses its background to 1.7x and back,
        // about 0.35 s in all.
        _OrangePoints[goalNumber - 1].transform.DOScale(new Vector3(1, 1, 1), 0.1f);
        yield return new WaitForSeconds(0.1f);
        Singleton<SoundController>.Instance.PlayGuide();
        _OrangeBGs[goalNumber - 1].transform.DOScale(new Vector3(1.7f, 1.7f, 1.7f), 0.15f);
        yield return new WaitForSeconds(0.15f);
        _OrangeBGs[goalNumber - 1].transform.DOScale(new Vector3(1, 1, 1), 0.1f);
    }

    void CloseHand(Notification notific)
    {
        TapState();
        StopCoroutine(GuideAnimation());
        // The flag makes the next GuideAnimation run hide the hint again and pause before it taps.
        isTimeCloseHand = true;
    }
    void TapState()
    {
        _TapHand.SetActive(false);
        _TapText.SetActive(false);
        _TapRound.SetActive(false);
        _TapCircle.SetActive(false);
    }
    void Update()
    {
        if (!guideShootView.CloseGuideAnimation)
        {
            // With AnimationTime at 2, a new hint cycle starts about every 2 s, and resetting to 0
            // discards any overshoot.
            totalTime += Time.deltaTime;
            if (totalTime >= AnimationTime)
            {
                StartCoroutine(GuideAnimation());
                totalTime = 0;
            }
        }
        // Only the first left click while enableLog holds is logged.
        if (enableLog && Input.GetMouseButtonDown(0))
        {
            enableLog = false;
            Singleton<CommonDataManager>.Instance.EveryFirstClick = false;
            Singleton<BSKEventLogger>.Instance.LogEvent("first_click", "action", "guide");
        }
    }



    IEnumerator GuideAnimation()
    {
        // After CloseHand, the hint is hidden and held back 0.2 s before tapping resumes.
        if (isTimeCloseHand)
        {
            TapState();
            isTimeCloseHand = false;
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.05f);
        // Two taps 0.8 s apart, each about 0.5 s long (a 0.12 s press plus a 0.38 s ripple), so
        // both fit inside the 2 s cycle.
        ClickAnimationOne();
        yield return new WaitForSeconds(0.8f);
        ClickAnimationOne();
    }
    void ClickAnimationOne()
    {
        // Checked on every tap because the second tap runs 0.8 s after the first.
        if (!guideShootView.CloseGuideAnimation)
        {
            _TapRound.SetActive(true);
            _TapCircle.SetActive(false);
            _TapHand.SetActive(true);
            _TapText.SetActive(true);
            _TapHand.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.12f);
            _TapRound.GetComponent<Image>().CrossFadeAlpha(0.5f, 0.12f, false);
            // Press phase: the hand shrinks to 0.7 while the round fades to half alpha and grows
            // to full size, then ClickAnimationTwo runs.
            _TapRound.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f).OnComplete(ClickAnimationTwo);
        }
        else
        {
            TapState();
        }
    }
    void ClickAnimationTwo()
    {
        _TapCircle.SetActive(true);
        _TapRound.SetActive(false);
        _TapHand.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f);
        // Snaps the round back to 0.2 so that the next press grows it from small again.
        _TapRound.transform.DOScale(new Vector3(0.2f, 0.2f, 1f), 0);
        _TapCircle.GetComponent<Image>().CrossFadeAlpha(0, 0.38f, false);
        // Ripple phase: the circle grows to full size while it fades out over 0.38 s.
        _TapCircle.transform.DOScale(new Vector3(1f, 1f, 1f), 0.38f).OnComplete(ClickAnimationComplete);
    }
    void ClickAnimationComplete()
    {
        // Resets the circle to half scale before hiding it, so the next ripple starts from there.
        _TapCircle.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0f);
        _TapCircle.SetActive(false);
    }
}
