/*
 * Hosts the main Gift Grab pop-up and exposes hooks for other code. Public wrappers expose the
 * base class's network loading indicator, and closing pops navigation before destroying the
 * object. AfterGetAllReward forwards whether a card reward was received to _AfterGetAllReward when
 * a callback is set.
 */
using Singleton;
using System;
using UIFrameWork;
using UIFrameWork.Model;
using View.Window;

namespace View.Window
{
	public class UIGiftGrabMainWindow : UIWindowBase
	{
		public Action<bool> _AfterGetAllReward;
		protected override void SetWindowId()
		{
			this.ID = WindowID.WindowID_GiftGrabMain;
		}

		public void closeWindow()
		{
			UICenterMasterManager.Instance.PopNavigationWindow(null);
			NGUITools.DestroyImmediate(base.gameObject);
		}

		/// <summary>
		/// Unlike the other Gift Grab pop-ups, showMode is not set here, so it keeps whatever the
		/// base class assigns.
		/// </summary>
		protected override void InitWindowCoreData()
		{
			base.InitWindowCoreData();
			this.windowData.windowType = UIWindowType.PopUp;
			this.windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
		}

		public override void InitWindowOnAwake()
		{
			base.InitWindowOnAwake();
			this.InitWindowCoreData();
		}

		public override void ShowWindow(BaseWindowContextData contextData = null)
		{
			base.ShowWindow(contextData);
		}

		public void ShowNetworkLoad()
		{
			ShowNetworkLoading();
		}

		public void HideNetworkLoad()
		{
			HideNetworkLoading();
		}

		public void AfterGetAllReward(bool hasCardReward)
		{
			if (_AfterGetAllReward != null)
			{
				_AfterGetAllReward(hasCardReward);
			}
		}
	}
}
