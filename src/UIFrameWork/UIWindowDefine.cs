namespace UIFrameWork
{
    /// <summary>
    /// Returns a yes-or-no answer decided by the caller, for example whether a window may proceed.
    /// </summary>
    public delegate bool BoolDelegate();

    public enum UIWindowType
    {
        /// <summary>
        /// 正常类型的界面
        /// </summary>
        Normal,
        /// <summary>
        /// 固定显示界面（不随着全局的栈操作而隐藏）
        /// </summary>
        Fixed,
        /// <summary>
        /// 弹窗显示的界面
        /// </summary>
        PopUp
    }

    public enum UIWindowShowMode
    {
        /// <summary>
        /// 这个窗口什么都不做
        /// </summary>
        DoNothing,
        /// <summary>
        /// 这个窗口创建时，隐藏其他窗口
        /// </summary>
        HideOtherWindow,
        /// <summary>
        /// 这个窗口创建时，销毁其他窗口
        /// </summary>
        DestoryOtherWindow
    }

    // 多级导航模式
    // 多级导航：通过全屏的遮罩实现点击窗体区域以外的地方，触发返回上一级菜单的功能
    public enum UIWindowNavigationMode
    {
        // 不启用多级导航模式
        IgnoreNavigation,
        // 启用多级导航模式
        NormalNavigation
    }

    // 碰撞器COLLIDER设置
    public enum UIWindowColliderMode
    {
        /// <summary>
        /// How a window sets its collider: none, a normal one, or one with a background.
        /// </summary>
        None,
        Normal,
        WithBg
    }

    /// <summary>
    /// 界面的编号/名字(是唯一的)
    /// </summary>
    public enum WindowID
    {
        /// <summary>
        /// Zero stands for no window, so a default WindowID is never a real screen.
        /// </summary>
        WindowID_Invaild = 0,
        WindowID_Home,      //Home页面
        WindowID_Map,       //map页面
        WindowID_Game_QuickHit,//, 游戏页面 QuickHit
        WindowID_Game_LuckySpin,//, 游戏页面 LuckySpin
        WindowID_Game_Slot,//, 游戏页面 Slot

        WindowID_Get_Coins, //充值页面
        WindowID_Get_More,  //get more 页面
        WindowID_Cash_Spin, //Cash Spin页面
        WindowID_Wallet,    // 钱包页面
        WindowID_Guide,     // 新手引导页面
        WindowID_Startup_Spin,  //启动页面
        WindowID_Setting, //设置界面
        WindowID_RewardX2,// 双倍奖励界面
        WindowID_NormalBoxUnlock, //普通宝箱解锁界面
        WindowID_NegativeBoxUnlock, //廢宝箱解锁界面
        WindowID_BigWin,   //BigWin 界面
        WindowID_Debug, // Debug界面

        WindowID_Game_BSK, //Games Poll Box Crash -通用
        WindowID_Game_Bubbles,
        WindowID_Game_JumpupMan,
        WindowID_Game_Plane,
        WindowID_GiftGrabMain,
        WindowID_RateUs, // 评分对话框界面
        WindowID_GiftGrabBadLuck,
        WindowID_GiftGrabGiveUp,
        WindowID_GiftGrabYouWon,
        WindowID_GiftGrabStartGrab,  //  GiftGrab 办法界面
        WindowID_GiftGrabLoseReward // lose界面
    }
}
