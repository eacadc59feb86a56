/*
 * Keeps the player's counters and flags in PlayerPrefs, each under a key that matches its
 * property's name, and every setter saves at once. Integers read 0 when their key is missing;
 * booleans are stored as 1 or 0 and read their own default when missing. ResetDailyData restarts
 * the four daily counters and stamps DailyEnterTime. Adventure pass flags use one key per level
 * ID, and IsFirstPlayAdventureLevel asks GameRecordManager for the level's saved rounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BSKData
{
    /// <summary>
    /// The player's records and one-time flags, kept in PlayerPrefs under their own names.
    /// </summary>
    public class CommonDataManager : Singleton<CommonDataManager>
    {
        /// <summary>
        /// A missing key gives defaultValue, so a counter never written reads 0.
        /// </summary>
        private static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        private static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Only a stored 1 reads true; a stored 2 reads false. A missing key yields the default,
        /// because the default is passed in as 1 or 0.
        /// </summary>
        private static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        /// <summary>
        /// Goes through SetInt, so every flag write is saved at once as well.
        /// </summary>
        private static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        /// <summary>
        /// An increment such as PlaySessions++ is a get followed by a set, so each increment saves
        /// once.
        /// </summary>
        public int BestScore { get { return GetInt("BestScore"); } set { SetInt("BestScore", value); } }
        public int WorldHighestScore { get { return GetInt("WorldHighestScore"); } set { SetInt("WorldHighestScore", value); } }
        public int MaxCombo { get { return GetInt("MaxCombo"); } set { SetInt("MaxCombo", value); } }
        public int GoalsNum { get { return GetInt("GoalsNum"); } set { SetInt("GoalsNum", value); } }
        public int PlaySessions { get { return GetInt("PlaySessions"); } set { SetInt("PlaySessions", value); } }
        public int TotalPlayCount { get { return GetInt("TotalPlayCount"); } set { SetInt("TotalPlayCount", value); } }
        public int ChallengePlayCount { get { return GetInt("ChallengePlayCount"); } set { SetInt("ChallengePlayCount", value); } }
        public int AdventurePlayCount { get { return GetInt("AdventurePlayCount"); } set { SetInt("AdventurePlayCount", value); } }
        public int PvPPlayCount { get { return GetInt("PvPPlayCount"); } set { SetInt("PvPPlayCount", value); } }
        public int DailyTotalPlayCount { get { return GetInt("DailyTotalPlayCount"); } set { SetInt("DailyTotalPlayCount", value); } }
        public int DailyChallengeCount { get { return GetInt("DailyChallengeCount"); } set { SetInt("DailyChallengeCount", value); } }
        public int DailyAdventureCount { get { return GetInt("DailyAdventureCount"); } set { SetInt("DailyAdventureCount", value); } }
        public int DailyPvPCount { get { return GetInt("DailyPvPCount"); } set { SetInt("DailyPvPCount", value); } }
        public bool HadShowGuide { get { return GetBool("HadShowGuide", false); } set { SetBool("HadShowGuide", value); } }
        public bool HasNewSkin { get { return GetBool("HasNewSkin", false); } set { SetBool("HasNewSkin", value); } }
        public bool IsNoAdBought { get { return GetBool("IsNoAdBought", false); } set { SetBool("IsNoAdBought", value); } }
        public bool NeedSyncLocalScore { get { return GetBool("NeedSyncLocalScore", false); } set { SetBool("NeedSyncLocalScore", value); } }
        /// <summary>
        /// These four flags default to true, so they read true until something sets them false.
        /// </summary>
        public bool FirstChooseMode { get { return GetBool("FirstChooseMode", true); } set { SetBool("FirstChooseMode", value); } }
        public bool FirstChooseAfterUnlock { get { return GetBool("FirstChooseAfterUnlock", true); } set { SetBool("FirstChooseAfterUnlock", value); } }
        public bool EveryFirstClick { get { return GetBool("EveryFirstClick", true); } set { SetBool("EveryFirstClick", value); } }
        public bool EveryEnterStart { get { return GetBool("EveryEnterStart", true); } set { SetBool("EveryEnterStart", value); } }

        /// <summary>
        /// The login streak as LoginTimeModel JSON; empty before the first login.
        /// </summary>
        public string ContinuousGameDays
        {
            // Defaults to the empty string; BallSkinManager treats that as a streak of 0 days.
            get { return PlayerPrefs.GetString("ContinuousGameDays", ""); }
            set { PlayerPrefs.SetString("ContinuousGameDays", value); PlayerPrefs.Save(); }
        }

        /// <summary>
        /// When the daily counters started, in seconds since 1970.
        /// </summary>
        public long DailyEnterTime
        {
            // PlayerPrefs has no long type, so the value is kept as a string; before the first
            // reset it reads 0.
            get { return long.Parse(PlayerPrefs.GetString("DailyEnterTime", "0")); }
            set { PlayerPrefs.SetString("DailyEnterTime", value.ToString()); PlayerPrefs.Save(); }
        }

        /// <summary>
        /// A new day: the daily counters start again from now.
        /// </summary>
        public void ResetDailyData()
        {
            // The time is stamped first, then each counter is zeroed; every assignment saves
            // separately.
            DailyEnterTime = TimeUtils.ConvertDateTimeToUTC(System.DateTime.Now);
            DailyTotalPlayCount = 0;
            DailyChallengeCount = 0;
            DailyAdventureCount = 0;
            DailyPvPCount = 0;
        }

        /// <summary>
        /// Whether the adventure level of this ID has been won once.
        /// </summary>
        public bool GetPassPlayAdventureLevel(int levelId)
        {
            // Level 3 uses the key "PassPlayAdventureLevel_3"; a level never marked reads false.
            return GetBool("PassPlayAdventureLevel_" + levelId, false);
        }

        public void SetPassPlayAdventureLevel(int levelId, bool passed)
        {
            SetBool("PassPlayAdventureLevel_" + levelId, passed);
        }

        /// <summary>
        /// Asked once a round is saved: the level's record file holds that round alone.
        /// </summary>
        public bool IsFirstPlayAdventureLevel(int levelId)
        {
            // A null list, an empty list or two saved rounds all give false; only exactly one
            // round gives true.
            List<AdventureGameRecord> records = Singleton<GameRecordManager>.Instance.LoadAdventureGameRecord(levelId);
            return records != null && records.Count == 1;
        }

        /// <summary>
        /// Its key "CurrentTeamName" is not the "ChosenTeamName" key that TeamManager uses, so the
        /// two properties hold separate values.
        /// </summary>
        public string CurrentTeamName
        {
            get { return PlayerPrefs.GetString("CurrentTeamName", ""); }
            set { PlayerPrefs.SetString("CurrentTeamName", value); PlayerPrefs.Save(); }
        }
    }
}
