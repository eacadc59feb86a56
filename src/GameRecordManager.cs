/*
 * Saves, loads and ranks per-mode game records as JSON files through DataSaveHelper. Classic and
 * PvP each use one file, while challenge and adventure use one file per level, named by appending
 * LevelIndex. Every Save reads the current list and keeps one ranked earlier record once it
 * already holds MAX_SIZE or more. It then appends the new record last and rewrites the file, so a
 * file written here holds at most two records. Load returns null when nothing is stored, and Top
 * sorts a loaded copy to find the best record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BSKData;
using LitJson;

public class GameRecordManager : Singleton<GameRecordManager>
{

    const string JSON_SUFFIX = ".json";
    const string FOLDER_CLASSIC = "classic";
    const string FOLDER_PVP = "pvp";
    const string FOLDER_CHALLENGE = "challenge";
    const string FOLDER_ADVENTURE = "adventure";

    /// <summary>
    /// The challenge and adventure names end in an underscore because the level index is appended,
    /// giving for example challenge_record_3.
    /// </summary>
    const string FILE_CLASSIC = "classic_record";
    const string FILE_PVP = "pvp_record";
    const string FILE_CHALLENGE = "challenge_record_";
    const string FILE_ADVENTURE = "adventure_record_";

    /// <summary>
    /// 每个难度最大数目
    /// </summary>
    public const int MAX_SIZE = 2;

    #region Classic

    /// <summary>
    /// A null record is ignored and leaves the file untouched.
    /// </summary>
    public void SaveClassicGameRecord(ClassicGameRecord gameRecord)
    {
        if (gameRecord == null) return;

        // A null or empty result is treated as no history, and the new record alone is written.
        string strData = DataSaveHelper.ReadDataFromFile(FOLDER_CLASSIC, FILE_CLASSIC);
        List<ClassicGameRecord> gameRecordList = new List<ClassicGameRecord>(MAX_SIZE);

        if (!String.IsNullOrEmpty(strData))
        {
            List<ClassicGameRecord> readGameRecordList = JsonMapper.ToObject<List<ClassicGameRecord>>(strData);

            // With fewer than two stored records, all are kept and the new one is added, so one
            // old record becomes two records in total.
            if (readGameRecordList.Count >= MAX_SIZE)
            {
                readGameRecordList.Sort(delegate (ClassicGameRecord a, ClassicGameRecord b)
                 {
                     return b.PlayScore - a.PlayScore;
                 });

                // The list is sorted by score, high first, and one entry is taken at index max(0,
                // count - 3). With the usual two stored records the index is 0, the best score.
                // For example, stored [40, 70] plus a new 55 is written as [70, 55].
                gameRecordList.AddRange(readGameRecordList.GetRange(Math.Max(0, readGameRecordList.Count - MAX_SIZE - 1) , Math.Max(0 , 1)));
            }
            else
            {
                gameRecordList.AddRange(readGameRecordList);
            }
        }

        //实时得分插入第二位
        gameRecordList.Add(gameRecord);

        string data = JsonMapper.ToJson(gameRecordList);
        DataSaveHelper.WriteDataToFile(FOLDER_CLASSIC, FILE_CLASSIC, data);
    }

    /// <summary>
    /// Returns null rather than an empty list when no data is stored, so callers must check for
    /// null.
    /// </summary>
    public List<ClassicGameRecord> LoadClassicGameRecord()
    {
        string data = DataSaveHelper.ReadDataFromFile(FOLDER_CLASSIC, FILE_CLASSIC);
        if (!String.IsNullOrEmpty(data))
        {
            List<ClassicGameRecord> gameRecordList = JsonMapper.ToObject<List<ClassicGameRecord>>(data);
            return gameRecordList;
        }

        return null;
    }

    /// <summary>
    /// Sorting the loaded copy puts the highest PlayScore first without changing the order on disk;
    /// the result is null when there are no records.
    /// </summary>
    public ClassicGameRecord TopClassicGameRecord()
    {
        List<ClassicGameRecord> gameRecordList = LoadClassicGameRecord();
        if (gameRecordList != null && gameRecordList.Count > 0)
        {
            gameRecordList.Sort(delegate (ClassicGameRecord a, ClassicGameRecord b)
            {
                return b.PlayScore - a.PlayScore;
            });
            return gameRecordList[0];
        }
        return null;
    }

    #endregion

    #region PvP

    /// <summary>
    /// Uses the same keep-one-then-append scheme as classic, ranked by PlayScore only, whatever the
    /// Result was.
    /// </summary>
    public void SavePvPGameRecord(PvPGameRecord gameRecord)
    {
        if (gameRecord == null) return;

        string strData = DataSaveHelper.ReadDataFromFile(FOLDER_PVP, FILE_PVP);
        List<PvPGameRecord> gameRecordList = new List<PvPGameRecord>(MAX_SIZE);

        if (!String.IsNullOrEmpty(strData))
        {
            List<PvPGameRecord> readGameRecordList = JsonMapper.ToObject<List<PvPGameRecord>>(strData);

            if (readGameRecordList.Count >= MAX_SIZE)
            {
                readGameRecordList.Sort(delegate (PvPGameRecord a, PvPGameRecord b)
                 {
                     return b.PlayScore - a.PlayScore;
                 });

                // Same index arithmetic as classic: two stored records give index 0, the higher
                // score.
                gameRecordList.AddRange(readGameRecordList.GetRange(Math.Max(0, readGameRecordList.Count - MAX_SIZE - 1), Math.Max(0, 1)));
            }
            else
            {
                gameRecordList.AddRange(readGameRecordList);
            }
        }

        //实时得分插入第二位
        gameRecordList.Add(gameRecord);

        string data = JsonMapper.ToJson(gameRecordList);
        DataSaveHelper.WriteDataToFile(FOLDER_PVP, FILE_PVP, data);
    }

    public List<PvPGameRecord> LoadPvPGameRecord()
    {
        string data = DataSaveHelper.ReadDataFromFile(FOLDER_PVP, FILE_PVP);
        if (!String.IsNullOrEmpty(data))
        {
            List<PvPGameRecord> gameRecordList = JsonMapper.ToObject<List<PvPGameRecord>>(data);
            return gameRecordList;
        }

        return null;
    }

    public PvPGameRecord TopPvPGameRecord()
    {
        List<PvPGameRecord> gameRecordList = LoadPvPGameRecord();
        if (gameRecordList != null && gameRecordList.Count > 0)
        {
            gameRecordList.Sort(delegate (PvPGameRecord a, PvPGameRecord b)
            {
                return b.PlayScore - a.PlayScore;
            });
            return gameRecordList[0];
        }
        return null;
    }
    
    #endregion

    #region Channlenge
    /// <summary>
    /// Each challenge level has its own file, so records of different levels never compete.
    /// </summary>
    public void SaveChannlengeGameRecord(ChanllengeGameRecord gameRecord)
    {
        if (gameRecord == null) return;

        string strData = DataSaveHelper.ReadDataFromFile(FOLDER_CHALLENGE, FILE_CHALLENGE + gameRecord.LevelIndex);
        List<ChanllengeGameRecord> gameRecordList = new List<ChanllengeGameRecord>(MAX_SIZE);

        if (!String.IsNullOrEmpty(strData))
        {
            List<ChanllengeGameRecord> readGameRecordList = JsonMapper.ToObject<List<ChanllengeGameRecord>>(strData);
            // Sorted by GapPoint, largest first, before the count check, but the order only
            // matters when two or more records are stored.
            readGameRecordList.Sort(delegate (ChanllengeGameRecord a, ChanllengeGameRecord b)
            {
                return b.GapPoint - a.GapPoint;
            });
            //排序好了之后选择全局最大的一个
            if (readGameRecordList.Count >= MAX_SIZE)
            {
                // Keeps the largest margin: stored gaps [-3, 5] keep 5, and the new record is
                // appended after it.
                gameRecordList.AddRange(readGameRecordList.GetRange(0, Math.Max(0, 1)));
            }
            else
            {
                gameRecordList. AddRange(readGameRecordList);
            }
        }

        //实时得分插入第二位
        gameRecordList.Add(gameRecord);

        string data = JsonMapper.ToJson(gameRecordList);
        DataSaveHelper.WriteDataToFile(FOLDER_CHALLENGE, FILE_CHALLENGE + gameRecord.LevelIndex, data);
    }

    /// <summary>
    /// The index must equal the LevelIndex that was used when saving, or a different file is read.
    /// </summary>
    public List<ChanllengeGameRecord> LoadChanllengeGameRecord(int chanllengeIndex)
    {
        string data = DataSaveHelper.ReadDataFromFile(FOLDER_CHALLENGE, FILE_CHALLENGE+ chanllengeIndex);
        if (!String.IsNullOrEmpty(data))
        {
            List<ChanllengeGameRecord> gameRecordList = JsonMapper.ToObject<List<ChanllengeGameRecord>>(data);
            return gameRecordList;
        }

        return null;
    }
    

    /// <summary>
    /// The best record is the one with the largest GapPoint, so a win by 5 outranks a loss by 1.
    /// </summary>
    public ChanllengeGameRecord TopChanllengeGameRecord(int chanllengeIndex)
    {
        List<ChanllengeGameRecord> gameRecordList = LoadChanllengeGameRecord(chanllengeIndex);
        if (gameRecordList != null && gameRecordList.Count > 0)
        {
            gameRecordList.Sort(delegate (ChanllengeGameRecord a, ChanllengeGameRecord b)
            {
                return b.GapPoint - a.GapPoint;
            });
            return gameRecordList[0];
        }
        return null;
    }
    
    #endregion

    #region Aventure

    /// <summary>
    /// Each adventure level has its own file, and records are ranked by AdventurePoint.
    /// </summary>
    public void SaveAdventureGameRecord(AdventureGameRecord gameRecord)
    {
        if (gameRecord == null) return;

        string strData = DataSaveHelper.ReadDataFromFile(FOLDER_ADVENTURE, FILE_ADVENTURE + gameRecord.LevelIndex);
        List<AdventureGameRecord> gameRecordList = new List<AdventureGameRecord>(MAX_SIZE);

        if (!String.IsNullOrEmpty(strData))
        {
            List<AdventureGameRecord> readGameRecordList = JsonMapper.ToObject<List<AdventureGameRecord>>(strData);
            readGameRecordList.Sort((a, b) =>
            {
                var ap = a.AdventurePoint;
                var bp = b.AdventurePoint;
                // Points within 0.001 compare as equal, so 5.0004 and 5.0 tie and their order
                // after the sort is not fixed.
                if (Mathf.Abs((float)(ap - bp)) < 0.001) return 0;
                return bp > ap ? 1 : -1;
            });
            //排序好了之后选择全局最大的一个
            if (readGameRecordList.Count >= MAX_SIZE)
            {
                // After the descending sort, index 0 is the highest AdventurePoint, which is kept
                // alongside the new record.
                gameRecordList.AddRange(readGameRecordList.GetRange(0, Math.Max(0, 1)));
            }
            else
            {
                gameRecordList.AddRange(readGameRecordList);
            }
        }

        //实时得分插入第二位
        gameRecordList.Add(gameRecord);

        string data = JsonMapper.ToJson(gameRecordList);
        DataSaveHelper.WriteDataToFile(FOLDER_ADVENTURE, FILE_ADVENTURE + gameRecord.LevelIndex, data);
    }

    public List<AdventureGameRecord> LoadAdventureGameRecord(int levelIndex)
    {
        string data = DataSaveHelper.ReadDataFromFile(FOLDER_ADVENTURE, FILE_ADVENTURE + levelIndex);
        if (!String.IsNullOrEmpty(data))
        {
            List<AdventureGameRecord> gameRecordList = JsonMapper.ToObject<List<AdventureGameRecord>>(data);
            return gameRecordList;
        }

        return null;
    }

    /// <summary>
    /// Returns the record with the highest AdventurePoint, or null when the level has no file data.
    /// </summary>
    public AdventureGameRecord TopAdventureGameRecord(int levelIndex)
    {
        List<AdventureGameRecord> gameRecordList = LoadAdventureGameRecord(levelIndex);
        if (gameRecordList != null && gameRecordList.Count > 0)
        {
            gameRecordList.Sort((a, b) =>
            {
                var ap = a.AdventurePoint;
                var bp = b.AdventurePoint;
                if (Mathf.Abs((float)(ap - bp)) < 0.001) return 0;
                return bp > ap ? 1 : -1;
            });
            return gameRecordList[0];
        }
        return null;
    }
    #endregion

}
