using UnityEngine;

namespace Controller
{
    /// <summary>
    /// One way the PvP AI plays, as an asset that AICtrl hands out by number.
    /// </summary>
    [CreateAssetMenu(menuName = "Config/AI Mode")]
    public class AIMode : ScriptableObject
    {
    }
}
