namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// The Apple root certificate that receipts are checked against. This build has none, so no
    /// receipt passes the check.
    /// </summary>
    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
