using NorsaRia.Scripts.View.Wallet;
using UnityEngine;

namespace View.Holder
{
	/// <summary>
	/// Shows a redeemed card's worth, currency and claim code.
	/// </summary>
	public class CompleteCardHolder : BaseCardHolder
	{
		public UILabel codeLabel;

		private void Start()
		{
			worthLabel.text = _RedeemedCard.worth;
			currencyLabel.text =currencyDesc;
			codeLabel.text = _RedeemedCard.claim_code;
    }

    /// <summary>
    /// Hands the claim code to the app bridge, which puts it on the clipboard.
    /// </summary>
    public void CopyTextToClipboard()
    {
      GiftCore.General.AppUnityBridge.Instance._CopyTextToClipboard(_RedeemedCard.claim_code);
    }
	}
}
