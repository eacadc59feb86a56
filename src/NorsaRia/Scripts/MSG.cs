namespace NorsaRia.Scripts
{
    /// <summary>
    /// Notification ids the gift app sends through NotificationController.
    /// </summary>
    public enum MSG : uint
    {
        MAPWINDOW_POPIN = 28100,
        CLAIM_TO_GOOGLE_RE_PLAY = 28101,
    }
}
