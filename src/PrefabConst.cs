/// <summary>
/// Prefab预制件名称常量类
/// </summary>
public class PrefabConst
{
	/// <summary>
	/// PVP游戏界面
	/// </summary>
	public const string PVP_VIEW = "PvPView";

	/// <summary>
	/// 经典PVP界面
	/// </summary>
	public const string CLASSIC_VIEW = "ClassicView";

	/// <summary>
	/// 暂停界面
	/// </summary>
	public const string PAUSE_VIEW = "PauseView";

	/// <summary>
	/// Each value must match a prefab name exactly, because views are looked up by this string.
	/// </summary>
	public const string SHOOT_VIEW = "ShootView";

	/// <summary>
	/// Guide screen prefab name.
	/// </summary>
	public const string GUIDE_VIEW = "GuideView";

	/// <summary>
	/// Guide variant of the shooting screen.
	/// </summary>
	public const string GUIDE_SHOOT_VIEW = "GuideShootView";

	/// <summary>
	/// 超时界面
	/// </summary>
	public const string TIME_OUT_VIEW = "TimeOutView";

	/// <summary>
	/// 胜利界面
	/// </summary>
	public const string WIN_VIEW = "WinView";

	/// <summary>
	/// 开始界面
	/// </summary>
	public const string HOME_VIEW = "HomeView";

	/// <summary>
	/// 设置界面
	/// </summary>
	public const string SETTING_VIEW = "SettingView";

	/// <summary>
	/// 角色、球装界面
	/// </summary>
	public const string SKIN_VIEW = "SkinView";

	/// <summary>
	/// 角色、球装解锁任务
	/// </summary>
	public const string PRIZE_VIEW = "PrizeView";

	/// <summary>
	/// CLASSIC模式超时界面
	/// </summary>
	public const string ClASSIC_TIME_OUT_VIEW = "ClassicTimeOutView";

	/// <summary>
	/// PVP模式超时界面
	/// </summary>
	public const string PVP_TIME_OUT_VIEW = "PVPScoreView";

	/// <summary>
	/// Classic模式积分界面
	/// </summary>
	public const string CLASSIC_SCORE_VIEW = "ClassicScoreView";

	/// <summary>
	///加载界面
	/// </summary>
	public const string PVP_LOADING_VIEW = "PVPLoadingView";

	/// <summary>
	/// 热身界面
	/// </summary>
	public const string PVP_WARMUP_VIEW = "WarmUpView";

	/// <summary>
	/// 人物选择界面
	/// </summary>
	public const string CHOOSE_TEAM_VIEW = "ChooseTeamView";

	/// <summary>
	/// 人物选择确认界面
	/// </summary>
	public const string CHOOSE_TEAM_CONFIRM_VIEW = "ChooseTeamConfirmView";

	/// <summary>
	/// 解锁皮肤对话框
	/// </summary>
	public const string UNLOCK_SKIN_DIALOG = "Unlock";

	/// <summary>
	/// 五四解锁人物界面
	/// </summary>
	public const string SKIN_UNLOCKED_VIEW = "SkinUnlockView";

	/// <summary>
	/// 闪电
	/// </summary>
	public const string LIGHTNING_ANIMATION = "Lightning_Animation";

	/// <summary>
	/// 新手引导教程
	/// </summary>
	public const string GUIDE_REWARD_BALL_SKIN = "RewardBallSkinView";

	/// <summary>
	/// Background prefab name; the adventure mode has its own background view below.
	/// </summary>
	public const string BACK_GROUND = "Background";

	/// <summary>
	/// The challenge mode uses a view, a dialog and a score screen.
	/// </summary>
	public const string CHALLENGE_VIEW = "ChallengeView";

	public const string CHALLENGE_DIALOG = "ChallengeDialog";

	public const string CHALLENGE_SCORE_VIEW = "ChallengeScoreView";

	/// <summary>
	/// The adventure mode uses a background, view, timeout, dialog and score screen; all five names
	/// must exist as prefabs.
	/// </summary>
	public const string ADVENTURE_BACKGROUND_VIEW = "AdventureBgView";

	public const string ADVENTURE_VIEW = "AdventureView";

	public const string ADVENTURE_TIMEOUT_VIEW = "AdventureTimeOutView";

	public const string ADVENTURE_DIALOG = "AdventureDialog";

	public const string ADVENTURE_SCORE_VIEW = "AdventureScoreView";

	/// <summary>
	/// The start view has a separate variant for paying users.
	/// </summary>
	public const string START_VIEW = "StartView";

	public const string START_VIEW_MONEY_USER = "StartViewMoneyUser";

	/// <summary>
	/// Paying-user variant of the adventure view.
	/// </summary>
	public const string ADVENTURE_VIEW_MONEY_USER = "AdventureViewMoneyUser";


	/// <summary>
	/// 读取Loading中
	/// </summary>
	public const string LOADING_DIALOG = "LoadingDialog";

	/// <summary>
	/// 设置界面
	/// </summary>
	public const string HOME_SETTING = "HomeSettingView";

	/// <summary>
	/// 得到金币
	/// </summary>
	public const string GET_COINS_VIEW = "GetCoins";

}
