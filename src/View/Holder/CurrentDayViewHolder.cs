/*
 * Shows the current day's panel: day number, stars, cover and maximum reward, filled from dayInfo
 * in Start. On each enable it refreshes the stars and starts a punch animation on the object named
 * "Entry", which is killed on disable. enterMap announces the map window and opens it with this
 * day's info and the close callback.
 */
using NorsaRia.Scripts;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using View.Map;
using DG.Tweening;
using GiftUtils;
using Module;
using UIFrameWork;

namespace View.Holder
{
	/// <summary>
	/// 当前拆红包的面板。里面包括当前进度，奖励总和。
	/// </summary>
	public class CurrentDayViewHolder : MonoBehaviour
	{
		/// <summary>
		/// OnEnable reads it, and on first activation OnEnable runs before Start, so it must be set
		/// before the object is activated.
		/// </summary>
		[HideInInspector]
		public DayInfo dayInfo;
		public UILabel dayNumber;
		public UILabel rate;
		public UILabel maxReward;
		[HideInInspector]
		public System.Action<bool, bool> doWhenMapWindowClosed;

		public UISprite cover;
		public GameObject finishedTag;

		/// <summary>
		/// Holds the sequence made on the latest enable so OnDisable can stop it.
		/// </summary>
		private Sequence _EnterBtnAnimSequence;

		private void Start() 
		{
			dayNumber.text = dayInfo.day.ToString();
			RefreshStarsLabel();
			cover.spriteName = ResUtils.getDayCoverNameByIndex(dayInfo.day);
			maxReward.text = string.Format("Estimated income up to {0}",dayInfo.max_reward);
		}
		
		private void RefreshStarsLabel()
		{
			rate.text = dayInfo.collected_star + "/" + dayInfo.star_count;
		}

		void OnEnable()
		{
			RefreshStarsLabel();
			
			// GameObject.Find finds only active objects, so an active "Entry" with a UISprite must
			// exist at this point.
			Transform entry = GameObject.Find("Entry").transform;
			// Passes Entry's current y and its negated sprite height.
			_EnterBtnAnimSequence = entry.GetBtnPunchAnim(entry.localPosition.y, -entry.GetComponent<UISprite>().height);
		}

		void OnDisable()
		{
			// Kills the sequence, as each enable makes a new one.
			if (_EnterBtnAnimSequence != null)
			{
				_EnterBtnAnimSequence.Kill();
			}
		}

		public void ShowFinishedTag()
		{
			AudioController.Instance.SoundPlay("stamp");
			finishedTag.SetActive(true);
		}
		
		public void enterMap()
		{
			Singleton<NotificationController>.Instance.SendNotification((uint) MSG.MAPWINDOW_POPIN);
			// The map window gets dayInfo and doWhenMapWindowClosed inside a StartDataHomeWindow.
			UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Map, new ShowWindowData()
			{
				contextData = new StartDataHomeWindow()
				{
					DayInfo =dayInfo,
					doWhenMapWindowClosed = doWhenMapWindowClosed
				}
			});
		}
	}
}
