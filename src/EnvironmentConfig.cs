using UnityEngine;

/// <summary>
/// 篮球场景的配置信息
/// </summary>
[CreateAssetMenu(menuName = "Config/EnvironmentConfig")]
public class EnvironmentConfig : ScriptableObject
{
    #region 场景元素
    /// <summary>
    /// Each element below has a normal and a special variant, switched together when the special
    /// state is entered.
    /// </summary>
    [Header("场景材质设置相关")]

    [Header("背景图片")]
    /// <summary>
    /// 普通笼子颜色
    /// </summary>
    public Color BgNormalColor;
    /// <summary>
    /// 超神笼子颜色
    /// </summary>
    public Color BgSpeacialColor;

    /// <summary>
    /// Net tint, paired normal and special like the background colours.
    /// </summary>
    [Header("篮网材质")]
    /// <summary>
    /// 普通笼子颜色
    /// </summary>
    public Color netNormalColor;
    /// <summary>
    /// 超神笼子颜色
    /// </summary>
    public Color netSpeacialColor;
    /// <summary>
    /// The backboard swaps whole sprites rather than tinting.
    /// </summary>
    [Header("篮板材质")]
    /// <summary>
    /// 普通篮板材质
    /// </summary>
    public Sprite boardNormalSprite;
    /// <summary>
    /// 超神篮板材质
    /// </summary>
    public Sprite boardSpeacialSprite;

    /// <summary>
    /// Rim tint for the normal and special states.
    /// </summary>
    [Header("篮框颜色")]
    /// <summary>
    /// 普通篮框颜色
    /// </summary>
    public Color ringNormalColor;
    /// <summary>
    /// 超神篮框颜色
    /// </summary>
    public Color ringSpeacialColor;
    #endregion

    /// <summary>
    /// 普通进球得分
    /// </summary>
    [Header("普通进球奖励相关")]
    [SerializeField]
    public readonly int NormalScore = 1;
    /// <summary>
    /// 普通进球播报
    /// </summary>
    [SerializeField]
    public readonly string NormalString = "GOOD";
    /// <summary>
    /// 空心球得分
    /// </summary>
    [Header("空心奖励相关")]
    [SerializeField]
    public readonly int ClearScore = 1;
    /// <summary>
    /// 空心球播报
    /// </summary>
    [SerializeField]
    public readonly string ClearString = "CLEAN";
    /// <summary>
    /// 空心球的最大允许碰撞次数
    /// </summary>
    [SerializeField]
    public readonly int MaxCollideCount = 2;
    /// <summary>
    /// 远距离射击得分
    /// </summary>
    [Header("远射奖励相关")]
    [SerializeField]
    public readonly int LongScore = 2;
    /// <summary>
    /// 远距离射击播报
    /// </summary>
    [SerializeField]
    public readonly string LongString = "FROM DOWNTOWN";
    /// <summary>
    /// 远距离射击（高于指定射击）
    /// </summary>
    [SerializeField]
    public readonly float HeightLimit = 2.4f;
    #region 连击奖励
    /// <summary>
    /// 连击奖励分
    /// </summary>
    [Header("连击奖励相关")]
    [SerializeField]
    public readonly int ComboScore = 2;
    /// <summary>
    /// 连击奖励播报
    /// </summary>
    [SerializeField]
    public readonly string ComboString = "COMBO";
    /// <summary>
    /// 连击奖励串数
    /// </summary>
    [SerializeField]
    public readonly int ComboLimit = 3;
    #endregion
    #region 压哨奖励
    /// <summary>
    /// 压哨奖励分
    /// </summary>
    [Header("压哨奖励相关")]
    [SerializeField]
    public readonly int BuzzerScore = 5;
    /// <summary>
    /// 压哨播报
    /// </summary>
    [SerializeField]
    public readonly string BuzzerString = "BUZZER";
    /// <summary>
    /// 特殊加分
    /// </summary>
    [Header("压哨奖励相关")]
    [SerializeField]
    public readonly int EffectScore = 4;
    #endregion

    /// <summary>
    /// Unity does not serialize readonly fields, so the scoring values above come only from their
    /// initializers; these pole colours, unlike them, can be edited per asset.
    /// </summary>
    [Header("支架材质")]
    public Color PoleNormalColor = Color.white;
    /// <summary>
    /// Defaults apply only when the asset is first created; saved assets keep their own values.
    /// </summary>
    public Color PoleSpeacialColor = Color.black;
}
