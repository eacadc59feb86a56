namespace PRIROLIO.Scripts.Ad
{
    /// <summary>
    /// How an ad ended, as reported to the one who asked for it.
    /// </summary>
    public enum AdResult
    {
        AD_SUCCESS,
        AD_Interstitial_SUCCESS,
        AD_FAILED
    }
}
