/*
 * Shows the player what they will lose by giving up: each reward collected so far becomes a row
 * built from loseRewardPre, with the jackpot distance tip below. Rewards are read from the box
 * manager's TotlalUserReward at awake time. Continuing only closes the window. Giving up records
 * two tracking events, closes the window, then calls OnGiveUpClick, which the opener supplies to
 * carry out the actual quit.
 */
using System.Collections.Generic;
using NorsaRia.Scripts.Module.Analysis;
using GiftClient;
using GiftCore.General;
using GiftGrab.GiftGrabOpenBox;
using GiftUnityNetwork;
using Singleton;
using UIFrameWork;
using UnityEngine;
using Widget;
using System;

public class UIGiftGrabLoseRewardWindow : UIWindowBase
{
    private Dictionary<string, GameObject> _allobjects;
    /// <summary>
    /// Taken in InitWindowOnAwake, so it holds the manager's rewards as of window creation; when
    /// null, no rows are built.
    /// </summary>
    public Dictionary<GiftGrabRewardItem.GiftGrabRewardType, GiftClient.GiftGrabSingleStageReward> rewardIDic;
    readonly string GiveUPTips = "You're only {0} stages away from next jackpot with a guaranteed prize!";

    public GameObject loseRewardPre;
    public Action OnGiveUpClick;

    protected override void SetWindowId()
    {
        this.ID = WindowID.WindowID_GiftGrabLoseReward;
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        _allobjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
        rewardIDic = GiftGrabOpenBoxManager.Instance.TotlalUserReward;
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
        _allobjects["TipsLabelDown"].GetComponent<UILabel>().text = string.Format(GiveUPTips, GiftGrabOpenBoxManager.Instance.TheCountLeftToSuperJacpot());
        _allobjects["GoOnBtn"].GetComponent<GameButton>().doWhenButtonClick = this.OnPlayOnClick;
        _allobjects["GiveUpBtn"].GetComponent<GameButton>().doWhenButtonClick = this.GiveUpAction;
        this.LoseRewards();
    }

    /// <summary>
    /// Each row depends on the prefab's child order: child 0 must hold a UISprite for the icon and
    /// child 2 a UILabel for the amount, or the lookup fails.
    /// </summary>
    private void LoseRewards()
    {
        Transform contentTrans = _allobjects["Content"].transform;
        if (rewardIDic != null)
        {
            foreach (var item in rewardIDic)
            {
                var rewardItem = item.Value;
                // Coin rows show '+amount', card rows '$amount' and heart rows the bare amount;
                // any other reward_type adds no row.
                if (rewardItem.reward_type == "coin")
                {
                    GameObject coinObj = GameObject.Instantiate(this.loseRewardPre, contentTrans);
                    coinObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = "reward_get_coin";
                    coinObj.transform.GetChild(2).GetComponent<UILabel>().text = "+" + rewardItem.reward;
                }
                if (rewardItem.reward_type == "card")
                {
                    GameObject cardObj = GameObject.Instantiate(this.loseRewardPre, contentTrans);
                    cardObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = "reward_get_card";
                    cardObj.transform.GetChild(2).GetComponent<UILabel>().text = "$" + rewardItem.reward;
                }
                if (rewardItem.reward_type == "heart")
                {
                    GameObject heartObj = GameObject.Instantiate(this.loseRewardPre, contentTrans);
                    heartObj.transform.GetChild(0).GetComponent<UISprite>().spriteName = "reward_get_heart";
                    heartObj.transform.GetChild(2).GetComponent<UILabel>().text = rewardItem.reward;
                }
            }
        }
    }

    private void GiveUpAction()
    {
        TrackCenter.Instance.OnGiftGrabClick("LoseReward", "give_up");
        // Records the stage being abandoned before the window closes and the opener's quit logic
        // runs.
        TrackCenter.Instance.OnGiftGrabGiveUp(GiftGrabOpenBoxManager.Instance.CurOpenStage);
        this.CloseWindow();
        if (OnGiveUpClick != null)
        {
            OnGiveUpClick();
        }
    }

    public void OnPlayOnClick()
    {
        TrackCenter.Instance.OnGiftGrabClick("LoseReward", "play_on");
        // OnGiveUpClick is not called here, so the opener's quit logic does not run.
        this.CloseWindow();
    }

    public void CloseWindow()
    {
        UICenterMasterManager.Instance.PopNavigationWindow(null);
        NGUITools.DestroyImmediate(this.gameObject);
    }


}
