using UnityEngine;

namespace Controller
{
    /// <summary>
    /// One way the PvP AI plays, as an asset that AICtrl hands out by number.
    /// </summary>
    [CreateAssetMenu(menuName = "Config/AI Mode")]
    public class AIMode : ScriptableObject
    {
        /// <summary>
        /// Seconds the AI takes over a shot while it plays this way.
        /// </summary>
        public float shootInterval;
    }
}
