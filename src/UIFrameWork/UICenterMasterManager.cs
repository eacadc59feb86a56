using System;
using System.Collections.Generic;
using System.Linq;
using UIFrameWork.Model;
using UnityEngine;

namespace UIFrameWork
{
    /// <summary>
    /// The gift app's UI root. It makes each window from the prefab named after its class, keeps
    /// them for reuse, applies their show modes and keeps the back navigation: a window with
    /// NormalNavigation is pushed with the windows it hid, and popping it shows them again.
    /// It belongs to the scene it is made in, so a scene change takes the windows with it.
    /// </summary>
    public class UICenterMasterManager : MonoBehaviour
    {
        private static readonly Dictionary<WindowID, string> WindowPrefabs = new Dictionary<WindowID, string>
        {
            { WindowID.WindowID_Home, "UIHomeWindow" },
            { WindowID.WindowID_Map, "UIMapWindow" },
            { WindowID.WindowID_Game_QuickHit, "UIQuickHitWindow" },
            { WindowID.WindowID_Game_LuckySpin, "UILuckySpinWindow" },
            { WindowID.WindowID_Game_Slot, "UISlotWindow" },
            { WindowID.WindowID_Get_Coins, "UIGetCoinsWindow" },
            { WindowID.WindowID_Get_More, "UIGetMoreWindow" },
            { WindowID.WindowID_Cash_Spin, "UICashSpinWindow" },
            { WindowID.WindowID_Wallet, "UIWalletWindow" },
            { WindowID.WindowID_Guide, "UIGuideWindow" },
            { WindowID.WindowID_Setting, "UISettingWindow" },
            { WindowID.WindowID_RewardX2, "UIRewardX2Window" },
            { WindowID.WindowID_NormalBoxUnlock, "UINormalBoxUnlockWindow" },
            { WindowID.WindowID_NegativeBoxUnlock, "UINegativeBoxUnlockWindow" },
            { WindowID.WindowID_BigWin, "UIBigWinWindow" },
            { WindowID.WindowID_Debug, "UIDebugWindow" },
            { WindowID.WindowID_Game_BSK, "UIBSKWindow" },
            { WindowID.WindowID_GiftGrabMain, "UIGiftGrabMainWindow" },
            { WindowID.WindowID_RateUs, "UIRateUsWindow" },
            { WindowID.WindowID_GiftGrabBadLuck, "UIGiftGrabBadLuckWindow" },
            { WindowID.WindowID_GiftGrabGiveUp, "UIGiftGrabGiveUpWindow" },
            { WindowID.WindowID_GiftGrabYouWon, "UIGiftGrabYouWonWindow" },
            { WindowID.WindowID_GiftGrabStartGrab, "UIGiftGrabStartGrabWindow" },
            { WindowID.WindowID_GiftGrabLoseReward, "UIGiftGrabLoseRewardWindow" },
        };

        /// <summary>One step of the back navigation: the window shown and the windows it hid.</summary>
        private class NavigationData
        {
            public WindowID hideTargetWindow;
            public List<WindowID> backShowTargets;
        }

        private static UICenterMasterManager instance;

