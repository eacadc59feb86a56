using UnityEngine;

namespace View.Holder
{
    /// <summary>
    /// Base for game holders; GameInfo must be set before the subclass uses it.
    /// </summary>
    public class BaseCatHolder : MonoBehaviour
    {
        [HideInInspector]
        public Module.GameInfo GameInfo;
    }
}
