/*
 * The settings window. Start binds the feedback item and shows a banner ad tagged "setting", which
 * OnDestroy hides again. Start also prepares a hidden debug entry. A double click on the window
 * unlocks debug mode and stores a "debug_mode" PlayerPrefs key, so later openings enable it
 * straight away. The block itself appears only when the remote config's debug switch is on.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using NorsaRia.Scripts;
using UnityEngine;
using UnityEngine.Assertions;
using PRIROLIO.Scripts.BigInt;
using PRIROLIO.Scripts.UI;
using PRIROLIO.Scripts.UI.Ball;
using BSKCore;
using BSKUtil;
using Widget;
using UnityEngine.UI;
using GiftCore.General;
using BSKData;
using BaseCore.Singleton;
using PRIROLIO.Scripts.Pool;
using PRIROLIOSdkUtil;
using Facebook.Unity;
using NorsaRia.Add.Scripts;
using Module.User;
using UnityEngine.SceneManagement;

namespace PRIROLIO.Scripts.UI
{
	public class HomeSettingView : MonoBehaviour
	{
		private  Dictionary<string, GameObject> _allObjects;
		public  GameObject DebugBlock;
		
		public void BackClick()
		{
			BSKUtil.WindowUtil.CloseWindow(gameObject);
		}

		private void Awake()
		{
			_allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
		}
		
		void Start()
		{
			_allObjects["FeedBackItem"].GetComponent<BSKEventListener>().onClick = OnClick;
			
			MonoSingleton<GiftNativeAdsBridge>.Instance._ShowPlayerBannerAd("setting");
			// Only the key's presence is checked; its stored value is ignored.
			if (PlayerPrefs.HasKey("debug_mode"))
			{
				ActiveDebugMode();
			}
			else
			{
				var doubleClick = gameObject.AddComponent<DoubleClickEvent>();
				doubleClick.triggerAction = () =>
				{
					PlayerPrefs.SetInt("debug_mode" , 1);
					// Saving at once writes the key to storage now, rather than waiting for
					// Unity's own save when the app quits.
					PlayerPrefs.Save();
					ActiveDebugMode();
				};
			}
		}

		private void ActiveDebugMode()
		{
			// With the remote switch off, the key stays stored but the block remains hidden; it
			// appears at a later Start once the switch is on.
			if (!GameManager.getInstance().RemoteConfig.switchers_config.has_debug_function)                                         return;
			DebugBlock.SetActive(true);
			DebugBlock.GetComponent<BSKEventListener>().onClick = o =>
			{
				WindowUtil.ShowPopUpWindow("HomeDebugView");
			};
		}

		private void OnClick(GameObject go)
		{
			MonoSingleton<AppUnityBridge>.Instance.Feedback();
		}

		private void OnDestroy()
		{
			MonoSingleton<GiftNativeAdsBridge>.Instance._HidePlayerBannerAd();
		}
	}
}
