using System.IO;
using UnityEngine;

/// <summary>
/// Text files of the game's records, under persistentDataPath/FOLDER/FILE.
/// </summary>
public static class DataSaveHelper
{
    private static string PathOf(string folder, string file)
    {
        return Path.Combine(Application.persistentDataPath, folder, file);
    }

    /// <summary>
    /// The file's text, or "" when there is none.
    /// </summary>
    public static string ReadDataFromFile(string folder, string file)
    {
        string path = PathOf(folder, file);
        return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    public static void WriteDataToFile(string folder, string file, string data)
    {
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, folder));
        File.WriteAllText(PathOf(folder, file), data);
    }
}
