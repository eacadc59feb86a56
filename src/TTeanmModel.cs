/// <summary>
/// 队伍数据模型
/// </summary>
public class TTeanmModel
{
    /// <summary>
    /// ID编号
    /// </summary>
    public int ID;
    /// <summary>
    /// 队伍名称
    /// </summary>
    public string Name;
}
