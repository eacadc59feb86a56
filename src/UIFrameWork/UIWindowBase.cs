using System;
using System.Collections;
using UIFrameWork.Model;
using UnityEngine;

namespace UIFrameWork
{
    /// <summary>
    /// How the center manager treats a window: its type, what showing it does to the others, and
    /// whether it joins the back navigation.
    /// </summary>
    public class WindowCoreData
    {
        public UIWindowType windowType = UIWindowType.Normal;
        public UIWindowShowMode showMode = UIWindowShowMode.DoNothing;
        public UIWindowNavigationMode navigationMode = UIWindowNavigationMode.IgnoreNavigation;
        /// <summary>Showing the window empties the back navigation first, so it becomes its root.</summary>
        public bool forceClearNavigation;
    }

    /// <summary>
    /// Base of every window. On Awake it takes its id and core data; UICenterMasterManager shows
    /// and hides it.
    /// </summary>
    public abstract class UIWindowBase : MonoBehaviour
    {
        public WindowID ID { get; protected set; }

        public WindowCoreData windowData { get; private set; }

        /// <summary>Whether the back key may close the window.</summary>
        public bool Cancelable { get; set; }

        /// <summary>Set while the window must not take input, such as while a guide is opening over it.</summary>
        public bool IsLock { get; set; }

        public bool isShown { get; private set; }

        private GameObject _lockCollider;
        private GameObject _networkLoading;

        protected UIWindowBase()
        {
            windowData = new WindowCoreData();
            Cancelable = true;
        }

        private void Awake()
        {
            SetWindowId();
            InitWindowOnAwake();
        }

        protected virtual void SetWindowId()
        {
        }

        public virtual void InitWindowOnAwake()
        {
        }

        /// <summary>Puts the core data back to its defaults; windows then set what differs.</summary>
        protected virtual void InitWindowCoreData()
        {
            windowData = new WindowCoreData();
        }

        public virtual void ShowWindow(BaseWindowContextData contextData = null)
        {
            isShown = true;
            gameObject.SetActive(true);
        }

        /// <summary>Hides the window as the manager does, then lets it react in OnWindowHide.</summary>
        public void HideWindow()
        {
            HideWindowDirectly();
            OnWindowHide();
        }

        /// <summary>Hides the window at once, without OnWindowHide.</summary>
        public void HideWindowDirectly()
        {
            isShown = false;
            gameObject.SetActive(false);
        }

        protected virtual void OnWindowHide()
        {
        }

        /// <summary>Reports the window's result to whoever waits for it; nothing by default.</summary>
        public virtual void SetResult()
        {
        }

        /// <summary>A child over the whole window that takes the touches meant for what is under it.</summary>
        public void ShowLockCollider()
        {
            _lockCollider = ShowCover(_lockCollider, "LockCollider");
        }

        public void HideLockCollider()
        {
            if (_lockCollider != null) _lockCollider.SetActive(false);
        }

        protected void ShowNetworkLoading()
        {
            _networkLoading = ShowCover(_networkLoading, "NetworkLoading");
        }

        protected void HideNetworkLoading()
        {
            if (_networkLoading != null) _networkLoading.SetActive(false);
        }

        private GameObject ShowCover(GameObject cover, string name)
        {
            if (cover == null)
            {
                cover = new GameObject(name);
                cover.transform.SetParent(transform, false);
            }
            cover.transform.SetAsLastSibling();
            cover.SetActive(true);
            return cover;
        }

        protected IEnumerator DelayAction(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }
    }
}
