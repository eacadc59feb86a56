using UnityEngine;
using View.Wallet;

namespace View.Holder
{
    /// <summary>
    /// Shows the card's worth and currency description once in Start, with no other behaviour.
    /// </summary>
    public class RejectedCardHolder : BaseCardHolder
    {
        private void Start()
        {
            worthLabel.text = _RedeemedCard.worth;
            currencyLabel.text = currencyDesc;
        }
    }
}
