/*
 * Each getter ties one model type to its resource path and goes through Load. Load parses a text
 * asset only once, then keeps the list in tables under that path, so later calls for the same path
 * get the same list back. Columns are bound to public fields by header name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's tables, read from CSV text assets under Data/: a header row of field names, then one
/// row per model.
/// </summary>
public class CSVModelManager : Singleton<CSVModelManager>
{
    /// <summary>
    /// Lists are stored as object under their path, so the cast in Load holds only while each path
    /// is always asked for with the same T.
    /// </summary>
    private readonly Dictionary<string, object> tables = new Dictionary<string, object>();

    public List<TBallSkinResModel> GetTBallSkinResModels()
    {
        return Load<TBallSkinResModel>("Data/TBallSkinRes");
    }

    public List<TSkinModel> GetTSkinModels()
    {
        return Load<TSkinModel>("Data/TSkin");
    }

    public List<TUnlockSkinConditionModel> GetTUnlockSkinConditionModels()
    {
        return Load<TUnlockSkinConditionModel>("Data/TUnlockSkinCondition");
    }

    public List<TTeanmModel> GetTTeamModels()
    {
        return Load<TTeanmModel>("Data/TTeam");
    }

    public List<TAdventureSetting> GetTAdventureSettings()
    {
        return Load<TAdventureSetting>("Data/TAdventureSetting");
    }

    public List<TAILevelModel> GetTAILevelModels()
    {
        return Load<TAILevelModel>("Data/TAILevel");
    }

    private List<T> Load<T>(string path) where T : new()
    {
        object cached;
        if (tables.TryGetValue(path, out cached))
        {
            return (List<T>)cached;
        }
        List<T> rows = new List<T>();
        // Carriage returns are stripped so Windows line endings leave no "\r" in the last cell; a
        // trailing newline gives an empty line, which the blank check skips.
        string[] lines = ((TextAsset)Resources.Load(path)).text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split(',');
            T row = new T();
            // Bounded by both lengths: with header "id,name,price", the row "3,ball" sets id and
            // name and leaves price at its default, while extra cells are ignored.
            for (int c = 0; c < header.Length && c < cells.Length; c++)
            {
                // A column with no public field of that name is ignored.
                FieldInfo field = typeof(T).GetField(header[c].Trim());
                if (field != null)
                {
                    // The trimmed text is converted to the field's type, e.g. "12" to int 12; text
                    // that can't convert throws, and that path is then not cached.
                    field.SetValue(row, Convert.ChangeType(cells[c].Trim(), field.FieldType));
                }
            }
            rows.Add(row);
        }
        tables[path] = rows;
        return rows;
    }
}
