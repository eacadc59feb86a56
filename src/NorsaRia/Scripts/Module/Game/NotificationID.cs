namespace NorsaRia.Scripts.Module.Game
{
    /// <summary>Notifications of the negative chest's download offer, sent when native reports on it.</summary>
    public static class NotificationID
    {
        public const uint DUOFFER_DOWNLOAD_FINISH = 29001;
        public const uint CLICKED_DUOFFER = 29002;
    }
}
