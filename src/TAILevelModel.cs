/// <summary>
/// 人工智能数据
/// </summary>
public class TAILevelModel
{
    /// <summary>
    /// AI等级
    /// </summary>
    public int aiLevel;
    /// <summary>
    /// AI检测到入框后的处理
    /// </summary>
    public double aiShootDetectProb;
    /// <summary>
    /// AI检测到阻挡后的处理
    /// </summary>
    public double aiBarrierDetectProb;
    /// <summary>
    /// AI聪明系数，一般用于AI切换角色时
    /// </summary>
    public double aiSmartProb;
}
