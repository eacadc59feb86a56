/// <summary>
/// 通知常量类
/// </summary>
public class NotificationConst
{
	#region 消息管理器
	/// <summary>
	/// 销毁主场景通知
	/// </summary>
	public const uint DESDROY_MAIN_VIEW = 1;
	#endregion
	/// <summary>
	/// 进球通知
	/// </summary>
	public const int GOAL = 0x0007;
	/// <summary>
	/// 超时通知
	/// </summary>
	public const int TIME_OUT = 0x0008;
	/// <summary>
	/// 销毁对比场景通知
	/// </summary>
	public const uint DESDROY_CAMPARE_VIEW = 10;

	/// <summary>
	/// 检查是否已经超时
	/// </summary>
	public const uint CHECK_TIME_OUT = 11;
	/// <summary>
	/// 继续游戏
	/// </summary>
	public const uint CONTINUE_TO_PLAY = 12;
	/// <summary>
	/// 是否有额外奖励
	/// </summary>
	public const uint GOAL_ABOVE_CLEAN = 13;

	/// <summary>
	/// 获得新的篮球皮肤
	/// </summary>
	public const uint UNLOCK_NEW_BALL = 14;

	/// <summary>
	/// 任务界面解锁新的物品
	/// </summary>
	public const uint UNLOCK_NEXT = 15;		
	/// <summary>
	/// AI系统射击球消息
	/// </summary>
	public const uint AI_SHOOT = 16;
	/// <summary>
	/// 角色切换成功
	/// </summary>
	public const uint AI_Switch = 17;
	/// <summary>
	/// 检测到阻挡
	/// </summary>
	public const uint AI_IfDetectBarrier = 18;
	/// <summary>
	/// 检测到进球
	/// </summary>
	public const uint AI_IfDetectGoal = 19;
	/// <summary>
	/// 玩家进球
	/// </summary>
	public const uint PLAYER_GOAL = 20;

	/// <summary>
	/// 玩家出手
	/// </summary>
	public const uint SHOW_GUIDE_HAND = 21;

	/// <summary>
	/// 关闭热身界面
	/// </summary>
	public const uint END_WARM_UP = 22;

	/// <summary>
	/// 关闭新手引导界面的动画
	/// </summary>
	public const uint CLOSE_GUIDE_ANIMATION = 23;

	/// <summary>
	/// 关闭没有2D球时延时关闭
	/// </summary>
	public const uint DELAY_DESTORY = 24;
	public const uint START_DELAY_DESTROY = DELAY_DESTORY;

	/// <summary>
	/// PVP超时
	/// </summary>
	public const uint PVP_TIMEOUT = 25;

	/// <summary>
	/// 登陆成功
	/// </summary>
	public const uint LOGIN_COMPLETE = 26;

	/// <summary>
	/// 背景更新
	/// </summary>
	public const uint BG_UPDATE = 27;

	/// <summary>
	/// 显示左上角的标志
	/// </summary>
	public const uint REFRESH_STAR = 28;

	/// <summary>
	/// These ids skip 29 and continue at 30; every id must stay distinct from the others, or
	/// listeners would receive the wrong message.
	/// </summary>
	public const uint SHOW = 30;
	public const uint HIDE = 31;
	public const uint UPDATESKIN = 32;
	public const uint DESTORY = 33;
	public const uint EXPLODE = 34;
	public const uint ESCAPE = 35;
	/// <summary>
	/// Sent when the no-ads purchase is recorded.
	/// </summary>
	public const uint NO_ADS_BOUGHT = 36;

	/// <summary>
	/// The adventure shooter's goal: the adventure background counts it (BG_UPDATE), and the star
	/// of a star challenge moves on (REFRESH_STAR); a won round blows up the hoop (EXPLODE).
	/// </summary>
	public const uint ADVENTURE_SCORED = BG_UPDATE;
	public const uint ADVENTURE_DROPPED = REFRESH_STAR;
	public const uint ADVENTURE_AUTHORESED_SUCCESS = EXPLODE;

}
