using Bridge.Data;
using NorsaRia.Scripts.Bridge;
using NorsaRia.Scripts.Bridge.Gift3.Data;
using GiftCore;
using GiftCore.General;
using LitJson;
using Module.Wallet;
using UnityEngine;

namespace View.Holder
{
    /// <summary>
    /// Shows a ready card's worth and currency. getCode requests the code by the card's
    /// card_timestamp; on success every field of the response is copied into _RedeemedCard and
    /// doWhenCardChanged runs.
    /// </summary>
    public class ReadyCardItem : BaseCardHolder
    {
        public System.Action doWhenCardChanged;

        void Start()
        {
            worthLabel.text = _RedeemedCard.worth;
            currencyLabel.text = currencyDesc;
        }

        public void getCode()
        {
            GetCodeRequest codeRequest = new GetCodeRequest
            {
                card_timestamp = _RedeemedCard.card_timestamp
            };
            Gift3Bridge.Instance.getCode(codeRequest, OnGotCodeCallback);
        }

        void OnGotCodeCallback(PlatformResponse platformResponse)
        {
            // A nonzero meta code or empty data ends the call: the card stays as it was and no
            // callback runs.
            if (platformResponse.meta.code != 0 || string.IsNullOrEmpty(platformResponse.data))
            {
                return;
            }
            // The response JSON is read as a RedeemedCard, then copied field by field into the
            // held card.
            RedeemedCard redeemed = JsonMapper.ToObject<RedeemedCard>(platformResponse.data);
            _RedeemedCard.worth = redeemed.worth;
            _RedeemedCard.currency = redeemed.currency;
            _RedeemedCard.card_type = redeemed.card_type;
            _RedeemedCard.card_timestamp = redeemed.card_timestamp;
            _RedeemedCard.status = redeemed.status;
            _RedeemedCard.cool_down_remain_time = redeemed.cool_down_remain_time;
            _RedeemedCard.claim_code = redeemed.claim_code;
            // Runs only after all seven fields have been updated.
            if (doWhenCardChanged != null)
            {
                doWhenCardChanged();
            }
        }

    }
}
