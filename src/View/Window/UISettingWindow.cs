/*
 * Settings screen. Start restores the music toggle from the saved "open_bgm" value and wires
 * feedback and a hidden debug entry. OnBgmToggleChanged saves each change and applies it to the
 * audio controller. A double click saves "debug_mode" to unlock the debug entry, and later opens
 * enable it directly if the remote switch allows debug functions.
 */
using NorsaRia.Scripts;
using GiftUtils;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using Widget;

namespace View.Window
{
    public class UISettingWindow : UIWindowBase
    {
        private float closeValue;
        private float openValue;
        private bool isBgmOpen;

        public GameObject Feedback;
        public UIToggle bgmToggle;
        public GameObject DebugBlock;

        public UISettingWindow()
        {

        }

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Setting;
        }

        void Start()
        {
            UIEventListener.Get(Feedback).onClick = obj => 
            {
                BaseCore.Singleton.MonoSingleton<GiftCore.General.AppUnityBridge>.Instance.Feedback();
            };

            // No saved value means music on; a saved 1 means on, and any other value off.
            if (PlayerPrefs.HasKey("open_bgm"))
            {
                var openBgm = PlayerPrefs.GetInt("open_bgm");
                bgmToggle.value = openBgm == 1 ? true : false;
            }
            else
            {
                bgmToggle.value = true;
            }
            // Only the key's presence counts, not its value.
            if (PlayerPrefs.HasKey("debug_mode"))
            {
                ActiveDebugMode();
            }
            else
            {
                var doubleClick = gameObject.AddComponent<DoubleClickEvent>();
                doubleClick.triggerAction = () =>
                {
                    PlayerPrefs.SetInt("debug_mode", 1);
                    PlayerPrefs.Save();
                    ActiveDebugMode();
                };
            }
        }

        private void ActiveDebugMode()
        {
            // The saved key alone is not enough: with the remote switch off, the debug block stays
            // hidden.
            if (!GameManager.getInstance().RemoteConfig.switchers_config.has_debug_function)
            {
                return;
            }
            DebugBlock.SetActive(true);
            UIEventListener.Get(DebugBlock).onClick = obj => 
            {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Debug);
            };
        }

        public void OnBgmToggleChanged(UIToggle bgmToggle)
        {
            // Turning music on resumes a loaded track, or starts "BGM" if none is ready. The
            // choice is saved as 1 or 0 for the next Start.
            if (bgmToggle.value)
            {
                PlayerPrefs.SetInt("open_bgm", 1);
                if (AudioController.Instance.isBGMReady())
                {
                    AudioController.Instance.BGMResume();
                }
                else
                {
                    AudioController.Instance.BGMPlay("BGM");
                }
            }
            else
            {
                PlayerPrefs.SetInt("open_bgm", 0);
                AudioController.Instance.BGMPause();
            }
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public void onBackPressed()
        {
            UICenterMasterManager.Instance.PopNavigationWindow();
            NGUITools.Destroy(gameObject);
        }
    }
}
