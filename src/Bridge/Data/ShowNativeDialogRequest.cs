/*
 * Dialog type plus reward source and count passed to the native showNativeDialog call.
 */
using System;
using GiftCore;

namespace Bridge.Data
{
    [Serializable]
    public class ShowNativeDialogRequest : BaseRequest
    {
        public string dialog_type;
        public string reward_from;
        public int reward_count;
    }
}
