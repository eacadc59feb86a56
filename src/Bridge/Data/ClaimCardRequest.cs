/*
 * Currency, worth and card type sent with the native claimCard call.
 */
using GiftCore;

namespace Bridge.Data
{
    public class ClaimCardRequest:BaseRequest
    {
        public string currency;
        public string worth;
        public string card_type;
    }
   
}
