namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// The Google Play public key that receipts are checked against. This build has none, so no
    /// receipt passes the check.
    /// </summary>
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
