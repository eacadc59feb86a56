namespace NorsaRia.Scripts.Module.BonusChest
{
    /// <summary>
    /// An opened bonus chest: the coins it gives.
    /// </summary>
    public class BonusChestInfo
    {
        public int reward;
    }
}
