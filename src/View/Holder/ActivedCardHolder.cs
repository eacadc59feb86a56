/*
 * Shows a gift card's price progress against the player's coins and handles its claim button. In
 * Start, the coin count against the price sets the button sprite, the "coins/needed" label and the
 * progress bar. A click reads the coins again: if they are enough, doClaim runs, a
 * ClaimCardRequest goes to Gift3Bridge, and the response is passed with this holder to
 * doWhenClaimed; otherwise the button squeezes and the no-wallet bar shakes. Every click then
 * sends CLAIM_TO_GOOGLE_RE_PLAY. CardItem, cardType, currency and currencyDesc must be set before
 * Start.
 */
using System;
using DG.Tweening;
using Bridge.Data;
using GiftCore;
using GiftUtils;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using Module;
using Module.Wallet;
using UnityEngine;
using View.Data;

namespace View.Holder
{
    public class ActivedCardHolder : MonoBehaviour
    {
        [HideInInspector] public CardItem CardItem;
        public GameObject claimButton;
        public UILabel progressValue;
        public UIProgressBar ProgressBar;
        public UILabel worthLabel;
        public UILabel currencyLabel;
        [HideInInspector] public string currency;
        [HideInInspector] public string cardType;
        [HideInInspector] public string currencyDesc;
        public Action<PlatformResponse, ActivedCardHolder> doWhenClaimed;
        public Action doClaim;
        private Transform _noWalletTitleBar;
        private Vector3 _NowalletTitleBarOriginPosition;

        void Start()
        {
            int coins = GameManager.getInstance().Coins;
            // The price as an int from NumberUtils.float2Int; it is used for the comparison and
            // the label.
            int needed = NumberUtils.float2Int(CardItem.price);
            var canGetCard = coins >= needed;
            claimButton.GetComponent<UISprite>().spriteName = canGetCard ? "btn_tap_to_continue" : "btnClaim2@3x";
            progressValue.text = (coins + "/" + needed);
            // The bar divides by the raw CardItem.price, not by needed.
            ProgressBar.value = coins / CardItem.price;
            worthLabel.text = CardItem.worth;
            currencyLabel.text = currencyDesc;
            // The origin is stored once so each shake can put the bar back there.
            _noWalletTitleBar = transform.Find("NoWalletTitleBar").transform;
            _NowalletTitleBarOriginPosition = _noWalletTitleBar.localPosition;
        }

        public void onClaimButtonClicked()
        {
            // Coins are read again at click time, so any balance change since Start is used.
            int coins = GameManager.getInstance().Coins;
            int needed = NumberUtils.float2Int(CardItem.price);
            var canGetCard = coins >= needed;
            if (canGetCard)
            {
                // Runs before the request is sent, not after the response.
                if(doClaim != null)
                    doClaim();
                
                ClaimCardRequest cardInfo = new ClaimCardRequest
                {
                    card_type = cardType,
                    currency = currency,
                    worth = CardItem.worth
                };
                Gift3Bridge.Instance.claimCard(cardInfo, (PlatformResponse onClaimResponse) =>
                {
                    if (doWhenClaimed != null)
                    {
                        // Passing this holder lets one listener tell which card answered; the
                        // response goes on whatever its result.
                        doWhenClaimed(onClaimResponse, this);
                    }
                });
            }
            else
            {
                Sequence seq = DOTween.Sequence();
                // Shrinks to 0.85 over 0.17 s, then returns to full size in 0.05 s.
                seq.Append(claimButton.transform.DOScale(0.85f, 0.17f)).Append(claimButton.transform.DOScale(1f, 0.05f));
                // A 2 s horizontal shake (strength 150, vibrato 10, randomness 60); OnComplete
                // restores the stored origin, so the bar returns to the same place even if clicks
                // start overlapping shakes.
                _noWalletTitleBar.DOShakePosition(2, new Vector3(150, 0), 10, 60).OnComplete(() =>
                {
                    _noWalletTitleBar.localPosition = _NowalletTitleBarOriginPosition;
                });
            }
            // Sent on every click, whether or not the claim was made.
            Singleton<NotificationController>.Instance.SendNotification((uint) MSG.CLAIM_TO_GOOGLE_RE_PLAY);
        }
    }
}