        public static UICenterMasterManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<UICenterMasterManager>();
                    if (instance == null)
                    {
                        instance = new GameObject("UIRoot").AddComponent<UICenterMasterManager>();
                        instance.gameObject.AddComponent<UIController>();
                    }
                }
                return instance;
            }
        }

        private readonly Dictionary<WindowID, UIWindowBase> allWindows = new Dictionary<WindowID, UIWindowBase>();
        private readonly List<NavigationData> backSequence = new List<NavigationData>();

        public UIWindowBase GetGameWindow(WindowID id)
        {
            UIWindowBase window;
            return allWindows.TryGetValue(id, out window) && window != null ? window : null;
        }

        private bool IsShown(WindowID id)
        {
            UIWindowBase window = GetGameWindow(id);
            return window != null && window.isShown;
        }

        /// <summary>
        /// Shows the window, making it first if it is not kept, and returns it. HideOtherWindow
        /// hides the other shown windows but the fixed ones, DestoryOtherWindow destroys them.
        /// </summary>
        public UIWindowBase ShowWindow(WindowID id, ShowWindowData showData = null)
        {
            UIWindowBase window = GetGameWindow(id) ?? MakeWindow(id);
            if (window == null)
            {
                return null;
            }

            WindowCoreData core = window.windowData;
            if (core.forceClearNavigation)
            {
                backSequence.Clear();
            }

            List<WindowID> others = allWindows.Keys
                .Where(other => other != id && IsShown(other) && allWindows[other].windowData.windowType != UIWindowType.Fixed)
                .ToList();
            List<WindowID> hidden = new List<WindowID>();
            if (core.showMode == UIWindowShowMode.HideOtherWindow)
            {
                foreach (WindowID other in others)
                {
                    allWindows[other].HideWindow();
                    hidden.Add(other);
                }
            }
            else if (core.showMode == UIWindowShowMode.DestoryOtherWindow)
            {
                foreach (WindowID other in others)
                {
                    DestroyWindow(other);
                }
                backSequence.Clear();
            }

            if (core.navigationMode == UIWindowNavigationMode.NormalNavigation)
            {
                backSequence.RemoveAll(step => step.hideTargetWindow == id);
                backSequence.Add(new NavigationData { hideTargetWindow = id, backShowTargets = hidden });
            }

            window.transform.SetAsLastSibling();
            window.ShowWindow(showData != null ? showData.contextData : null);
            return window;
        }

        private UIWindowBase MakeWindow(WindowID id)
        {
            string prefabName;
            if (!WindowPrefabs.TryGetValue(id, out prefabName))
            {
                Debug.LogError("UICenterMasterManager: no window for " + id);
                return null;
            }
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/" + prefabName), transform);
            go.name = prefabName;
            UIWindowBase window = go.GetComponent<UIWindowBase>();
            allWindows[id] = window;
            return window;
        }

        public void HideWindow(WindowID id, Action onComplete = null)
        {
            if (IsShown(id))
            {
                allWindows[id].HideWindow();
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>Hides and destroys the window and drops it from the back navigation.</summary>
        public void CloseWindow(WindowID id)
        {
            if (backSequence.Count > 1 && backSequence[backSequence.Count - 1].hideTargetWindow == id)
            {
                PopNavigationWindow();
            }
            backSequence.RemoveAll(step => step.hideTargetWindow == id);
            DestroyWindow(id);
        }

        private void DestroyWindow(WindowID id)
        {
            UIWindowBase window = GetGameWindow(id);
            allWindows.Remove(id);
            if (window != null)
            {
                window.HideWindowDirectly();
                Destroy(window.gameObject);
            }
        }

        /// <summary>
        /// Goes back one step: hides the last navigation window and shows again the windows it
        /// hid. The first step is the root (the window that cleared the navigation) and stays.
        /// </summary>
        public bool PopNavigationWindow(Action onComplete = null)
        {
            if (backSequence.Count <= 1)
            {
                return false;
            }
            NavigationData step = backSequence[backSequence.Count - 1];
            backSequence.RemoveAt(backSequence.Count - 1);
            HideWindow(step.hideTargetWindow);
            foreach (WindowID back in step.backShowTargets)
            {
                UIWindowBase window = GetGameWindow(back);
                if (window != null && !window.isShown)
                {
                    window.ShowWindow();
                }
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }

        /// <summary>The window the back key would close: the last navigation window, if shown.</summary>
        public UIWindowBase GetNavigationTopWindow()
        {
            if (backSequence.Count <= 1)
            {
                return null;
            }
            UIWindowBase window = GetGameWindow(backSequence[backSequence.Count - 1].hideTargetWindow);
            return window != null && window.isShown ? window : null;
        }
    }
}
