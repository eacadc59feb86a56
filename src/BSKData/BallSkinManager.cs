using System.Collections.Generic;
using System.Linq;
using BSKUtil;
using LitJson;
using UnityEngine;

namespace BSKData
{
    /// <summary>
    /// The ball skins: which are unlocked, which is in use, and the unlock rules of the skin
    /// tables. A skin unlocks when the record its condition counts reaches the condition's number;
    /// the first skin is always unlocked. A skin tried for one game (the once skin) replaces the
    /// current one until the game is over.
    /// </summary>
    public class BallSkinManager : Singleton<BallSkinManager>
    {
        private const string UNLOCKED_KEY = "UnlockedSkins";
        private const string CURRENT_KEY = "CurrentBallSkin";
        private const string USED_KEY = "UsedSkins";
        private const string TRY_TIMES_KEY = "TrySkinTimes";

        private string onceSkinName;
        private string lastSkinName;

        /// <summary>
        /// Skins unlocked since the player last saw their dialogs.
        /// </summary>
        public List<BallSkinModel> NewUnlockedSkins = new List<BallSkinModel>();

        private List<TSkinModel> Skins
        {
            get { return CSVModelManager.Instance.GetTSkinModels(); }
        }

        public List<Sprite> AllBallSkin
        {
            get { return Skins.Select(s => ResourceUtils.GetSprite(s.JPGName)).ToList(); }
        }

        private List<string> ReadList(string key)
        {
            string value = PlayerPrefs.GetString(key, "");
            return value.Length == 0 ? new List<string>() : value.Split(',').ToList();
        }

        private void WriteList(string key, List<string> values)
        {
            PlayerPrefs.SetString(key, string.Join(",", values.ToArray()));
            PlayerPrefs.Save();
        }

        private List<string> UnlockedSkinNames
        {
            get
            {
                List<string> names = ReadList(UNLOCKED_KEY);
                if (!names.Contains(Skins[0].SkinName))
                {
                    names.Insert(0, Skins[0].SkinName);
                }
                return names;
            }
        }

        /// <summary>
        /// Every skin of the table with its unlock condition (none for the first skin).
        /// </summary>
        public List<BallSkinModel> AllSkins
        {
            get
            {
                List<TUnlockSkinConditionModel> conditions = CSVModelManager.Instance.GetTUnlockSkinConditionModels();
                return Skins.Select(s => new BallSkinModel { Skin = s, Condition = conditions.FirstOrDefault(c => c.Name == s.SkinName) }).ToList();
            }
        }

        public bool IsUnlocked(string name)
        {
            return UnlockedSkinNames.Contains(name);
        }

        /// <summary>
        /// An unlocked skin becomes the current one, kept across restarts; a locked one changes
        /// nothing.
        /// </summary>
        public void ChooseSkin(string name)
        {
            if (IsUnlocked(name))
            {
                PlayerPrefs.SetString(CURRENT_KEY, name);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// The skin is used for the next game alone.
        /// </summary>
        public void TrySkin(string name)
        {
            onceSkinName = name;
        }

        private TSkinModel SkinNamed(string name)
        {
            return Skins.FirstOrDefault(s => s.SkinName == name) ?? Skins[0];
        }

        public string CurrentBallSkinName
        {
            get
            {
                if (!string.IsNullOrEmpty(onceSkinName))
                {
                    return onceSkinName;
                }
                return SkinNamed(PlayerPrefs.GetString(CURRENT_KEY, Skins[0].SkinName)).SkinName;
            }
        }

        public Sprite CurrentBallSkin
        {
            get { return ResourceUtils.GetSprite(SkinNamed(CurrentBallSkinName).JPGName); }
        }

        /// <summary>
        /// The AI plays with the skin after the player's in the table.
        /// </summary>
        public Sprite AIBallSkin
        {
            get
            {
                int index = Skins.IndexOf(SkinNamed(CurrentBallSkinName));
                return ResourceUtils.GetSprite(Skins[(index + 1) % Skins.Count].JPGName);
            }
        }

        /// <summary>
        /// On a new round: a skin other than the last one played counts as used, and a once skin
        /// counts as a try.
        /// </summary>
        public void CheckDiffSkins()
        {
            string name = CurrentBallSkinName;
            if (name != lastSkinName)
            {
                lastSkinName = name;
                List<string> used = ReadList(USED_KEY);
                if (!used.Contains(name))
                {
                    used.Add(name);
                    WriteList(USED_KEY, used);
                }
                if (!string.IsNullOrEmpty(onceSkinName))
                {
                    PlayerPrefs.SetInt(TRY_TIMES_KEY, PlayerPrefs.GetInt(TRY_TIMES_KEY) + 1);
                }
            }
        }

        public void ClearOnceSkin()
        {
            onceSkinName = null;
        }

        /// <summary>
        /// The record a condition counts. In the current game, score and combo are the game's own
        /// rather than the stored bests.
        /// </summary>
        private int Record(SkinUnlockType type, bool inCurrentGame)
        {
            CommonDataManager data = CommonDataManager.Instance;
            switch (type)
            {
                case SkinUnlockType.Score:
                    return inCurrentGame ? MonoSingleton<GameController>.Instance.playerGoalSetting.currentScore : data.BestScore;
                case SkinUnlockType.ComboInOneGame:
                    return inCurrentGame ? MonoSingleton<GameController>.Instance.playerGoalSetting.MaxCleanCount : data.MaxCombo;
                case SkinUnlockType.GoalNum:
                    return data.GoalsNum;
                case SkinUnlockType.ContinuousGameDays:
                    return string.IsNullOrEmpty(data.ContinuousGameDays) ? 0 : JsonMapper.ToObject<LoginTimeModel>(data.ContinuousGameDays).ContinuousDay;
                case SkinUnlockType.GameSessions:
                    return data.PlaySessions;
                case SkinUnlockType.UseSkinNum:
                    return ReadList(USED_KEY).Count;
                default:
                    return PlayerPrefs.GetInt(TRY_TIMES_KEY);
            }
        }

        /// <summary>
        /// Unlocks every locked skin whose condition of this type is reached, marks the red dot and
        /// tells the game of each new skin.
        /// </summary>
        public void CheckHadUnlockBall(SkinUnlockType type, bool inCurrentGame = false)
        {
            List<string> unlocked = UnlockedSkinNames;
            int record = Record(type, inCurrentGame);
            foreach (TUnlockSkinConditionModel condition in CSVModelManager.Instance.GetTUnlockSkinConditionModels())
            {
                if (condition.Type != (int)type || unlocked.Contains(condition.Name) || record < condition.UnlockNumber)
                {
                    continue;
                }
                unlocked.Add(condition.Name);
                WriteList(UNLOCKED_KEY, unlocked);
                CommonDataManager.Instance.HasNewSkin = true;
                BallSkinModel skin = new BallSkinModel { Skin = SkinNamed(condition.Name), Condition = condition };
                NewUnlockedSkins.Add(skin);
                Singleton<NotificationController>.Instance.SendNotification(NotificationConst.UNLOCK_NEW_BALL, skin);
            }
        }

        public void ClearNewUnlockedSkins()
        {
            NewUnlockedSkins.Clear();
        }
    }
}
