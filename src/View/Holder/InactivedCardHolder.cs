using Module;
using Module.Wallet;
using UnityEngine;
using View.Data;

namespace View.Holder
{
    public class InactivedCardHolder : MonoBehaviour
    {
        [HideInInspector] public CardItem CardItem;
        public UILabel worthLabel;
        public UILabel currencyLabel;
        [HideInInspector] public string currencyDesc;

        /// <summary>
        /// CardItem must be assigned before Start runs.
        /// </summary>
        private void Start()
        {
          worthLabel.text = CardItem.worth;
          currencyLabel.text =currencyDesc;
        }
    }
}
