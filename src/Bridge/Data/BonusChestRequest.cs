/*
 * Payload carrying a placement id for the native bonus-chest calls.
 */
using GiftCore;

namespace Bridge.Data
{
    public class BonusChestRequest:BaseRequest
    {
        public string placement_id;
    }
   
}
