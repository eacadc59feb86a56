using UnityEngine;

/// <summary>
/// 浮点型变量
/// </summary>
[CreateAssetMenu(menuName = "Variable/Float")]
public class FloatVariable : ScriptableObject
{
    /// <summary>
    /// 具体的值
    /// </summary>
    public float Value;
}
