/*
 * Runs the box-picking game on the gift grab screen. After the server sends stage data, the player
 * goes through the stages one by one, and each stage shows four boxes of which the player picks
 * one. Control passes through callbacks: FetchRemotDataAndRefreshUI starts BeginNextOpenBox. A box
 * click deals out the stage's rewards across the four boxes. DisPlayAdAfterOpenBox and GetReward
 * choose the ad handling and fly the win into the reward strip. OpenOtherBox and
 * RewardAnimFinished then reveal the other boxes and either start the next stage or, on a super
 * jackpot stage, claim everything from the server. Two sets of four boxes are reused and swapped
 * each stage, and all methods share CurOpenStage (1-based, 0 before the first stage), GiftGrabData
 * and TotlalUserReward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BaseCore.Singleton;
using DG.Tweening;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Module.Analysis;
using GiftClient;
using GiftCore.General;
using UnityEngine;
using View.Data;
using View.Window;
using UIFrameWork;
using UIFrameWork.Model;

/// <summary>
/// Singleton component on the gift grab main window object. It relies on the UIGiftGrabMainWindow
/// on the same object for the loading and input-lock overlays, and on the named children collected
/// in Awake.
/// </summary>
public class GiftGrabOpenBoxManager : MonoSingleton<GiftGrabOpenBoxManager>
{
    /// <summary>
    /// Child objects of this window, filled in Awake and read by string keys such as "BackBtn",
    /// "BoxContainer" and "RewardList". Reading a key that is not present throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GameObject> _allobjects;

    /// <summary>
    /// Cached in Awake and used for the input lock that blocks box clicks while a stage resolves.
    /// Other methods fetch the same component again with GetComponent.
    /// </summary>
    UIGiftGrabMainWindow GrabMainWindow;

    /// <summary>
    /// Latest server status. Its stage_reward_sequence is read at CurOpenStage - 1, and its
    /// heart_count is the starting figure that UsedHeartCount subtracts from. It stays null until
    /// the first fetch succeeds.
    /// </summary>
    GiftGrabRefreshStatusAPIOutput GiftGrabData;

    /// <summary>
    /// Rewards won so far, one entry per reward type. It stays null until the first non-cross
    /// reward is summed, and both the back button and CloseGiftGrabMainWindow treat null as nothing
    /// won.
    /// </summary>
    public Dictionary<GiftGrabRewardItem.GiftGrabRewardType, GiftGrabSingleStageReward> TotlalUserReward;

    /// <summary>
    /// 红橙蓝紫容器
    /// </summary>
    Dictionary<GiftGrabBoxItem.GiftGrabBoxType, GiftGrabBoxItem> CurBoxContainer;

    /// <summary>
    /// 下个容器
    /// </summary>
    Dictionary<GiftGrabBoxItem.GiftGrabBoxType, GiftGrabBoxItem> NextBoxContainer;

    /// <summary>
    /// 当前打开的是第几个阶梯宝箱
    /// </summary>
    [HideInInspector]
    public int CurOpenStage;

    /// <summary>
    /// One level marker per stage, built on the first RefreshLevelShow call. Entry i stands for
    /// stage i + 1.
    /// </summary>
    List<GiftGrabLevelItem> GiftGrabLevelContainer = new List<GiftGrabLevelItem>();

    /// <summary>
    /// Backing field. Assign CurHeartCount instead of this field so the label is redrawn.
    /// </summary>
    int curHeartCount;

    /// <summary>
    /// Backing field. Assign CurCoinCount instead of this field so the label is redrawn.
    /// </summary>
    int curCoinCount;

    /// <summary>
    /// World-space point the cross image flies to in PlayCrossFlyAnim, since DOMove works in world
    /// coordinates.
    /// </summary>
    Vector3 crossMovePos = new Vector3(0,0.39f,0);

    /// <summary>
    /// 心的个数
    /// </summary>
    public int CurHeartCount
    {
        get
        {
            return curHeartCount;
        }

        set
        {
            curHeartCount = value;
            // The setter rewrites the label on every assignment, even when the value has not
            // changed.
            RefreshHeartShow();
        }
    }

    /// <summary>
    /// 金币的个数
    /// </summary>
    public int CurCoinCount
    {
        get
        {
            return curCoinCount;
        }

        set
        {
            curCoinCount = value;
            // Same pattern as CurHeartCount: every assignment redraws the coin label.
            RefreshCoinShow();
        }
    }

    /// <summary>
    /// Easing curve for the reward's flight into the reward strip in GetReward. It is a public
    /// field, so Unity serialises it and it can be set in the Inspector.
    /// </summary>
    public AnimationCurve RewardFlyAnimationCurve;

    /// <summary>
    /// Runs before Start, so _allobjects and GrabMainWindow are ready when Start looks up "BackBtn"
    /// and begins the fetch.
    /// </summary>
    void Awake()
    {
        _allobjects = GameUIUtils.CollectAllGameObjects(gameObject);

        GrabMainWindow = gameObject.GetComponent<UIGiftGrabMainWindow>();
    }

    // Use this for initialization
    private void Start()
    {
        // Starts the asynchronous status request. Its callbacks run later, so the back button
        // below is wired before the first stage begins.
        FetchRemotDataAndRefreshUI();

        // Opens the give-up window and tells it whether any reward has been summed yet.
        UIEventListener.Get(_allobjects["BackBtn"]).onClick = delegate(GameObject go)
        {
            UIGiftGrabGiveUpWindow giftGrabGiveUpWindow = UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabGiveUp,null) as UIGiftGrabGiveUpWindow;

            giftGrabGiveUpWindow.HasReward = TotlalUserReward != null;

            // On give-up, the claim request is sent only when nothing has been won. It reports
            // finished stage 0 with the hearts used so far, and closes the window once the server
            // returns the new coin balance. When rewards exist, this handler only records the
            // tracking event.
            giftGrabGiveUpWindow.OnGiveUpClick = delegate
            {
                Singleton<TrackCenter>.Instance.OnGiftGrabBack(CurOpenStage);

                if (TotlalUserReward == null)
                {
                    gameObject.GetComponent<UIGiftGrabMainWindow>().ShowNetworkLoad();

                    GiftGrabGetRewardAPIInput requestData = new GiftGrabGetRewardAPIInput
                    {
                        finished_stage_index = 0,
                        used_heart_count = MonoSingleton<GiftGrabOpenBoxManager>.Instance.UsedHeartCount()
                    };

                    Client.GiftGrabGetReward(requestData, delegate(GiftGrabGetRewardAPIOutput giftGrabReward)
                    {
                        GameManager.getInstance().Coins = giftGrabReward.user.coins;

                        gameObject.GetComponent<UIGiftGrabMainWindow>().HideNetworkLoad();

                        CloseGiftGrabMainWindow();
                    }, delegate(GiftUnityNetwork.NetworkError error)
                    {
                        gameObject.GetComponent<UIGiftGrabMainWindow>().HideNetworkLoad();

                        MonoSingleton<AppUnityBridge>.Instance.showToast(error.code + " :: " + error.message);
                    });
                }
            };
        };

        // Seeds the coin label from the game's stored balance. Nothing else in this class assigns
        // CurCoinCount.
        CurCoinCount = GameManager.getInstance().Coins;
    }

    /// <summary>
    /// Shows the loading overlay and requests the status. On success it stores the status, sets the
    /// heart count (which redraws the label) and starts stage 1 through BeginNextOpenBox. On
    /// failure it hides the overlay and toasts the error code and message, and no stage is started.
    /// </summary>
    public void FetchRemotDataAndRefreshUI()
    {
        gameObject.GetComponent<UIGiftGrabMainWindow>().ShowNetworkLoad();

        Client.GiftGrabRefreshStatus(delegate(GiftGrabRefreshStatusAPIOutput status)
        {
            gameObject.GetComponent<UIGiftGrabMainWindow>().HideNetworkLoad();

            GiftGrabData = status;

            CurHeartCount = GiftGrabData.heart_count;

            BeginNextOpenBox();
        }, delegate(GiftUnityNetwork.NetworkError error)
        {
            gameObject.GetComponent<UIGiftGrabMainWindow>().HideNetworkLoad();

            MonoSingleton<AppUnityBridge>.Instance.showToast(error.code + " :: " + error.message);
        });
    }

    /// <summary>
    /// Instantiates one box from the prefab under "BoxContainer". It gives the box a new ItemInfo
    /// with position and colour but no reward, puts it in the None state and routes its clicks to
    /// OnBoxItemClick.
    /// </summary>
    GiftGrabBoxItem GenerateBoxByType(GiftGrabBoxItem.GiftGrabBoxType Type, GiftGrabBoxItem.GiftGrabBoxColorStyle Style)
    {
        GameObject boxContainer = _allobjects["BoxContainer"];

        GameObject boxPrefab = AssetUtils.GetPrefabView("giftgrab/GiftGrabBoxItem");
        var boxItem = AssetUtils.AddViewByPrefab(boxPrefab, boxContainer).GetComponent<GiftGrabBoxItem>();

        GiftGrabBoxItem.GiftGrabBoxItemInfo itemModel = new GiftGrabBoxItem.GiftGrabBoxItemInfo
        {
            BoxType = Type,
            BoxStyle = Style
        };

        boxItem.ItemInfo = itemModel;
        boxItem.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.None;

        UIEventListener.Get(boxItem.gameObject).onClick = OnBoxItemClick;

        return boxItem;
    }

    void OnBoxItemClick(GameObject go)
    {
        // Closes any guide that is showing first, so the same click both dismisses the guide and
        // acts on the box.
        if (UIGuideWindow.CheckGuideIsShowing())
        {
            UICenterMasterManager.Instance.HideWindow(WindowID.WindowID_Guide);

            UIGuideWindow.SetGuideIsShowState(false);
        }

        // The sound plays before the state check, so clicks on non-Idle boxes still make a sound
        // but do nothing else.
        AudioController.Instance.SoundPlay("game_btn", 1f);

        GiftGrabBoxItem grabBoxItem = go.GetComponent<GiftGrabBoxItem>();

        if (grabBoxItem.CurGiftGrabBoxState == GiftGrabBoxItem.GiftGrabBoxState.Idle)
        {
            // Locks input so no second box can be picked while this one resolves. The lock is
            // released when the next stage's RB box finishes entering.
            GrabMainWindow.ShowLockCollider();

            // Deals out the current stage's rewards. The hit reward goes to the clicked box. Each
            // other reward goes to the first box, in CurBoxContainer's enumeration order, that has
            // no reward yet and is not the clicked box. Example: with one hit and three misses and
            // LT clicked, LT gets the hit and the misses fill LB, RB and RT in turn, wherever the
            // hit sits in the list. Every RewardInfo starts empty because ItemInfo is created new
            // for each stage.
            GiftGrabData.stage_reward_sequence[CurOpenStage - 1].reward_list.ForEach(delegate(GiftGrabSingleStageReward singleStageReward)
            {
                if (singleStageReward.hit)
                {
                    grabBoxItem.ItemInfo.RewardInfo = singleStageReward;
                }
                else
                {
                    foreach (var item in CurBoxContainer)
                    {
                        if (item.Value.ItemInfo.RewardInfo == null && item.Value.ItemInfo.BoxType != grabBoxItem.ItemInfo.BoxType)
                        {
                            item.Value.ItemInfo.RewardInfo = singleStageReward;

                            break;
                        }
                    }
                }
            });

            // AfterBoxOpen is assigned before the state switch to Open. The ad and payout flow in
            // DisPlayAdAfterOpenBox continues from that callback.
            grabBoxItem.AfterBoxOpen = delegate
            {
                DisPlayAdAfterOpenBox(grabBoxItem);
            };

            grabBoxItem.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Open;
        }
    }

    void RefreshLevelShow(GiftGrabRefreshStatusAPIOutput giftGrabStatus)
    {
        // Builds the markers only while the list is empty. Every later call just moves the
        // highlight and slides the strip.
        if (GiftGrabLevelContainer == null || GiftGrabLevelContainer.Count <= 0)
        {
            GameObject levelContainer = _allobjects["LevelChildLayout"];

            GameObject levelPrefab = AssetUtils.GetPrefabView("giftgrab/GiftGrabLevelItem");
            GiftGrabLevelItem.GiftGrabLevelItemModel itemModel;

            for (int i = 0; i < giftGrabStatus.stage_reward_sequence.Count; i++)
            {
                GiftGrabLevelItem giftGrabLevelItem = AssetUtils.AddViewByPrefab(levelPrefab, levelContainer).GetComponent<GiftGrabLevelItem>();

                itemModel = new GiftGrabLevelItem.GiftGrabLevelItemModel();

                itemModel.index = giftGrabStatus.stage_reward_sequence[i].stage_index;

                // Highlights the stage now open. On the building call CurOpenStage is 1, so marker
                // 0 is highlighted.
                itemModel.IsCurrentBox = (i == CurOpenStage - 1);

                // jackpot is tested first, so a stage flagged both jackpot and super_jackpot shows
                // as Jackpot.
                if(giftGrabStatus.stage_reward_sequence[i].jackpot)
                {
                    itemModel.Type = GiftGrabLevelItem.GiftGrabLevelType.Jackpot;
                }
                else if (giftGrabStatus.stage_reward_sequence[i].super_jackpot)
                {
                    itemModel.Type = GiftGrabLevelItem.GiftGrabLevelType.SuperJackpot;
                }
                else
                {
                    itemModel.Type = GiftGrabLevelItem.GiftGrabLevelType.Normal;
                }

                giftGrabLevelItem.LevelItemModel = itemModel;

                giftGrabLevelItem.RefreshUI();

                GiftGrabLevelContainer.Add(giftGrabLevelItem);
            }

            // Lays out all new markers in one pass after they have been added.
            levelContainer.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            // Assumes CurOpenStage is at least 2 and has advanced by exactly one. With
            // CurOpenStage 3, marker 1 loses the highlight and marker 2 gains it.
            GiftGrabLevelContainer[CurOpenStage - 2].LevelItemModel.IsCurrentBox = false;
            GiftGrabLevelContainer[CurOpenStage - 2].RefreshUI();

            GiftGrabLevelContainer[CurOpenStage - 1].LevelItemModel.IsCurrentBox = true;
            GiftGrabLevelContainer[CurOpenStage - 1].RefreshUI();

            // Slides the level list left by one grid cell width over 0.3 s, one cell per stage
            // advance.
            _allobjects["LevelList"].transform.DOLocalMoveX(_allobjects["LevelList"].transform.localPosition.x - _allobjects["LevelChildLayout"].GetComponent<UIGrid>().cellWidth, 0.3f);
        }
    }

    void BeginNextOpenBox()
    {
        // Advances to the next stage. The first call moves CurOpenStage from 0 to 1.
        CurOpenStage++;

        // First stage: builds both box sets, plays the entry of the current set and preloads stage
        // 2.
        if (CurOpenStage == 1)
        {
            GrabMainWindow.ShowLockCollider();

            // CurBoxContainer is still null here, so this creates its four boxes.
            RandomBoxContainerStyle(ref CurBoxContainer,CurOpenStage);

            // Boxes go to Wait first and to Enter below. The entry hooks are attached in between,
            // so they are in place before entering starts.
            foreach (var item in CurBoxContainer)
            {
                item.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Wait;
            }

            foreach (var item in CurBoxContainer)
            {
                // Only LB plays the entry sound, and only RB unlocks input and may show the
                // open-box guide. Each of these happens once per set instead of four times.
                if (item.Value.ItemInfo.BoxType == GiftGrabBoxItem.GiftGrabBoxType.LB)
                {
                    item.Value.BeforBoxEnter = delegate(GiftGrabBoxItem.GiftGrabBoxType type)
                    {
                        AudioController.Instance.SoundPlay("gift_grab_box_enter", 1f);
                    };
                }

                if (item.Value.ItemInfo.BoxType == GiftGrabBoxItem.GiftGrabBoxType.RB)
                {
                    item.Value.AfterBoxEnter = delegate
                    {
                        GrabMainWindow.HideLockCollider();

                        if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.GiftGrabOpenBox))
                        {
                            UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData
                            {
                                contextData = new DataGuideStep { GuideStep = UIGuideWindow.GuideStep.GiftGrabOpenBox }
                            });
                        }
                    };
                }

                item.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Enter;
            }

            // The level name for analytics is the game day, "_gift_grab_" and the 1-based stage
            // number.
            MonoSingleton<AppUnityBridge>.Instance.onStartGameLevel(Singleton<TrackCenter>.Instance.gameDay() + "_gift_grab_" + CurOpenStage);

            RefreshLevelShow(GiftGrabData);

            // Styles stage 2's boxes into NextBoxContainer and parks them in Wait. This reads
            // stage_reward_sequence[1], so the sequence needs at least two stages.
            RandomBoxContainerStyle(ref NextBoxContainer, CurOpenStage + 1);

            foreach (var item in NextBoxContainer)
            {
                item.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Wait;
            }
        }
        else
        {
            // Later stages: every current box exits. RB's pre-exit hook records the finished
            // stage, brings in the next set and moves the level marker.
            foreach (var item in CurBoxContainer)
            {
                if (item.Value.ItemInfo.BoxType == GiftGrabBoxItem.GiftGrabBoxType.RB)
                {
                    item.Value.BeforBoxExit = delegate(GiftGrabBoxItem.GiftGrabBoxType curItemType)
                    {
                        // CurOpenStage was already incremented, so CurOpenStage - 1 is the stage
                        // just finished.
                        Singleton<TrackCenter>.Instance.OnPlayGame("GiftGrab", 0, CurOpenStage - 1);

                        MonoSingleton<AppUnityBridge>.Instance.onFinishGameLevel(Singleton<TrackCenter>.Instance.gameDay() + "_gift_grab_" + (CurOpenStage - 1));

                        foreach (var nextItem in NextBoxContainer)
                        {
                            if (nextItem.Value.ItemInfo.BoxType == GiftGrabBoxItem.GiftGrabBoxType.LB)
                            {
                                nextItem.Value.BeforBoxEnter = delegate(GiftGrabBoxItem.GiftGrabBoxType type)
                                {
                                    AudioController.Instance.SoundPlay("gift_grab_box_enter", 1f);
                                };
                            }

                            if (nextItem.Value.ItemInfo.BoxType == GiftGrabBoxItem.GiftGrabBoxType.RB)
                            {
                                nextItem.Value.AfterBoxEnter = delegate
                                {
                                    // Runs once the next set's RB has finished entering, so the
                                    // new stage is logged only after its boxes arrive.
                                    MonoSingleton<AppUnityBridge>.Instance.onStartGameLevel(Singleton<TrackCenter>.Instance.gameDay() + "_gift_grab_" + CurOpenStage);

                                    //把容器转换一下
                                    Dictionary<GiftGrabBoxItem.GiftGrabBoxType, GiftGrabBoxItem> previousBoxes = CurBoxContainer;
                                    // Swaps the references: the set that just entered becomes
                                    // current, and the set that exited is recycled as the next
                                    // set.
                                    CurBoxContainer = NextBoxContainer;
                                    NextBoxContainer = previousBoxes;

                                    // Restyles the recycled set only while a later stage exists.
                                    // With 5 stages and CurOpenStage 5 there is no entry at index
                                    // 5, so this is skipped.
                                    if (CurOpenStage < GiftGrabData.stage_reward_sequence.Count)
                                    {
                                        RandomBoxContainerStyle(ref NextBoxContainer,CurOpenStage + 1);


                                        foreach (var waitItem in NextBoxContainer)
                                        {
                                            waitItem.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Wait;
                                        }
                                    }

                                    // Releases the lock taken in OnBoxItemClick once the new boxes
                                    // are in place.
                                    GrabMainWindow.HideLockCollider();

                                    if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.GiftGrabJackpot))
                                    {
                                        UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData
                                        {
                                            contextData = new DataGuideStep { GuideStep = UIGuideWindow.GuideStep.GiftGrabJackpot }
                                        });


                                    }
                                };
                            }

                            nextItem.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Enter;
                        }

                        // Runs right after the next set is told to enter, still inside RB's
                        // pre-exit hook.
                        RefreshLevelShow(GiftGrabData);
                    };
                }

                // Exit is set on every current box, including RB right after its hook is attached.
                item.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Exit;
            }
        }
    }

    /// <summary>
    /// 随机场景样式
    /// </summary>
    /// <param name="boxContainer"></param>
    void RandomBoxContainerStyle(ref Dictionary<GiftGrabBoxItem.GiftGrabBoxType, GiftGrabBoxItem> boxContainer,int openStageIndex)
    {

        // openStageIndex is 1-based. Jackpot and super jackpot stages get four Super boxes, and
        // other stages get one each of Red, Yellow, Blue and Purple.
        List<GiftGrabBoxItem.GiftGrabBoxColorStyle> boxColors = new List<GiftGrabBoxItem.GiftGrabBoxColorStyle>();

        //jackpot或super_jackpot阶段发4个金色宝箱
        if (GiftGrabData.stage_reward_sequence[openStageIndex - 1].jackpot || GiftGrabData.stage_reward_sequence[openStageIndex - 1].super_jackpot)
        {
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Super);
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Super);
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Super);
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Super);
        }
        else
        {
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Red);
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Yellow);
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Blue);
            boxColors.Add(GiftGrabBoxItem.GiftGrabBoxColorStyle.Purple);
        }

        // Shuffles the four colours by ordering them on a random key each, so the colour order
        // changes per call; on jackpot stages all four are Super and the shuffle changes nothing
        // visible.
        boxColors = boxColors.OrderBy(color => UnityEngine.Random.value).ToList();

        // A null container gets four new boxes. Otherwise the existing four are reset and restyled
        // in place, so each container field keeps the same box objects from then on.
        if (boxContainer == null)
        {
            //利用随机生成的颜色创建出4个宝箱
            boxContainer = new Dictionary<GiftGrabBoxItem.GiftGrabBoxType, GiftGrabBoxItem>();
            // Positions take the shuffled colours in the fixed order LB, LT, RB, RT.
            boxContainer.Add(GiftGrabBoxItem.GiftGrabBoxType.LB, GenerateBoxByType(GiftGrabBoxItem.GiftGrabBoxType.LB, boxColors[0]));
            boxContainer.Add(GiftGrabBoxItem.GiftGrabBoxType.LT, GenerateBoxByType(GiftGrabBoxItem.GiftGrabBoxType.LT, boxColors[1]));
            boxContainer.Add(GiftGrabBoxItem.GiftGrabBoxType.RB, GenerateBoxByType(GiftGrabBoxItem.GiftGrabBoxType.RB, boxColors[2]));
            boxContainer.Add(GiftGrabBoxItem.GiftGrabBoxType.RT, GenerateBoxByType(GiftGrabBoxItem.GiftGrabBoxType.RT, boxColors[3]));
        }
        else
        {
            // Clears the previous stage's exit and open callbacks, state and ItemInfo so no
            // handler or RewardInfo carries over. The new ItemInfo objects below carry no reward
            // yet.
            foreach (var item in boxContainer)
            {
                item.Value.AfterBoxExit = null;
                item.Value.AfterBoxOpen = null;
                item.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.None;
                item.Value.ItemInfo = null;
            }
            boxContainer[GiftGrabBoxItem.GiftGrabBoxType.LB].ItemInfo = new  GiftGrabBoxItem.GiftGrabBoxItemInfo { BoxType = GiftGrabBoxItem.GiftGrabBoxType.LB, BoxStyle = boxColors[0] };

            boxContainer[GiftGrabBoxItem.GiftGrabBoxType.LT].ItemInfo = new GiftGrabBoxItem.GiftGrabBoxItemInfo { BoxType = GiftGrabBoxItem.GiftGrabBoxType.LT, BoxStyle = boxColors[1] };

            boxContainer[GiftGrabBoxItem.GiftGrabBoxType.RB].ItemInfo = new GiftGrabBoxItem.GiftGrabBoxItemInfo { BoxType = GiftGrabBoxItem.GiftGrabBoxType.RB, BoxStyle = boxColors[2] };

            boxContainer[GiftGrabBoxItem.GiftGrabBoxType.RT].ItemInfo = new GiftGrabBoxItem.GiftGrabBoxItemInfo{ BoxType = GiftGrabBoxItem.GiftGrabBoxType.RT, BoxStyle = boxColors[3] };
        }
    }

    void DisPlayAdAfterOpenBox(GiftGrabBoxItem grabBoxItem)
    {
        // The next ad style for the "gift_grab" place decides how the reward is paid out.
        string adnStyle = Singleton<GiftAdsShowManager>.Instance.NextAdStyleAtPlace("gift_grab");

        // Enum.Parse throws for a reward_type that is not a member name of GiftGrabRewardType.
        GiftGrabRewardItem.GiftGrabRewardType type = (GiftGrabRewardItem.GiftGrabRewardType)Enum.Parse(typeof(GiftGrabRewardItem.GiftGrabRewardType), grabBoxItem.ItemInfo.RewardInfo.reward_type);

        #region 逻辑更新拆分
        //reward为额外的时，直接拿，不做其他操作
        if (type == GiftGrabRewardItem.GiftGrabRewardType.extra_reward)
        {
            // extra_reward is counted as an ad attempt without showing one, and it is paid at
            // once.
            Singleton<GiftAdsShowManager>.Instance.DidTryToShowAdAtPlace("gift_grab");

            GetReward(grabBoxItem);

            return;
        }

        if (String.IsNullOrEmpty(adnStyle))
        {
            // No style: the ad is shown without waiting for it, and the reward is paid
            // immediately.
            Singleton<GiftAdsShowManager>.Instance.ShowAdGiftGrab("GiftGrabMain", null);

            GetReward(grabBoxItem);
        }
        else if (adnStyle == "video" || adnStyle == "interstitial")
        {
            // Video or interstitial: the reward is paid now, and needShowRewad makes OpenOtherBox
            // show the ad after the remaining boxes open.
            GetReward(grabBoxItem, true);
        }
        else if (adnStyle.Contains("win"))
        {
            // A style containing "win" shows an ad plus the BigWin window, and the payout waits
            // for that window to close.
            Singleton<GiftAdsShowManager>.Instance.ShowAdGiftGrab("GiftGrabMain", null);
            UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_BigWin, new ShowWindowData
            {
                contextData = new DataBigWin()
                {
                    needShakeBox = false,
                    needInnerAd = false,
                    rewardFrom = "GiftGrabMain",
                    rewardIcon = string.Equals(grabBoxItem.ItemInfo.RewardInfo.reward_type, GiftGrabRewardItem.GiftGrabRewardType.heart.ToString()) ? "heart" : string.Empty,
                    reward = (int)GiftGrabRewardItem.RewardToDouble(grabBoxItem.ItemInfo.RewardInfo.reward),
                    doWhenWindowClosed = () => { GetReward(grabBoxItem); }
                }
            });
        }
        else
        {
            // Any other style: the payout runs from the ad's completion callback.
            Singleton<GiftAdsShowManager>.Instance.ShowAdGiftGrab("GiftGrabMain", () => { GetReward(grabBoxItem); });
        }
        #endregion
    }

    void GetReward(GiftGrabBoxItem grabBoxItem, bool needShowRewad = false)
    {
        // "cross" is matched as a plain string. It skips the reward strip and SumUserReward and
        // goes to PlayCrossFlyAnim, after the cross guide when that guide is due.
        if (string.Equals(grabBoxItem.ItemInfo.RewardInfo.reward_type, "cross"))
        {
            if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.GiftGrabOpenCross))
            {
                UIGuideWindow giftGrabGuideWindow = UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData
                {
                    contextData = new DataGuideStep { GuideStep = UIGuideWindow.GuideStep.GiftGrabOpenCross }
                }) as UIGuideWindow;

                // If the guide window is not returned, the animation starts at once instead of
                // waiting for a guide click.
                if (giftGrabGuideWindow != null)
                {
                    giftGrabGuideWindow.OnGuideClick = delegate
                    {
                        PlayCrossFlyAnim(grabBoxItem);
                    };
                }
                else
                {
                    PlayCrossFlyAnim(grabBoxItem);
                }
            }
            else
            {
                PlayCrossFlyAnim(grabBoxItem);
            }
        }
        else
        {
            GameObject rewardContainer = _allobjects["RewardChildLayout"];

            GameObject rewardPrefab = AssetUtils.GetPrefabView("giftgrab/GiftGrabRewardItem");

            UIGrid grid = rewardContainer.GetComponent<UIGrid>();

            float rewardPanelWidth = _allobjects["RewardList"].GetComponent<UIPanel>().width;

            // Checks whether the existing children plus the new one, times cellWidth, still fit
            // the panel width. Example: 5 children, cellWidth 100 and width 550 give 600, which is
            // not less, so the strip scrolls.
            bool countLessThanFive = (grid.GetChildList().Count + 1) * grid.cellWidth < rewardPanelWidth;

            if (!countLessThanFive)
            {
                // With the numbers above, the list moves to x = -161 - 100 * (6 - 5) = -261 over
                // 0.2 s. The clip offset is computed inside the callback after the move, from the
                // child count at that moment.
                DOTween.Sequence()
                .Append(_allobjects["RewardList"].transform.DOLocalMoveX(-161f - grid.cellWidth * (grid.GetChildList().Count + 1 - 5), 0.2f))
                .AppendCallback(delegate
                {
                    Vector2 clipOffset = _allobjects["RewardList"].GetComponent<UIPanel>().clipOffset;
                    clipOffset.x = 170f + grid.cellWidth * (grid.GetChildList().Count - 5);

                    _allobjects["RewardList"].GetComponent<UIPanel>().clipOffset = clipOffset;
                });
            }

            GiftGrabRewardItem giftGrabRewardItem = AssetUtils.AddViewByPrefab(rewardPrefab, rewardContainer).GetComponent<GiftGrabRewardItem>();
            giftGrabRewardItem.RefreshUI(grabBoxItem.ItemInfo.RewardInfo);

            // Asks the grid to lay out again on its next update, which places the new item.
            grid.repositionNow = true;

            // After 0.25 s, sums the reward and flies the box's reward image into the new strip
            // item.
            StartCoroutine(DelayQuarterSecondAction(delegate
            {
                //动画
                SumUserReward(grabBoxItem.ItemInfo.RewardInfo);

                GameObject moveObj = grabBoxItem.RewardImg.gameObject;
                GameObject rewardObj = giftGrabRewardItem.RewardImg.gameObject;

                Transform rewardTransfor = moveObj.transform;

                // Hides the box's own count label while its image flies away.
                grabBoxItem.RewardCount.gameObject.SetActive(false);

                // Timeline: a 0.5 s move eased by RewardFlyAnimationCurve, with the sound at 0.4
                // s. The image scales to 1.3 from 0 to 0.35 s, then to the ratio of the target and
                // source sprite widths over the last 0.15 s, for example 60 / 80 = 0.75.
                DOTween.Sequence()
                .Append(rewardTransfor.DOMove(rewardObj.transform.position, 0.5f).SetEase(RewardFlyAnimationCurve))
                .InsertCallback(0.4f, delegate { AudioController.Instance.SoundPlay("gift_grab_get_reward", 1f); })
                .Insert(0f, rewardTransfor.DOScale(1.3f, 0.35f))
                .Insert(0.35f, rewardTransfor.DOScale((rewardObj.GetComponent<UISprite>().width * 1f) / (moveObj.GetComponent<UISprite>().width), 0.15f))
                .OnComplete(delegate
                {
                    // The flying image is hidden, and the strip item's image and count are
                    // switched on, only when the flight completes.
                    moveObj.SetActive(false);

                    giftGrabRewardItem.RewardImg.gameObject.SetActive(true);
                    giftGrabRewardItem.RewardCount.gameObject.SetActive(true);

                    // When the get-reward guide is due, it appears 0.25 s later and the other
                    // boxes open only on the guide click.
                    if (UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.GiftGrabGetReward))
                    {
                        StartCoroutine(DelayQuarterSecondAction(delegate
                        {
                            UIGuideWindow giftGrabGuideWindow = UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData
                            {
                                contextData = new DataGuideStep { GuideStep = UIGuideWindow.GuideStep.GiftGrabGetReward }
                            }) as UIGuideWindow;

                            if (giftGrabGuideWindow != null)
                            {
                                giftGrabGuideWindow.OnGuideClick = delegate
                                {
                                    OpenOtherBox(grabBoxItem, needShowRewad);
                                };
                            }
                            else
                            {
                                // Falls back to opening the other boxes directly when no guide
                                // window is returned.
                                OpenOtherBox(grabBoxItem, needShowRewad);
                            }


                        }));
                    }
                    else
                    {
                        OpenOtherBox(grabBoxItem, needShowRewad);
                    }
                });
            }));
        }
    }

    void PlayCrossFlyAnim(GiftGrabBoxItem grabBoxItem)
    {
        // The cross image moves to crossMovePos while scaling to 2.2 over 0.5 s. It then hides,
        // and the bad luck window opens. That window's OnGamePlayOn starts the next stage, and no
        // reward is summed.
        DOTween.Sequence()
        .Append(grabBoxItem.RewardImg.transform.DOMove(crossMovePos, 0.5f))
        .Insert(0, grabBoxItem.RewardImg.transform.DOScale(2.2f, 0.5f))
        .AppendCallback(delegate
        {
            grabBoxItem.RewardImg.gameObject.SetActive(false);

            var giftGrabBadLuckWindow = UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabBadLuck, null) as UIGiftGrabBadLuckWindow;

            if (giftGrabBadLuckWindow != null) giftGrabBadLuckWindow.OnGamePlayOn = delegate
            {
                BeginNextOpenBox();
            };
        });
    }

    void OpenOtherBox(GiftGrabBoxItem grabBoxItem, bool needShowRewad)
    {
        // Puts the stage-ending callback on the first box whose state differs from the picked
        // box's current state, so RewardAnimFinished runs once per stage rather than once per box.
        foreach (var item in CurBoxContainer)
        {
            if (item.Value.CurGiftGrabBoxState != grabBoxItem.CurGiftGrabBoxState)
            {
                item.Value.AfterBoxOpen = delegate
                {
                    // When needShowRewad is set, the deferred ad is shown first and the stage ends
                    // in its callback.
                    if (needShowRewad)
                    {
                        Singleton<GiftAdsShowManager>.Instance.ShowAdGiftGrab("GiftGrabMain", delegate
                        {
                            RewardAnimFinished();
                        });
                    }
                    else
                    {
                        RewardAnimFinished();
                    }
                };

                break;
            }
        }

        // Selects by BoxType, so all three boxes other than the picked one are switched to Open.
        foreach (var item in CurBoxContainer)
        {
            if (item.Value.ItemInfo.BoxType != grabBoxItem.ItemInfo.BoxType)
            {
                item.Value.CurGiftGrabBoxState = GiftGrabBoxItem.GiftGrabBoxState.Open;
            }
        }
    }

    void RewardAnimFinished()
    {
        // A super jackpot stage ends the run with a reward claim. Any other stage moves on to the
        // next stage.
        if (GiftGrabData.stage_reward_sequence[CurOpenStage - 1].super_jackpot)
        {
            Singleton<TrackCenter>.Instance.OnPlayGame("GiftGrab", 0, CurOpenStage);

            MonoSingleton<AppUnityBridge>.Instance.onFinishGameLevel(Singleton<TrackCenter>.Instance.gameDay() + "_gift_grab_" + CurOpenStage);

            gameObject.GetComponent<UIGiftGrabMainWindow>().ShowNetworkLoad();

            // Claims with the 1-based current stage and the hearts used. On success the coin
            // balance is updated and the you-won window opens.
            GiftGrabGetRewardAPIInput requestData = new GiftGrabGetRewardAPIInput
            {
                finished_stage_index = MonoSingleton<GiftGrabOpenBoxManager>.Instance.CurOpenStage,
                used_heart_count = MonoSingleton<GiftGrabOpenBoxManager>.Instance.UsedHeartCount()
            };

            Client.GiftGrabGetReward(requestData, delegate(GiftGrabGetRewardAPIOutput giftGrabReward)
            {
                GameManager.getInstance().Coins = giftGrabReward.user.coins;

                gameObject.GetComponent<UIGiftGrabMainWindow>().HideNetworkLoad();

                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabYouWon,null);

            }, delegate(GiftUnityNetwork.NetworkError error)
            {
                gameObject.GetComponent<UIGiftGrabMainWindow>().HideNetworkLoad();

                MonoSingleton<AppUnityBridge>.Instance.showToast(error.code + " :: " + error.message);
            });
        }
        else
        {
            BeginNextOpenBox();
        }
    }

    /// <summary>
    /// 玩家获得的奖励累加
    /// </summary>
    /// <param name="rewardInfo"></param>
    void SumUserReward(GiftGrabSingleStageReward rewardInfo)
    {
        // Enum.Parse throws for a reward_type that is not a member name of GiftGrabRewardType.
        GiftGrabRewardItem.GiftGrabRewardType rewardType = (GiftGrabRewardItem.GiftGrabRewardType)Enum.Parse(typeof(GiftGrabRewardItem.GiftGrabRewardType), rewardInfo.reward_type);

        // Created on the first summed reward. From then on the back button treats the player as
        // having rewards.
        if (TotlalUserReward == null)
        {
            TotlalUserReward = new Dictionary<GiftGrabRewardItem.GiftGrabRewardType, GiftGrabSingleStageReward>();
        }

        if (TotlalUserReward.ContainsKey(rewardType))
        {
            // For a type already held, GiftGrabRewardItem.AddReward combines the stored and new
            // reward strings.
            TotlalUserReward[rewardType].reward = GiftGrabRewardItem.AddReward(TotlalUserReward[rewardType].reward, rewardInfo.reward);
        }
        else
        {
            // For the first reward of a type, strips letters and "$", parses the rest with the
            // invariant culture and writes the number back. For example, "$1.50" becomes "1.5". A
            // string with no number left throws FormatException.
            rewardInfo.reward = double.Parse(Regex.Replace(rewardInfo.reward, @"[a-zA-Z\$]", string.Empty, RegexOptions.IgnoreCase), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            // Stores the stage's own reward object, not a copy, so later additions for this type
            // write into that object's reward string.
            TotlalUserReward.Add(rewardType, rewardInfo);
        }
    }
    #region 显示界面的刷新
    void RefreshHeartShow()
    {
        // Called from the CurHeartCount setter.
        _allobjects["HeartCount"].GetComponent<UILabel>().text = curHeartCount.ToString();
    }

    void RefreshCoinShow()
    {
        // Called from the CurCoinCount setter.
        _allobjects["CoinCount"].GetComponent<UILabel>().text = curCoinCount.ToString();
    }
    #endregion

    /// <summary>
    /// Waits a fixed 0.25 seconds, then runs the callback. A null callback is skipped.
    /// </summary>
    IEnumerator DelayQuarterSecondAction(Action callback)
    {
        // Started with StartCoroutine on this component, so the callback never runs if this object
        // is destroyed during the wait.
        yield return new WaitForSeconds(0.25f);

        if (callback != null)
        {
            callback();
        }
    }

    #region Action Slices
    /// <summary>
    /// 剩下多少阶段阶梯
    /// </summary>
    /// <returns></returns>
    public int TheCountLeftToSuperJacpot()
    {
        // Stages left after the current one. For example, 10 stages at stage 3 gives 7. It returns
        // 0 before the status arrives.
        return GiftGrabData == null ? 0 : GiftGrabData.stage_reward_sequence.Count - CurOpenStage;
    }

    /// <summary>
    /// 用掉的心的个数
    /// </summary>
    /// <returns></returns>
    public int UsedHeartCount()
    {
        // Hearts spent since the status fetch. For example, a start of 5 with 3 now gives 2.
        // GiftGrabData must already be loaded.
        return GiftGrabData.heart_count - curHeartCount;
    }

    //关闭当前窗口
    public void CloseGiftGrabMainWindow()
    {
        // Fires the exit animation trigger, closes the window entry, then destroys this object at
        // once.
        GetComponent<Animator>().SetTrigger("exit");

        UIFrameWork.UICenterMasterManager.Instance.CloseWindow(UIFrameWork.WindowID.WindowID_GiftGrabMain);

        NGUITools.DestroyImmediate(gameObject);

        // Passes true when nothing was won or when a card reward is among the totals.
        GrabMainWindow.AfterGetAllReward(TotlalUserReward == null || TotlalUserReward.ContainsKey(GiftGrabRewardItem.GiftGrabRewardType.card));
    }

    #endregion
}
