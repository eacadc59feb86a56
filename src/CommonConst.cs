/// <summary>
/// 一般常量类
/// </summary>
public class CommonConst
{
	/// <summary>
	/// Esc按键
	/// </summary>
	public const string KEY_CODE_ESCAPE = "escape";

	/// <summary>
	/// 默认游戏时间缩放
	/// </summary>
	public const float DEFAULT_TIME_SCALE = 1.0f;
}
