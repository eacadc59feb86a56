/*
 * Debug window that hides other windows while shown. Start wires the back button to pop and
 * destroy the window, and three objects to launch-control calls that switch the user type by a
 * one-letter code or delete the user.
 */
using NorsaRia.Scripts;
using GiftUtils;
using BaseCore.Singleton;
using UnityEngine;
using UIFrameWork;
using UIFrameWork.Model;

namespace View.Window
{
    public class UIDebugWindow : UIWindowBase
    {
        public GameObject ChangeToMoney, ChangeToGood, DeleteUser;
        public Widget.GameButton backButton;
       
        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Debug;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
        }

        // Use this for initialization
        void Start()
        {
            backButton.doWhenButtonClick = () =>
            {
                UICenterMasterManager.Instance.PopNavigationWindow(null);
                NGUITools.Destroy(this.gameObject);
            };

            // The handlers are assigned with =, so they replace any earlier onClick on these
            // objects instead of adding to it.
            UIEventListener.Get(ChangeToMoney).onClick = (GameObject o) =>
            {
                GiftAppLaunchControl.Instance.ChangeUserTypeInDebugMode("m");
            };

            UIEventListener.Get(ChangeToGood).onClick = (GameObject o) =>
            {
                GiftAppLaunchControl.Instance.ChangeUserTypeInDebugMode("g");
            };

            UIEventListener.Get(DeleteUser).onClick = (GameObject o) =>
            {
                GiftAppLaunchControl.Instance.DeleteUser();
            };
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            // Unlike the pop-ups around it, this window uses the HideOtherWindow show mode with
            // normal navigation.
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }
    }
}
