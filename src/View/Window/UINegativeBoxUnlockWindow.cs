/*
 * Pop-up that offers a bonus chest's flat reward for watching a video. ShowWindow fills the label
 * and wires the unlock button from a DataBonusChestUnlock, and the close button just pops the
 * window.
 */
using UIFrameWork;
using UnityEngine;
using View.Data;

namespace View.Window
{
    /// <summary>
    /// 负面Box解锁
    /// </summary>
    public class UINegativeBoxUnlockWindow : UIWindowBase
    {
        public UILabel RewardLabel;
        public UIButton UnlockBtn;

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_NegativeBoxUnlock;
        }

        public override void InitWindowOnAwake()
        {
            base.InitWindowOnAwake();
            InitWindowCoreData();

        }

        protected override void InitWindowCoreData()
        {
            base.InitWindowCoreData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }

        public override void ShowWindow(UIFrameWork.Model.BaseWindowContextData contextData = null)
        {
            base.ShowWindow(contextData);
            // A context that is not DataBonusChestUnlock leaves the previous label and button as
            // they were.
            var showData = contextData as DataBonusChestUnlock;
            if (showData == null)
            {
                return;
            }
            // Shows the reward with a plus sign, e.g. reward 50 reads "+50".
            RewardLabel.text = "+" + showData.reward;
            // The button is clickable only when the video is ready. Only then does it get the
            // punch animation, sized by the negative height of the button's sprite.
            UnlockBtn.isEnabled = showData.videoIsReady;
            // The last show's unlock callback is dropped, so one click unlocks this chest once.
            UnlockBtn.onClick.Clear();
            UnlockBtn.onClick.Add(new EventDelegate(showData.unlockCallback));
            if (UnlockBtn.isEnabled)
            {
                GiftUtils.AnimationUtils.GetBtnPunchAnim(UnlockBtn.transform,
                    UnlockBtn.transform.localPosition.y, -UnlockBtn.GetComponent<UISprite>().height);
            }
        }

        public void OnCloseClick()
        {
            UICenterMasterManager.Instance.PopNavigationWindow();
        }
    }
}
