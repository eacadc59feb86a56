using UnityEngine;
/// <summary>
/// 皮肤数据库模型
/// </summary>
public class TSkinModel
{
    /// <summary>
    /// Row key for a skin; JPGName names its texture.
    /// </summary>
    public int ID;
    public string SkinName;
    public string JPGName;
}
