using System.Linq;
using BSKUtil;
using UnityEngine;

namespace BSKData
{
    /// <summary>
    /// The adventure levels of the level table, the level being played, and the records of the
    /// rounds played.
    /// </summary>
    public class AdventureManager : Singleton<AdventureManager>
    {
        private AdventureLevel[] levels;

        /// <summary>
        /// The level chosen in its dialog; it stays after the round, so the list can offer it again.
        /// </summary>
        public AdventureLevel CurrentLevel { get; set; }

        /// <summary>
        /// The last round of the current level was lost.
        /// </summary>
        public bool NeedShowFailDialog
        {
            get { return CurrentLevel != null && CurrentLevel.GameRecord != null && !CurrentLevel.GameRecord.isWin; }
        }

        /// <summary>
        /// The number of levels won at least once.
        /// </summary>
        public int TotalPassNumber
        {
            get { return levels.Count(level => CommonDataManager.Instance.GetPassPlayAdventureLevel(level.AdventureSetting.ID)); }
        }

        /// <summary>
        /// Reads the level table once.
        /// </summary>
        public void Init()
        {
            if (levels == null)
            {
                levels = CSVModelManager.Instance.GetTAdventureSettings().Select(setting => new AdventureLevel(setting)).ToArray();
            }
        }

        public AdventureLevel[] AllAdventureLevel()
        {
            return levels;
        }

        public void ShowAdventureDialog(AdventureLevel level)
        {
            GameObject dialog = WindowUtil.ShowPopUpWindow("AdventureDialog");
            dialog.GetComponent<AdventureDialog>().ShowDialog(level);
        }

        /// <summary>
        /// Writes a finished round to the level's record file.
        /// </summary>
        public void UpdateLevelRecord(AdventureGameRecord record)
        {
            Singleton<GameRecordManager>.Instance.SaveAdventureGameRecord(record);
        }
    }
}
