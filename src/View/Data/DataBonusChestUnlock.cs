using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Shows a bonus chest unlock window: the chest, its reward, whether its video is ready, and
    /// what the unlock button runs.
    /// </summary>
    public class DataBonusChestUnlock : BaseWindowContextData
    {
        public enum BonusChestUnlockType
        {
            Gold,
            Silver
        }

        public BonusChestUnlockType BoxType;
        public int reward;
        public bool videoIsReady;
        public EventDelegate.Callback unlockCallback;
    }
}
