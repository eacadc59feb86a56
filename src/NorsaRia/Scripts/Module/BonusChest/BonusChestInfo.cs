namespace NorsaRia.Scripts.Module.BonusChest
{
    /// <summary>
    /// A bonus chest as native answers it: its placement, its state ("locked", "unlocking",
    /// "ready", or "opened" once opened), the coins it gives, the milliseconds left to unlock, and
    /// whether the video that unlocks it is ready.
    /// </summary>
    public class BonusChestInfo
    {
        public string placement_id;
        public string status;
        public int reward;
        public long remain_time;
        public bool video_ready;
    }
}
