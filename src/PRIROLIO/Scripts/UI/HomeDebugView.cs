/*
 * A debug popup. Start binds three buttons to the app launch controller: two switch the user type
 * using one-letter codes, and one deletes the user. BackClick closes the window. Each button must
 * already carry a BSKEventListener, because Start fetches it with GetComponent and does not add
 * one.
 */
using BaseCore.Singleton;
using UnityEngine;
using UnityEngine.UI;
using BSKCore;
using GiftCore.General;
using BSKData;
using UnityEngine.Assertions;

namespace PRIROLIO.Scripts.UI
{
	public class HomeDebugView : MonoBehaviour
	{
		public GameObject closeButton;
		public GameObject changeToMoney;
		public GameObject changeToGood;
		public GameObject deleteUser;

		public void BackClick()
		{
			BSKUtil.WindowUtil.CloseWindow(gameObject);
		}

		private void Start()
		{
			changeToMoney.GetComponent<BSKEventListener>().onClick = o => MonoSingleton<GiftAppLaunchControl>.Instance.ChangeUserTypeInDebugMode("m");
			changeToGood.GetComponent<BSKEventListener>().onClick  = o => MonoSingleton<GiftAppLaunchControl>.Instance.ChangeUserTypeInDebugMode("g");
			deleteUser.GetComponent<BSKEventListener>().onClick    = o => MonoSingleton<GiftAppLaunchControl>.Instance.DeleteUser();
		}
	}
}
