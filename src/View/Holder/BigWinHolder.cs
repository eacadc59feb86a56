using UnityEngine;
using View.Button;
using View.Data;

namespace View.Holder
{
	/// <summary>
	/// Only holds references to the close button and the reward bar.
	/// </summary>
	public class BigWinHolder : MonoBehaviour
	{
		public LoadingButton CloseButton;
		public RewardBar RewardBar;
	}
}
