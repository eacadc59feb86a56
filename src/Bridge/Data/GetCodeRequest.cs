/*
 * Payload holding a card timestamp, sent with the native getCode call.
 */
using GiftCore;

namespace Bridge.Data
{
    public class GetCodeRequest:BaseRequest
    {
        public long card_timestamp;
    }
   
}
