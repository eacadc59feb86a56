/*
 * Drives one of four corner gift boxes through a state machine whose steps run when the
 * CurGiftGrabBoxState setter receives a new state. Wait hides the box 360 units right of its
 * corner, Enter slides and wobbles it in, Open squashes it and reveals the reward with an effect,
 * and Exit slides it left and hides it. Enter and Exit are staggered by box type, 0.2s per enum
 * step, so the four boxes move one after another. The owner follows progress through the
 * Befor/After actions. ItemInfo must be set before Start and before any state change, since nearly
 * every step reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Widget;
using DG.Tweening;
using UnityEngine;

public class GiftGrabBoxItem : MonoBehaviour
{
    /// <summary>
    /// Name-keyed map of child GameObjects, built once in Awake; every indexer lookup below throws
    /// KeyNotFoundException if the named child is absent.
    /// </summary>
    private Dictionary<string, GameObject> _allobjects;

    /// <summary>
    /// Local-space anchor of each corner; SwitchBoxPosition picks one by ItemInfo.BoxType.
    /// </summary>
    private  readonly Vector2 LTPosition = new Vector2(-83f, 81f);
    private  readonly Vector2 LBPosition = new Vector2(-83f, -73f);
    private  readonly Vector2 RBPosition = new Vector2(79f, -73f);
    private  readonly Vector2 RTPosition = new Vector2(79f, 81f);
    /// <summary>
    /// Off-screen offset: Wait places LT at -83+360=277, and Exit slides it to -83-360=-443.
    /// </summary>
    private  readonly float BoxMoveDistace = 360f;

    private UISprite CloseBg;
    private UISprite OpenBg;
    [HideInInspector] public UISprite RewardImg;
    private GameObject BoxRewardDetail;
    [HideInInspector] public UILabel RewardCount;

    /// <summary>
    /// AfterBoxOpen runs when the open effect ends, BeforBoxEnter after the stagger delay,
    /// AfterBoxEnter when the enter sequence completes, BeforBoxExit 0.65s into the exit sequence,
    /// and AfterBoxExit just before the box is hidden.
    /// </summary>
    public Action AfterBoxOpen;
    public Action AfterBoxExit;
    public Action<GiftGrabBoxType> BeforBoxExit;
    public Action AfterBoxEnter;
    public Action<GiftGrabBoxType> BeforBoxEnter;


    /// <summary>
    /// BoxEnter writes this field directly to Idle, so reaching Idle does not run RefreshBoxState.
    /// </summary>
    private GiftGrabBoxState curBoxState;

    public GiftGrabBoxItemInfo ItemInfo;

    public GiftGrabBoxState CurGiftGrabBoxState
    {
        get => curBoxState;
        set
        {
            // Assigning the current state again does nothing, so replaying a step needs a
            // different state assigned in between.
            if (curBoxState != value)
            {
                curBoxState = value;
                RefreshBoxState(curBoxState);
            }
        }
    }

    public class GiftGrabBoxItemInfo
    {
        public GiftGrabBoxType BoxType;
        public GiftGrabBoxColorStyle BoxStyle;
        /// <summary>
        /// Supplies hit, reward_type and reward, which decide the sound, effect, sprite and text
        /// shown on open.
        /// </summary>
        public GiftClient.GiftGrabSingleStageReward RewardInfo;
    }

    void Awake()
    {
        _allobjects = GameUIUtils.CollectAllGameObjects(gameObject);
        CloseBg = _allobjects["CloseBg"].GetComponent<UISprite>();
        OpenBg = _allobjects["OpenBg"].GetComponent<UISprite>();
        RewardImg = _allobjects["RewardImg"].GetComponent<UISprite>();
        RewardCount = _allobjects["RewardCount"].GetComponent<UILabel>();
        BoxRewardDetail = _allobjects["BoxRewardDetail"];
    }
    
    void Start()
    {
        // Update replaces this type-based name with the current state every frame.
        gameObject.name = "GiftGrabBoxItem_" + ItemInfo.BoxType;
        RefreshBoxColorStyle(ItemInfo.BoxStyle);
    }

    UnityEngine.Vector2 SwitchBoxPosition()
    {
        // LTPosition is also the fallback for any value outside the four cases.
        var boxposition = LTPosition;
        switch (ItemInfo.BoxType)
        {
            case GiftGrabBoxType.LT:
                boxposition = LTPosition;
                break;
            case GiftGrabBoxType.LB:
                boxposition = LBPosition;
                break;
            case GiftGrabBoxType.RB:
                boxposition = RBPosition;
                break;
            case GiftGrabBoxType.RT:
                boxposition = RTPosition;
                break;
        }
        return boxposition;
    }

    /// <summary>
    /// None and Wait reapply the colour sprites, and Idle changes nothing.
    /// </summary>
    void RefreshBoxState(GiftGrabBoxState state)
    {
        switch (state)
        {
            case GiftGrabBoxState.None:
                RefreshBoxColorStyle(ItemInfo.BoxStyle);
                break;
            case GiftGrabBoxState.Wait:
                RefreshBoxColorStyle(ItemInfo.BoxStyle);
                BoxWait();
                break;
            case GiftGrabBoxState.Enter:
                BoxEnter();
                break;
            case GiftGrabBoxState.Idle:
                break;
            case GiftGrabBoxState.Open:
                BoxOpen();
                break;
            case GiftGrabBoxState.Exit:
                BoxExit();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The integer values set the Enter and Exit delays: LT 0s, LB 0.2s, RT 0.4s, RB 0.6s.
    /// </summary>
    public enum GiftGrabBoxType
    {
        LT,
        LB,
        RT,
        RB,
    }

    public enum GiftGrabBoxColorStyle
    {
        Red,
        Yellow,
        Blue,
        Purple,
        Super,
    }

    public enum GiftGrabBoxState
    {
        None,
        Wait,
        Enter,
        Idle,
        Open,
        Exit,
    }

    void RefreshBoxColorStyle(GiftGrabBoxColorStyle style)
    {
        // Purple gives "box_purple" and "box_purple_open".
        CloseBg.spriteName = "box_" + style.ToString().ToLower();
        OpenBg.spriteName = "box_" + style.ToString().ToLower() + "_open";
    }

    void BoxWait()
    {
        // Resets position and rotation, then hides the box so BoxEnter can show it from this
        // off-screen spot.
        gameObject.transform.localPosition = SwitchBoxPosition() + new Vector2(BoxMoveDistace, 0);
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.SetActive(false);
    }

    private void BoxExit()
    {
        StartCoroutine(DelayAction(0.2f * (int)ItemInfo.BoxType, () =>
        {
            // The 0.56s move is shorter than the callback time of 0.65s, so BeforBoxExit fires
            // after the box has left, just before OnComplete.
            DOTween.Sequence()
                .Append(gameObject.transform
                    .DOLocalMoveX(SwitchBoxPosition().x - BoxMoveDistace, 0.56f).SetEase(Ease.InBack))
                .InsertCallback(0.65f, () =>
                {
                    if (BeforBoxExit != null) BeforBoxExit(ItemInfo.BoxType);
                })
                .OnComplete(() =>
                {
                    if(AfterBoxExit!=null) AfterBoxExit();
                    // Runs after AfterBoxExit, so that handler still sees the box active.
                    gameObject.SetActive(false);
                });
        }));
    }

    void BoxOpen()
    {
        // Only a hit Super box gets the 1.5s spin-and-shake phase before the squash.
        if (ItemInfo.BoxStyle == GiftGrabBoxColorStyle.Super && ItemInfo.RewardInfo.hit)
        {
            PlaySuperBeforeOpenAnim(() => { DoBoxOpenScale(); });
        }
        else
        {
            DoBoxOpenScale();
        }
    }

    void DoBoxOpenScale()
    {
        // 0.2s squash to 0.9 and back, then the reveal.
        DOTween.Sequence()
            .Append(gameObject.transform.DOScale(0.9f, 0.1f))
            .Append(gameObject.transform.DOScale(1f, 0.1f))
            .OnComplete(() =>
            {
                // Enum.Parse throws unless reward_type exactly matches a GiftGrabRewardType member
                // name.
                var rewardType = (GiftGrabRewardItem.GiftGrabRewardType) Enum.Parse(
                    typeof(GiftGrabRewardItem.GiftGrabRewardType), ItemInfo.RewardInfo.reward_type);
                PlayBoxOpenSound(rewardType);
                CloseBg.gameObject.SetActive(false);
                OpenBg.gameObject.SetActive(true);
                BoxRewardDetail.SetActive(true);
                RewardImg.gameObject.SetActive(true);
                // Zero-duration scale resets the reward image, undoing a previous pop animation.
                RewardImg.gameObject.transform.DOScale(1f, 0);
                // Built from the raw reward_type string, so each reward type needs a matching
                // "open_box_" sprite.
                RewardImg.spriteName = "open_box_" + ItemInfo.RewardInfo.reward_type;
                // Hidden first so a reused box does not keep the cross from an earlier cross result.
                _allobjects["CrossBG"].gameObject.SetActive(false);
                if (rewardType == GiftGrabRewardItem.GiftGrabRewardType.cross)
                {
                    _allobjects["CrossBG"].gameObject.SetActive(true);
                    // Places the cross background one depth below the reward image so it draws
                    // underneath.
                    _allobjects["CrossBG"].gameObject.GetComponent<UISprite>().depth = RewardImg.depth - 1;
                    RewardCount.gameObject.SetActive(false);
                }
                else
                {
                    RewardCount.gameObject.SetActive(true);
                    RewardCount.text = ItemInfo.RewardInfo.reward;
                }

                // Cross wins over hit. Cross and miss wait 1s and a hit waits 1.5s before
                // AfterBoxOpen.
                if (rewardType == GiftGrabRewardItem.GiftGrabRewardType.cross)
                {
                    PlayOpenGetCrossAnim(() => { BoxRealOpen(); });
                }
                else if (ItemInfo.RewardInfo.hit)
                {
                    // A Super box shows OpenClickSuperBoxEffect, and other boxes show
                    // OpenClickNormalBoxEffect.
                    if (ItemInfo.BoxStyle == GiftGrabBoxColorStyle.Super)
                    {
                        PlayOpenSuperBoxAnim(() => { BoxRealOpen(); });
                    }
                    else
                    {
                        PlayOpenNormalBoxAnim(() => { BoxRealOpen(); });
                    }

                    // Runs alongside the hit effect: 1.2, 0.8, 1.1, then 1 over 0.5s in total.
                    DOTween.Sequence()
                        .Append(_allobjects["RewardImg"].transform.DOScale(1.2f, 0.1f))
                        .Append(_allobjects["RewardImg"].transform.DOScale(0.8f, 0.2f))
                        .Append(_allobjects["RewardImg"].transform.DOScale(1.1f, 0.1f))
                        .Append(_allobjects["RewardImg"].transform.DOScale(1f, 0.1f));
                }
                else
                {
                    PlayOpenOtherBoxAnim(() => { BoxRealOpen(); });
                }
            });
    }

    /// <summary>
    /// Every open path ends here after its effect finishes.
    /// </summary>
    void BoxRealOpen()
    {
        if (AfterBoxOpen != null) AfterBoxOpen();
    }

    void BoxEnter()
    {
        // Restores the closed look and shows the box before the stagger delay, so it waits visibly
        // at its Wait position.
        CloseBg.gameObject.SetActive(true);
        OpenBg.gameObject.SetActive(false);
        BoxRewardDetail.SetActive(false);
        gameObject.SetActive(true);
        StartCoroutine(DelayAction(0.2f * (int)ItemInfo.BoxType, () =>
        {
            if (BeforBoxEnter != null) BeforBoxEnter(ItemInfo.BoxType);
            var enterSequence = DOTween.Sequence();
            // Overshoots 4 units left of the anchor in 0.32s, then settles in 0.1s; RT goes 439 to
            // 75 to 79.
            enterSequence
                .Append(gameObject.transform.DOLocalMoveX(SwitchBoxPosition().x - 4f, 0.32f)
                    .SetEase(Ease.OutQuart))
                .Append(gameObject.transform.DOLocalMoveX(SwitchBoxPosition().x, 0.1f)
                    .SetEase(Ease.OutQuart));
            // Each corner tilts instantly, then wobbles back to 0 on its own timing; the appended
            // zero-duration rotate resets CloseBg to zero rotation.
            switch (ItemInfo.BoxType)
            {
                case GiftGrabBoxType.LT:
                    enterSequence
                        .Insert(0,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 15f), 0))
                        .Insert(0.4f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.3f)
                                .SetEase(Ease.OutExpo))
                        .Append(CloseBg.transform.DORotate(Vector3.zero, 0f));
                    break;
                case GiftGrabBoxType.LB:
                    enterSequence
                        .Insert(0,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, -15f), 0))
                        .Insert(0.2f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.1f))
                        .Insert(0.3f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 15f), 0.1f))
                        .Insert(0.4f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.1f))
                        .Append(CloseBg.transform.DORotate(Vector3.zero, 0f));
                    break;
                case GiftGrabBoxType.RT:
                    enterSequence
                        .Insert(0,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 15f), 0))
                        .Insert(0.2f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, -15f), 0.2f))
                        .Insert(0.4f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.2f))
                        .Append(CloseBg.transform.DORotate(Vector3.zero, 0f));
                    break;
                case GiftGrabBoxType.RB:
                    enterSequence
                        .Insert(0,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, -15f), 0))
                        .Insert(0.25f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.1f))
                        .Insert(0.35f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 10f), 0.1f))
                        .Insert(0.45f,
                            gameObject.transform.DOLocalRotate(new Vector3(0, 0, 0f), 0.1f))
                        .Append(CloseBg.transform.DORotate(Vector3.zero, 0f));
                    break;
            }

            enterSequence.OnComplete(() =>
            {
                // Written to the field, not the property, so RefreshBoxState does not run again.
                curBoxState = GiftGrabBoxState.Idle;
                if (AfterBoxEnter != null) AfterBoxEnter();
            });
            enterSequence.Play();
        }));
    }


    void PlayBoxOpenSound(GiftGrabRewardItem.GiftGrabRewardType rewardType)
    {
        // A miss plays no sound, cross included.
        if (!ItemInfo.RewardInfo.hit) return;
        if (rewardType == GiftGrabRewardItem.GiftGrabRewardType.cross)
            UIFrameWork.AudioController.Instance.SoundPlay("gift_grab_open_cross_box");
        else if (ItemInfo.BoxStyle == GiftGrabBoxColorStyle.Super)
            UIFrameWork.AudioController.Instance.SoundPlay("gift_grab_open_superl_box");
        else
            UIFrameWork.AudioController.Instance.SoundPlay("gift_grab_open_normal_box");
    }

    /// <summary>
    /// Set only during PlaySuperBeforeOpenAnim; Update spins the effect while it is true.
    /// </summary>
    private bool IsPlayingBeforeOpenSuperBoxAnim = false;

    void Update()
    {
        name = "GiftGrabBoxItem_" + CurGiftGrabBoxState;
        if (IsPlayingBeforeOpenSuperBoxAnim)
        {
            // Orbits the effect around the box centre at 600 degrees per second.
            _allobjects["ClickSuperBoxEffect"].transform.RotateAround(transform.position, Vector3.forward,
                Time.deltaTime * 600);
        }
    }

    /// <summary>
    /// Runs as a coroutine on this MonoBehaviour, so deactivating the GameObject stops any pending
    /// callback.
    /// </summary>
    IEnumerator DelayAction(float delayTime, Action callback)
    {
        yield return new WaitForSeconds(delayTime);
        if (callback != null) callback();
    }

    void PlayOpenSuperBoxAnim(Action endAction)
    {
        // Hides the pre-open spin effect before the open effect.
        _allobjects["ClickSuperBoxEffect"].SetActive(false);
        PlayAnimWithEndAction(_allobjects["OpenClickSuperBoxEffect"], 1.5f, endAction);
    }

    void PlayOpenGetCrossAnim(Action endAction)
    {
        PlayAnimWithEndAction(_allobjects["OpenBoxGetXEffect"], 1f, endAction);
    }

    void PlayOpenNormalBoxAnim(Action endAction)
    {
        PlayAnimWithEndAction(_allobjects["OpenClickNormalBoxEffect"], 1.5f, endAction);
    }

    void PlayOpenOtherBoxAnim(Action endAction)
    {
        PlayAnimWithEndAction(_allobjects["OpenOtherBoxEffect"], 1f, endAction);
    }

    void PlaySuperBeforeOpenAnim(Action endAction)
    {
        // Shows the spin effect and enables ShakeAnim on CloseBg for 1.5s, then undoes both and
        // calls endAction.
        var beforeOpenSuperBoxEffect = _allobjects["ClickSuperBoxEffect"];
        beforeOpenSuperBoxEffect.SetActive(true);
        IsPlayingBeforeOpenSuperBoxAnim = true;
        CloseBg.GetComponent<ShakeAnim>().enabled = true;
        StartCoroutine(DelayAction(1.5f, () =>
        {
            IsPlayingBeforeOpenSuperBoxAnim = false;
            beforeOpenSuperBoxEffect.SetActive(false);
            CloseBg.GetComponent<ShakeAnim>().enabled = false;
            if (endAction != null) endAction();
        }));
    }

    /// <summary>
    /// Shows go for delaytime seconds (1s or 1.5s here), then hides it and calls endAction.
    /// </summary>
    void PlayAnimWithEndAction(GameObject go, float delaytime, Action endAction)
    {
        go.SetActive(true);
        StartCoroutine(DelayAction(delaytime, () =>
        {
            go.SetActive(false);
            if (endAction != null) endAction();
        }));
    }
}
