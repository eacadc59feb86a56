using UnityEngine;

namespace GiftCore
{
    /// <summary>
    /// One bridge to the native app: a kept singleton whose calls go out through its platform helper
    /// under the bridge's name. Native reaches the bridge back by calling its methods by name on the
    /// bridge's object, which is named after the bridge's class.
    /// </summary>
    public abstract class BaseBridge<T> : MonoSingleton<T> where T : MonoBehaviour
    {
        protected PlatformHelper _platformHelper;

        protected abstract string getBridgeName();

        protected virtual void DoInitOnAwake()
        {
        }

        void Awake()
        {
            _platformHelper = new PlatformHelper(getBridgeName());
            DoInitOnAwake();
        }
    }
}
