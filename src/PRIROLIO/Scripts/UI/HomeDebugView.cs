using BaseCore.Singleton;
using UnityEngine;
using UnityEngine.UI;
using PRIROLIOCore;
using GiftCore.General;
using PRIROLIOData;
using UnityEngine.Assertions;

namespace PRIROLIO.Scripts.UI
{
	/// <summary>
	/// Debug panel: each button changes the user type or deletes the user through the launch
	/// control.
	/// </summary>
	public class HomeDebugView : MonoBehaviour
	{
		public GameObject closeButton;
		public GameObject changeToMoney;
		public GameObject changeToGood;
		public GameObject deleteUser;

		public void BackClick()
		{
			PRIROLIOUtil.WindowUtil.CloseWindow(gameObject);
		}

		private void Start()
		{
			// "m" and "g" are passed through unchanged to the launch control.
			changeToMoney.GetComponent<PRIROLIOEventListener>().onClick = o => MonoSingleton<GiftAppLaunchControl>.Instance.ChangeUserTypeInDebugMode("m");
			changeToGood.GetComponent<PRIROLIOEventListener>().onClick  = o => MonoSingleton<GiftAppLaunchControl>.Instance.ChangeUserTypeInDebugMode("g");
			deleteUser.GetComponent<PRIROLIOEventListener>().onClick    = o => MonoSingleton<GiftAppLaunchControl>.Instance.DeleteUser();
		}
	}
}
