/*
 * Menu-creatable asset pairing a game model with its goal setting.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Config/Mode Config")]
public class GameModeConfig : ScriptableObject
{
    public BSKGameModel gameModel;
    public GoalSetting goalSetting;
}
