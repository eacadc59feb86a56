/*
 * Pop-up window whose only action, onBtnClick, pops it off the navigation stack.
 */
using BaseCore.Manager.AudioManager;
using GCGame.Table;
using GiftClient;
using UIFrameWork;

namespace View.Window
{
    public class UIRewardX2Window : UIWindowBase
    {
        public UIRewardX2Window()
        {

        }


        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_RewardX2;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();

        }

        /// <summary>
        /// Registered as a pop-up with show mode DoNothing and normal navigation, the same settings
        /// as the other pop-ups here.
        /// </summary>
        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }
        public void onBtnClick()
        {
            UICenterMasterManager.Instance.PopNavigationWindow();
        }
    }
}
