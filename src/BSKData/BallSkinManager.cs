using System.Collections.Generic;
using System.Linq;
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

        private List<TSkinModel> Skins
        {
            get { return CSVModelManager.Instance.GetTSkinModels(); }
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

        private int Record(SkinUnlockType type)
        {
            CommonDataManager data = CommonDataManager.Instance;
            switch (type)
            {
                case SkinUnlockType.Score:
                    return data.BestScore;
                case SkinUnlockType.ComboInOneGame:
                    return data.MaxCombo;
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
        /// The adventure round's check, by the same rules.
        /// </summary>
        public void CheckHadUnlockBall(SkinUnlockType type, bool inAdventure)
        {
            CheckHadUnlockBall(type);
        }

        /// <summary>
        /// Unlocks every locked skin whose condition of this type is reached, marks the red dot and
        /// tells the game of each new skin.
        /// </summary>
        public void CheckHadUnlockBall(SkinUnlockType type)
        {
            List<string> unlocked = UnlockedSkinNames;
            int record = Record(type);
            foreach (TUnlockSkinConditionModel condition in CSVModelManager.Instance.GetTUnlockSkinConditionModels())
            {
                if (condition.Type != (int)type || unlocked.Contains(condition.Name) || record < condition.UnlockNumber)
                {
                    continue;
                }
                unlocked.Add(condition.Name);
                WriteList(UNLOCKED_KEY, unlocked);
                CommonDataManager.Instance.HasNewSkin = true;
                Debug.Log("Skin unlocked: " + condition.Name);
            }
        }
    }
}
