/*
 * Pop-up for unlocking a gold or silver bonus chest. ShowWindow picks the background by box type,
 * shows a reward range, and wires the unlock button to the context's callback. The button is
 * enabled only when a video is ready.
 */
using UIFrameWork;
using UnityEngine;
using View.Data;

namespace View.Window
{
    /// <summary>
    /// 正面Box解锁
    /// </summary>
    public class UINormalBoxUnlockWindow : UIWindowBase
    {
        public UILabel RewardLabel;
        public UIButton UnlockBtn;
        public UISprite Bg;

        protected override void SetWindowId()
        {
            ID = WindowID.WindowID_NormalBoxUnlock;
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
            var showData = contextData as DataBonusChestUnlock;
            if (showData == null)
            {
                return;
            }
            // Any type other than Gold gets the silver background.
            if (showData.BoxType == DataBonusChestUnlock.BonusChestUnlockType.Gold)
            {
                Bg.spriteName = "goldenBg@3x";
            }
            else
            {
                Bg.spriteName = "silveryBg@3x";
            }
            // The range runs from 0.9 to 5 times the reward, each raised to a hundred: reward 300
            // gives 270 and 1500, shown as "300-1600".
            RewardLabel.text = AdjustRewardShow(showData.reward, 0.9f) + "-" + AdjustRewardShow(showData.reward, 5f);
            UnlockBtn.isEnabled = showData.videoIsReady;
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

        /// <summary>
        /// Adds the gap to the next multiple of 100, e.g. 270 + 30 = 300. A value already on a
        /// hundred moves a full step, so 1500 becomes 1600.
        /// </summary>
        private float AdjustRewardShow(int reward, float multiple)
        {
            float adjustReward = reward * multiple;
            return adjustReward + (100 - (adjustReward % 100));//下一个整百数
        }
    }
}
