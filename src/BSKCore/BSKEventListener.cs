using UnityEngine;
using UnityEngine.EventSystems;

namespace BSKCore
{
    /// <summary>
    /// A click listener on any object: Get adds it once, onClick receives the clicked object.
    /// </summary>
    public class BSKEventListener : MonoBehaviour, IPointerClickHandler
    {
        public delegate void VoidDelegate(GameObject go);

        public VoidDelegate onClick;

        public static BSKEventListener Get(GameObject go)
        {
            BSKEventListener listener = go.GetComponent<BSKEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<BSKEventListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }
    }
}
