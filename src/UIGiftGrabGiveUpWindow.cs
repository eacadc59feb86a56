/*
 * Confirms quitting Gift Grab mid-run. The tip shows how many stages remain to the next jackpot,
 * and continuing simply closes the pop-up. Quitting either claims the rewards so far from the
 * server or hands control to the caller's OnGiveUpClick. HasReward, which callers set before the
 * player presses give up, decides which of the two happens.
 */
using System;
using System.Collections.Generic;
using GiftClient;
using GiftCore.General;
using GiftGrab.GiftGrabOpenBox;
using GiftUnityNetwork;
using Singleton;
using UIFrameWork;
using UnityEngine;
using View.Window;
using Widget;
using NorsaRia.Scripts.Module.Analysis;
using NorsaRia.Scripts;

public class UIGiftGrabGiveUpWindow : UIWindowBase
{
    private Dictionary<string, GameObject> _allobjects;
    readonly string GiveUPTips = "You're only {0} stages away from next jackpot with a guaranteed prize!";

    public Action OnGiveUpClick;
    /// <summary>
    /// Chooses the QuitGiftGrab path: true claims rewards for CurOpenStage, false closes the window
    /// and calls OnGiveUpClick.
    /// </summary>
    public bool HasReward;

    protected override void SetWindowId()
    {
        this.ID = WindowID.WindowID_GiftGrabGiveUp;
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        _allobjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
        this.InitWindowCoreData();
    }

    protected override void InitWindowCoreData()
    {
        base.InitWindowCoreData();
        this.windowData.windowType = UIWindowType.PopUp;
        this.windowData.showMode = UIWindowShowMode.DoNothing;
        this.windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
    }

    private void Start()
    {
        // TheCountLeftToSuperJacpot fills {0}, so a count of 5 reads 'You're only 5 stages
        // away...'.
        _allobjects["GiveUpTipsLabel"].GetComponent<UILabel>().text = string.Format(GiveUPTips, GiftGrabOpenBoxManager.Instance.TheCountLeftToSuperJacpot());
        _allobjects["GoOnBtn"].GetComponent<GameButton>().doWhenButtonClick = this.OnPlayOnClick;
        _allobjects["GiveUpBtn"].GetComponent<GameButton>().doWhenButtonClick = this.QuitGiftGrab;
    }

    public void QuitGiftGrab()
    {
        TrackCenter.Instance.OnGiftGrabClick("GiveUp", "give_up");
        if (HasReward)
        {
            this.ShowNetworkLoading();
            // Sends the current stage as finished. On success the coin total comes from the
            // response and the YouWon window opens after this one closes. On failure the window
            // closes and shows the error as 'code :: message'. OnGiveUpClick is not called on
            // either outcome.
            Client.GiftGrabGetReward(new GiftGrabGetRewardAPIInput
            {
                finished_stage_index = GiftGrabOpenBoxManager.Instance.CurOpenStage,
                used_heart_count = GiftGrabOpenBoxManager.Instance.UsedHeartCount()
            }, delegate (GiftGrabGetRewardAPIOutput giftGrabReward)
            {
                this.HideNetworkLoading();
                GameManager.getInstance().Coins = giftGrabReward.user.coins;
                this.CloseWindow();
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabYouWon);
            },
            delegate (NetworkError error)
            {
                this.HideNetworkLoading();
                this.CloseWindow();
                AppUnityBridge.Instance.showToast(error.code + " :: " + error.message);
            });
        }
        else
        {
            GiveUpAction();
        }
    }

    private void GiveUpAction()
    {
        // Because the window closes first, the callback runs after it has been popped and
        // destroyed.
        this.CloseWindow();
        if (OnGiveUpClick != null)
        {
            OnGiveUpClick();
        }
    }

    public void OnPlayOnClick()
    {
        TrackCenter.Instance.OnGiftGrabClick("GiveUp", "play_on");
        this.CloseWindow();
    }

    public void CloseWindow()
    {
        UICenterMasterManager.Instance.PopNavigationWindow(null);
        NGUITools.DestroyImmediate(this.gameObject);
    }
}
