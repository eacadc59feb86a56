using UnityEngine;
/// <summary>
/// 篮球配置文件，可以动态设置篮球的皮肤以及皮肤的细节
/// </summary>
[CreateAssetMenu(menuName = "Config/BallConfig")]
public class BallConfig : ScriptableObject
{
    /// <summary>
    /// Sprites that make up the ball skin, swapped per configured skin.
    /// </summary>
    [Header("篮球材质")]
    /// <summary>
    /// 篮球默认材质
    /// </summary>
    public Sprite ballNormalSprite;
    /// <summary>
    /// 篮球特效材质用于在篮球运动过程中的包裹
    /// </summary>
    public Sprite  ballEffectSprite;
    /// <summary>
    /// 篮球头像，用于PK篮球小人的使用
    /// </summary>
    public Sprite ballFigureSprite;
    [Header("篮球粒子特效")]
    /// <summary>
    /// 一般运动的特效
    /// </summary>
    public GameObject StartBallEffectPrefab;
    /// <summary>
    /// Effect prefab for a bonus shot, alongside the start and ultimate effects.
    /// </summary>
    public GameObject BonusBallEffectPrefab;
    /// <summary>
    /// Effect prefab for the ultimate state; each prefab is assigned per skin asset.
    /// </summary>
    public GameObject UltimateBallEffectPrefab;
}
