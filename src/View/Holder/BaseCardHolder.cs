/*
 * Shared fields for holders showing a redeemed card; each subclass fills the labels in its own
 * Start.
 */
using Module.Wallet;
using UnityEngine;

namespace View.Holder
{
    public class BaseCardHolder : MonoBehaviour
    {
        public UILabel worthLabel;
        public UILabel currencyLabel;
        [HideInInspector] public string currencyDesc;
        [HideInInspector] public RedeemedCard _RedeemedCard;
    }
}
