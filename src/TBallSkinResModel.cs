using UnityEngine;
/// <summary>
/// 篮球皮肤数据库模型
/// </summary>
public class TBallSkinResModel
{
    /// <summary>
    /// ID编号
    /// </summary>
    public int ID;
    /// <summary>
    /// 篮球皮肤名
    /// </summary>
    public string BallSkinName;
    /// <summary>
    /// 篮球贴图名
    /// </summary>
    public string JPGName;
    /// <summary>
    /// 篮球基准色Red值
    /// </summary>
    public int R;
    /// <summary>
    /// 篮球基准色Green值
    /// </summary>
    public int G;
    /// <summary>
    /// 篮球基准色Blue值
    /// </summary>
    public int B;

    /// <summary>
    /// 篮球基准色
    /// </summary>
    public Color Tone
    {
        get
        {
            // Channels stored as 0 to 255 are scaled to 0 to 1, with alpha at 1; for example 255,
            // 128, 0 gives (1, 0.502, 0). Values outside that range are not clamped here.
            return new Color(R / 255.0f, G / 255.0f, B / 255.0f);
        }
    }
}
