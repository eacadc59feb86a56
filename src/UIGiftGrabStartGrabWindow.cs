/*
 * Shows the player's daily bonus stars against the maximum before a Gift Grab run, and fires
 * OnStartClick when the window is closed.
 */
using System;
using UIFrameWork;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Dialog;
using GiftCore.General;
using Singleton;

public class UIGiftGrabStartGrabWindow : UIWindowBase
{
    public UILabel starNum;
    public UISprite progress;
    public UILabel GfitGrabTip;

    readonly string TipWord = "  x{0} for Gift Grab.Open 30 boxes to get Super Jackpot! You can get up to 1000 coins!";

    //外部传入参数：开动时点击回调
    public Action OnStartClick;

    void Start()
    {
        this.starNum.text = string.Format("{0}/{1}", GameManager.getInstance().DailyBonusStars, GameManager.getInstance().MaxStarCount);
        // The float cast avoids integer division, so 3 of 5 stars gives 0.6 rather than 0; a
        // MaxStarCount of 0 yields Infinity or NaN instead of throwing.
        this.progress.fillAmount = (float)GameManager.getInstance().DailyBonusStars / GameManager.getInstance().MaxStarCount;
        // {0} receives MaxStarCount, so 5 gives '  x5 for Gift Grab...'.
        this.GfitGrabTip.text = string.Format(TipWord, GameManager.getInstance().MaxStarCount);
    }

    protected override void SetWindowId()
    {
        this.ID = WindowID.WindowID_GiftGrabStartGrab;
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        this.InitWindowCoreData();
    }

    protected override void InitWindowCoreData()
    {
        base.InitWindowCoreData();
        this.windowData.windowType = UIWindowType.PopUp;
        this.windowData.showMode = UIWindowShowMode.DoNothing;
        this.windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
    }

    /// <summary>
    /// Closing is what triggers the start callback, which runs after the window is popped and
    /// destroyed, so the callback must not use this window's components.
    /// </summary>
    public void CloseWindow()
    {
        UICenterMasterManager.Instance.PopNavigationWindow(null);
        NGUITools.DestroyImmediate(this.gameObject);
        if (OnStartClick != null)
        {
            OnStartClick();
        }
    }


}
