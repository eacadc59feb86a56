namespace GiftCore.GiftConfig
{
    /// <summary>The remote switches of the app's features.</summary>
    public class GiftSwitcherConfig
    {
        public bool need_show_gift_grab;
        public bool has_debug_function;
        public bool need_show_rate_us;
    }
}
