/*
 * Pop-up that tells the player how many stars the Daily Bonus needs. ShowWindow keeps the optional
 * action from a DataGetMoreInfo context and builds the text from the maximum star count.
 */
using NorsaRia.Scripts;
using UIFrameWork;
using UIFrameWork.Model;

namespace View.Window
{
    public class UIGetMoreWindow : UIWindowBase
    {
        public UIButton UiButton;
        private System.Action _action;

        public UILabel Desc;


        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_Get_More;
        }

        /// <summary>
        /// Pops navigation, runs the stored action if one is set (in the cash spin flow, the
        /// wheel's own closeWindow), then destroys this window immediately.
        /// </summary>
        public void closeWindow()
        {
            UICenterMasterManager.Instance.PopNavigationWindow(null);
            if (_action != null)
            {
                _action();
            }
            NGUITools.DestroyImmediate(this.gameObject);
        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();
        }

        public override void ShowWindow(BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            var dataInfo = contextData as Data.DataGetMoreInfo;
            if (dataInfo != null)
            {
                _action = dataInfo.action;
            }
            // With a maximum of 5 stars, the label reads "x5 for Daily Bonus.".
            Desc.text = string.Format("x{0} for Daily Bonus.", GameManager.getInstance().MaxStarCount);
        }
    }
}
