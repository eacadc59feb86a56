using UnityEngine;

namespace NorsaRia.Scripts
{
    /// <summary>
    /// The coins of the user, and how far they go toward the first gift card of the wallet.
    /// </summary>
    public class TitleBar : MonoBehaviour
    {
        public UILabel CoinsLabel;
        public UIProgressBar ExpProgress;

        private void Update()
        {
            GameManager gameManager = GameManager.getInstance();
            CoinsLabel.text = gameManager.Coins.ToString();
            var wallet = gameManager.WalletData;
            ExpProgress.value = wallet != null && wallet.card_list != null && wallet.card_list.Count > 0
                ? gameManager.Coins / wallet.card_list[0].price
                : 0;
        }
    }
}
