/*
 * Shows the rewards won in a gift-grab round one card at a time, then flies coin and heart icons
 * to their counters before closing itself and the gift-grab main window. Start reads the reward
 * map from GiftGrabOpenBoxManager and shows the first card. Each click on the Mask goes through
 * CloseWindow, which either moves to the next card through ZoomOutThisObj or, once curRewardIndex
 * reaches totalRewardIndex, runs showRewardCoins. The per-type flags make RewardsAnimation skip
 * types already shown, and curRewardObject with _giftGrabGetRewardItemObjects describe the card
 * currently on screen. Counter increments and closing are scheduled with DelayAction coroutines on
 * this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP.Extensions;
using DG.Tweening;
using GiftClient;
using UnityEngine;

public class UIGiftGrabYouWonWindow : UIFrameWork.UIWindowBase
{
    /// <summary>
    /// Template cloned under content for each shown reward; the code expects UISprite, TweenScale
    /// and ShowRewardText on it and children named GetRewardEffect, light and light2.
    /// </summary>
    public GameObject giftGrabGetRewardItem;
    public Transform content;

    /// <summary>
    /// Name-to-object map of this window's hierarchy, filled in InitWindowOnAwake and used to find
    /// Mask, YouWonUI and RewardContainer.
    /// </summary>
    private Dictionary<string, GameObject> _allobjects;
    /// <summary>
    /// Child map of the card most recently created; RewardsAnimation replaces it for each new card,
    /// so EffectAnimation and ZoomOutThisObj act on that card.
    /// </summary>
    private Dictionary<string, GameObject> _giftGrabGetRewardItemObjects;

    /// <summary>
    /// Keyed by reward type, so it holds at most one coin, one card and one heart entry.
    /// </summary>
    public Dictionary<GiftGrabRewardItem.GiftGrabRewardType, GiftGrabSingleStageReward> rewardList;

    /// <summary>
    /// Local end points inside RewardContainer for the flying icons, with coins on the left
    /// (negative x) and hearts on the right.
    /// </summary>
    Vector3 coinAnimPos = new Vector3(-531f, 844, 0f);
    Vector3 heartAnimPos = new Vector3(552f, 845, 0f);

    /// <summary>
    /// Cards shown so far; Start makes it 1 after the first card and each advancing click adds one,
    /// and the click that finds it equal to totalRewardIndex pays out.
    /// </summary>
    private int curRewardIndex;
    private int totalRewardIndex;
    private GameObject curRewardObject;

    /// <summary>
    /// Set once a card of that type has been shown; RewardsAnimation takes the first entry whose
    /// flag is still false, so each call moves on by one type.
    /// </summary>
    private bool coinAnim, cardAnim, heartAnim;

    protected override void SetWindowId()
    {
        this.ID = UIFrameWork.WindowID.WindowID_GiftGrabYouWon;
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        this.InitWindowCoreData();
        _allobjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
    }

    protected override void InitWindowCoreData()
    {
        base.InitWindowCoreData();
        this.windowData.windowType = UIFrameWork.UIWindowType.PopUp;
        this.windowData.showMode = UIFrameWork.UIWindowShowMode.DoNothing;
        this.windowData.navigationMode = UIFrameWork.UIWindowNavigationMode.NormalNavigation;
    }

    public override void ShowWindow(UIFrameWork.Model.BaseWindowContextData contextData = null)
    {
        base.ShowWindow(contextData);
    }
    // Use this for initialization
    void Start()
    {
        rewardList = MonoSingleton<GiftGrabOpenBoxManager>.Instance.TotlalUserReward;
        UIEventListener.Get(_allobjects["Mask"]).onClick = (go) =>
        {
            CloseWindow();
        };
        // A null map counts as zero rewards.
        totalRewardIndex = rewardList == null ? 0 : rewardList.Count;
        // The first card is shown before it is counted, so curRewardIndex is 1 while it is on
        // screen. Example: with coin and heart won, totalRewardIndex is 2; the first click shows
        // the second card and sets the index to 2, and the second click pays out.
        RewardsAnimation(rewardList);
        curRewardIndex++;
    }

    private void RewardsAnimation(Dictionary<GiftGrabRewardItem.GiftGrabRewardType, GiftGrabSingleStageReward> rewardList)
    {

        UIFrameWork.AudioController.Instance.SoundPlay("gift_grab_collect_reward");
        // Entries are walked in dictionary order and the loop stops at the first unshown type;
        // types other than coin, card and heart are never shown, and if all are shown nothing is
        // created and curRewardObject keeps the old card.
        foreach (var item in rewardList)
        {
            GiftGrabSingleStageReward reward = item.Value;

            if (reward.reward_type == "coin" && !coinAnim)
            {
                Debug.Log("1");
                GameObject rewardObj = Instantiate(giftGrabGetRewardItem, content);
                rewardObj.GetComponent<UISprite>().spriteName = "open_box_coin";
                // EffectAnimation runs when this card's scale-in tween finishes.
                rewardObj.GetComponent<TweenScale>().AddOnFinished(EffectAnimation);
                curRewardObject = rewardObj;
                _giftGrabGetRewardItemObjects = GameUIUtils.CollectAllGameObjects(rewardObj);
                // With a reward of "500" the text reads "x 500 coins"; card rewards read "$ 500"
                // and heart rewards show the raw string.
                rewardObj.GetComponent<ShowRewardText>().reward = "x " + reward.reward + " coins";
                rewardObj.GetComponent<ShowRewardText>().reward_type = reward.reward_type;
                coinAnim = true;

                break;
            }
            else if (reward.reward_type == "card" && !cardAnim)
            {
                GameObject rewardObj = Instantiate(giftGrabGetRewardItem, content);
                rewardObj.GetComponent<UISprite>().spriteName = "open_box_card";
                rewardObj.GetComponent<TweenScale>().AddOnFinished(EffectAnimation);
                curRewardObject = rewardObj;
                _giftGrabGetRewardItemObjects = GameUIUtils.CollectAllGameObjects(rewardObj);
                rewardObj.GetComponent<ShowRewardText>().reward = "$ " + reward.reward;
                rewardObj.GetComponent<ShowRewardText>().reward_type = reward.reward_type;
                cardAnim = true;

                break;
            }
            else if (reward.reward_type == "heart" && !heartAnim)
            {
                GameObject rewardObj = Instantiate(giftGrabGetRewardItem, content);
                rewardObj.GetComponent<UISprite>().spriteName = "open_box_heart";
                rewardObj.GetComponent<TweenScale>().AddOnFinished(EffectAnimation);
                curRewardObject = rewardObj;
                _giftGrabGetRewardItemObjects = GameUIUtils.CollectAllGameObjects(rewardObj);
                rewardObj.GetComponent<ShowRewardText>().reward = reward.reward;
                rewardObj.GetComponent<ShowRewardText>().reward_type = reward.reward_type;
                heartAnim = true;

                break;
            }
        }
    }

    /// <summary>
    /// //独特的特效
    /// </summary>
    public void EffectAnimation()
    {
        // Turns on the effect child of the card most recently created.
        _giftGrabGetRewardItemObjects["GetRewardEffect"].SetActive(true);
    }

    /// <summary>
    /// //点击position按钮
    /// </summary>
    public void ZoomOutThisObj()
    {
        // The index check runs before CloseWindow increments curRewardIndex, so it compares
        // against the card count as it stands before this click.
        if (curRewardIndex != totalRewardIndex && curRewardObject != null)
        {
            curRewardObject.transform.DOScale(Vector3.zero, 0.2f);
            _giftGrabGetRewardItemObjects["light"].transform.DOScale(Vector3.zero, 0.2f);
            _giftGrabGetRewardItemObjects["light2"].transform.DOScale(Vector3.zero, 0.2f);
            // After the 0.2 s shrink the old card is hidden and RewardsAnimation creates the next
            // one, which replaces the child map used by the light tweens above.
            DOTween.Sequence()
            .Append(curRewardObject.transform.DOScale(Vector3.zero, 0.2f))
            .AppendCallback
            (
                () =>
                {
                    curRewardObject.SetActive(false);
                    RewardsAnimation(rewardList);
                }
            );
        }
        else if (curRewardObject == null)
        {
            // With no card on screen yet, a card is shown at once.
            RewardsAnimation(rewardList);
        }
    }

    /// <summary>
    /// 点击牛的时候 关闭提示领取奖励页面 逐个领取奖励
    /// </summary>
    public void CloseWindow()
    {
        // All cards are shown: the card layer is hidden and icons fly. Hearts go first and, if
        // coins were also won, coins follow 2.2 s later with isEnd set, so that second call closes
        // the window; with only one of the two, that single call closes it.
        if(curRewardIndex == totalRewardIndex)
        {
            _allobjects["YouWonUI"].gameObject.SetActive(false);
            if (rewardList.ContainsKey(GiftGrabRewardItem.GiftGrabRewardType.heart))
            {
                if (rewardList.ContainsKey(GiftGrabRewardItem.GiftGrabRewardType.coin))
                {
                    // The heart icon count is the heart reward value, for example "3" gives three
                    // icons; the counter is raised in the callback 2 s later.
                    showRewardCoins(rewardList[GiftGrabRewardItem.GiftGrabRewardType.heart].reward_type, rewardList[GiftGrabRewardItem.GiftGrabRewardType.heart].reward.ToInt32(), false, () =>
                    {
                        MonoSingleton<GiftGrabOpenBoxManager>.Instance.CurHeartCount += int.Parse(rewardList[GiftGrabRewardItem.GiftGrabRewardType.heart].reward);
                    });
                    StartCoroutine(DelayAction(2.2f, () =>
                    {
                        // The coin counter rises by the full coin reward, not by the number of
                        // icons.
                        showRewardCoins(rewardList[GiftGrabRewardItem.GiftGrabRewardType.coin].reward_type, 7, true, () => {
                            MonoSingleton<GiftGrabOpenBoxManager>.Instance.CurCoinCount += int.Parse(rewardList[GiftGrabRewardItem.GiftGrabRewardType.coin].reward);
                        });
                    }));
                }
                else
                {
                    showRewardCoins(rewardList[GiftGrabRewardItem.GiftGrabRewardType.heart].reward_type, rewardList[GiftGrabRewardItem.GiftGrabRewardType.heart].reward.ToInt32(), true, () =>
                    {
                        MonoSingleton<GiftGrabOpenBoxManager>.Instance.CurHeartCount += int.Parse(rewardList[GiftGrabRewardItem.GiftGrabRewardType.heart].reward);
                    });
                }
            }
            else if (rewardList.ContainsKey(GiftGrabRewardItem.GiftGrabRewardType.coin))
            {
                showRewardCoins(rewardList[GiftGrabRewardItem.GiftGrabRewardType.coin].reward_type, 7, true, ()=>
                {
                    MonoSingleton<GiftGrabOpenBoxManager>.Instance.CurCoinCount += int.Parse(rewardList[GiftGrabRewardItem.GiftGrabRewardType.coin].reward);
                });
            }
            else
            {
                // Neither hearts nor coins were won, for example a single card reward (total 1,
                // index 1), so the window closes at once without icons.
                UIFrameWork.UICenterMasterManager.Instance.PopNavigationWindow();
                NGUITools.DestroyImmediate(gameObject);
                MonoSingleton<GiftGrabOpenBoxManager>.Instance.CloseGiftGrabMainWindow();
            }
        }
        else
        {
            // ZoomOutThisObj runs before the increment, so its check sees the index from before
            // this click.
            ZoomOutThisObj();
            curRewardIndex++;
        }
    }

    /// <summary>
    /// Any rewardType other than "coin" uses the heart prefab, the heart target and rewardCounts
    /// icons, while coins always spawn 7 icons whatever rewardCounts is.
    /// </summary>
    private void showRewardCoins(string rewardType,int rewardCounts, bool isEnd = false, System.Action doWhenFinish = null)
    {
        Vector3 rewardPos;
        string prefabPath;
        int counts;
        if (rewardType == "coin") {
            prefabPath = "Prefabs/RewardCoins";
            rewardPos = coinAnimPos;
            counts = 7;
        }
        else
        {
            prefabPath = "Prefabs/RewardHeart";
            rewardPos = heartAnimPos;
            counts = rewardCounts;
        }

        // Each icon waits a random 0.1 to 0.6 s, moves to its scatter point in 0.8 s, pauses 0.2 s
        // and flies to the target in 1 s, so it lands 2.0 to 2.6 s after the call and is then
        // destroyed.
        for (int i = 0; i < counts; i++)
        {
            GameObject rewardIcon = Instantiate(Resources.Load<GameObject>(prefabPath), _allobjects["RewardContainer"].transform);
            rewardIcon.GetComponent<UISprite>().depth = 100;

            // The scatter point lies in a 300 by 300 square around the container's local origin.
            Vector3 burstPos = new Vector3(UnityEngine.Random.Range(-150f, 150f), UnityEngine.Random.Range(-150f, 150f), 0f);

            StartCoroutine(DelayAction(UnityEngine.Random.Range(0.1f, 0.6f), () =>
            {
                DOTween.Sequence()
                        .Append(rewardIcon.transform.DOLocalMove(burstPos, 0.8f))
                        .AppendInterval(0.2f)
                        .Append(rewardIcon.transform.DOLocalMove(rewardPos, 1f))
                        .AppendCallback(() =>
                        {
                            NGUITools.DestroyImmediate(rewardIcon);
                        });
            }));
        }

        // doWhenFinish runs at 2 s, while some icons may still be in flight (up to 2.6 s).
        StartCoroutine(DelayAction(2f, () => {
            if(doWhenFinish != null)
            {
                doWhenFinish();
            }
        }));

        if (isEnd)
        {
            // Closing at 3 s comes after the last icon lands at 2.6 s; in the heart-then-coin case
            // that is 5.2 s after the click.
            StartCoroutine(DelayAction(3f, () => {
                UIFrameWork.UICenterMasterManager.Instance.PopNavigationWindow();
                NGUITools.DestroyImmediate(this.gameObject);
                MonoSingleton<GiftGrabOpenBoxManager>.Instance.CloseGiftGrabMainWindow();
            }));
        }
    }

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, and the coroutine stops if this component is
    /// destroyed before the delay ends.
    /// </summary>
    IEnumerator DelayAction(float delayTime,Action action)
    {
        yield return new WaitForSeconds(delayTime);
        action();
    }
}
