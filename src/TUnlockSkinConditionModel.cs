/// <summary>
/// 解锁皮肤条件信息
/// </summary>
public class TUnlockSkinConditionModel
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 解锁条件对应的角色的名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 解锁皮肤条件的类型
    /// </summary>
    public int Type;
    /// <summary>
    /// 解锁人物需要的张数或者解锁皮肤需要的连续任务的次数
    /// </summary>
    public int UnlockNumber;
    /// <summary>
    /// 解锁皮肤条件描述
    /// </summary>
    public string Description;
}
