/*
 * Routes analytics and utility calls from the game to the native side: each method may log its
 * inputs, then passes a method name and an argument array to _platformHelper.CallNative. On Awake
 * it installs OnEvent as the event sink of four event-helper singletons, so the events they raise
 * reach native through the same path. _OnUnityEvent works the other way: it parses a JSON event
 * and forwards it to Facebook app events. Two small classes hold the local reminder type ids,
 * their description templates and the shape of the reminder payload.
 */
using GiftClient;
using GiftCore;
using GiftCore.General;
using GiftCore.Launch;
using SylaLio.GiftAds;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace GiftCore.General
{
    public class AppUnityBridge : BaseBridge<AppUnityBridge>
    {
		protected override void DoInitOnAwake()
		{
			// Each helper gets its own delegate type wrapping the same OnEvent method.
			// Gift3LaunchEventHelper skips logging while its EventLogger is null, so this wiring
			// must happen before launch events are raised.
			Singleton<GiftNetworkEventHelper>.Instance.EventLogger = new GiftClient.LogNetworkEvent(OnEvent);
			Singleton<Gift3AdsShowEventHelper>.Instance.EventLogger = new LogNetworkEvent(OnEvent);
			Singleton<Gift3LaunchEventHelper>.Instance.EventLogger = new LogLaunchEvent(OnEvent);
			Singleton<SSInternalEventHelper>.Instance.EventLogger = new Action<string, string, string>(OnEvent);
		}

		protected override string getBridgeName()
		{
			return "com.examplestudio.bridge.AppUnityBridge";
		}

		/// <summary>
		/// Common sink for event triples; the log line and the native call carry the same three
		/// strings in the same order.
		/// </summary>
		public void OnEvent(string eventID, string key, string value)
		{
			Debug.Log(string.Concat(new string[]
			{
				"UmengEventID:",
				eventID,
				",key:",
				key,
				",value:",
				value
			}));
			_platformHelper.CallNative("onEvent", new object[]
			{
				eventID,
				key,
				value
			});
		}

		public void onStartGameLevel(string level)
		{
			Debug.Log("onStartGameLevel:" + level);
			_platformHelper.CallNative("onStartGameLevel", new object[]
			{
				level
			});
		}

		public void onFinishGameLevel(string level)
		{
			Debug.Log("onFinishGameLevel:" + level);
			_platformHelper.CallNative("onFinishGameLevel", new object[]
			{
				level
			});
		}

		public void onFailGameLevel(string level)
		{
			Debug.Log("onFailGameLevel:" + level);
			_platformHelper.CallNative("onFailGameLevel", new object[]
			{
				level
			});
		}

		public void onGameBuy(string item, int number, double price)
		{
			Debug.Log(string.Concat(new object[]
			{
				"onGameBuy:item:",
				item,
				",number:",
				number,
				",price:",
				price
			}));
			// number and price are turned into strings with ToString, which uses the current
			// culture, so 2.5 may become "2,5" on some locales.
			_platformHelper.CallNative("onGameBuy", new object[]
			{
				item,
				number.ToString(),
				price.ToString()
			});
		}

		public void onGameUse(string item, int number, double price)
		{
			Debug.Log(string.Concat(new object[]
			{
				"onGameUse:item:",
				item,
				",number:",
				number,
				",price:",
				price
			}));
			_platformHelper.CallNative("onGameUse", new object[]
			{
				item,
				number.ToString(),
				price.ToString()
			});
		}

		public void onGamePay(double money, double coin, int source)
		{
			Debug.Log(string.Concat(new object[]
			{
				"onGamePay:money:",
				money,
				",coin:",
				coin,
				",source:",
				source
			}));
			_platformHelper.CallNative("onGamePay", new object[]
			{
				money.ToString(),
				coin.ToString(),
				source.ToString()
			});
		}

		/// <summary>
		/// num and item default to 0 and null. The native arguments go in the order item, num,
		/// price, trigger, which differs from the parameter order. A null item is sent as null even
		/// though the log prints "null".
		/// </summary>
		public void onGameBonus(double price, int trigger, int num = 0, string item = null)
		{
			Debug.Log(string.Concat(new object[]
			{
				"onGameBonus:price:",
				price,
				",trigger:",
				trigger,
				",num:",
				num,
				",item:",
				item ?? "null"
			}));
			_platformHelper.CallNative("onGameBonus", new object[]
			{
				item,
				num.ToString(),
				price.ToString(),
				trigger.ToString()
			});
		}

		public void _OnUnityEvent(string param)
		{
			// Expects a JSON object with event_id, event_key and event_value entries. The
			// key/value pair becomes a single-entry parameter dictionary, and no value to sum is
			// passed.
			JsonData jsonData = JsonMapper.ToObject(param);
			string eventId = jsonData["event_id"].ToString();
			string key = jsonData["event_key"].ToString();
			string value = jsonData["event_value"].ToString();
			Debug.Log("FBEventID:" + eventId + ",key:" + key + ",value:" + value);
			float? valueToSum = null;
			Facebook.Unity.FB.LogAppEvent(eventId, valueToSum, new Dictionary<string, object>
			{
				{
					key,
					value
				}
			});
		}

		public void reportError(string error)
		{
			_platformHelper.CallNative("reportError", new object[]
			{
				error
			});
		}

		public void _ShowRateUs()
		{
			Debug.Log("[sent to native :] show rate us");
			_platformHelper.CallNative("showRateUs");
		}

		public void _CopyTextToClipboard(string text)
		{
			_platformHelper.CallNative("copyTextToClipboard", new object[]
			{
				text
			});
		}

		public void DeviceShake()
		{
			_platformHelper.CallNative("deviceShake");
		}

		public void Feedback()
		{
			_platformHelper.CallNative("feedback");
		}

		public void RemindLocalNotify(string notifyInfo)
		{
			Debug.Log("RemindLocalNotify:" + notifyInfo);
			_platformHelper.CallNative("remindLocalNotify", new object[]
			{
				notifyInfo
			});
		}

		public void showToast(string toast)
		{
			_platformHelper.CallNative("showToast", new object[]
			{
				toast
			});
		}

		public void Exit()
		{
			_platformHelper.CallNative("Exit");
		}
    }

	/// <summary>
	/// Each remind type id has a matching description template, and each template keeps a literal
	/// {} marker.
	/// </summary>
	public class RemindLocalNotifyConstant
	{
		public static readonly string type_chest_full = "chest_full";
		public static readonly string type_forget_open_chest = "forget_open_chest";
		public static readonly string type_forget_open_chest_desc = "You forgot to open your {} chest!";
		public static readonly string type_chest_full_desc = "Your {} chest is ready now, open to get your money now!";
	}

	public class RemindLocalNotifyInfo
	{
		public string remind_type;
		public long time;
		public string desc;
	}
}
