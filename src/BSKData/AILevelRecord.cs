/*
 * Keeps a per-level tally of AI wins and losses in PlayerPrefs and picks the AI level from it. The
 * class is both the shared singleton and the row type, stored as a JSON list of ten rows for
 * levels 1 to 10. UpdateAILevelRecord loads the whole list, changes one row and writes it all
 * back. It does not call Init, so the list must already exist before it runs.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BSKData
{
    /// <summary>
    /// AI级别记录，模拟AI实力
    /// </summary>
    public class AILevelRecord : Singleton<AILevelRecord>
    {
        /// <summary>
        /// PlayerPrefs key that holds the JSON array of every level's record.
        /// </summary>
        const string KEY_AI_RECORD = "ai_record";

        /// <summary>
        /// Only this value counts as an AI win; any other result code is counted as a fail.
        /// </summary>
        const int AI_WIN = 1;
        const int AI_FAIL = 0;

        public AILevelRecord()
        {
        }

        public int aiLevel { get; set; }

        public int winCount { get; set; }

        public int failCount { get; set; }

        /// <summary>
        /// Recomputed by UpdateAILevelRecord after each result; it stays 0 for a level with no
        /// games.
        /// </summary>
        public double winRate { get; set; }

        /// <summary>
        /// Seeds ten zeroed rows only when the key is absent, so existing tallies survive repeated
        /// calls.
        /// </summary>
        public void Init()
        {
            if (!PlayerPrefs.HasKey(KEY_AI_RECORD))
            {
                List<AILevelRecord> records = new List<AILevelRecord>();
                for(int i = 0; i < 10; i++)
                {
                    AILevelRecord record = new AILevelRecord();
                    record.aiLevel = i+1;
                    records.Add(record);
                }
                
                string strData = JsonMapper.ToJson(records);
                PlayerPrefs.SetString(KEY_AI_RECORD, strData);
            }
        }

        public void UpdateAILevelRecord(int aiLevel, int result) // level 1-10
        {
            List<AILevelRecord> records = new List<AILevelRecord>();

            string strData = PlayerPrefs.GetString(KEY_AI_RECORD);
            records = JsonMapper.ToObject<List<AILevelRecord>>(strData);

            // Levels are 1-based, so level 10 maps to index 9; a level outside 1 to 10 makes the
            // list indexer throw.
            int index = aiLevel - 1;
            if (result == AI_WIN)
            {
                records[index].winCount++ ;
            }
            else
            {
                records[index].failCount++;
            }

            // For example, 3 wins and 1 fail give 3 / 4 = 0.75. The divisor is at least 1 because
            // one count was just incremented.
            records[index].winRate = (double)records[index].winCount / (records[index].winCount + records[index].failCount);

            string data = JsonMapper.ToJson(records);
            PlayerPrefs.SetString(KEY_AI_RECORD, data);
        }

        /// <summary>
        /// The level the AI plays at: the lowest whose AI win rate is under one half, so a new
        /// player meets level 1; the top level once the AI wins half or more at every level.
        /// </summary>
        public int CurrentAILevel()
        {
            // Seeding here means a fresh install finds all rates at 0 and gets level 1.
            Init();
            List<AILevelRecord> records = JsonMapper.ToObject<List<AILevelRecord>>(PlayerPrefs.GetString(KEY_AI_RECORD));
            AILevelRecord record = records.Find(r => r.winRate < 0.5);
            return record != null ? record.aiLevel : records.Count;
        }
    }

}
