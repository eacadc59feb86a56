using LitJson;
using UnityEngine;

namespace GiftUtils
{
    /// <summary>
    /// Reads objects from JSON files shipped under Resources, such as the game results the editor
    /// serves when there is no native host.
    /// </summary>
    public static class JsonUtils
    {
        public const string EndSpin = "Json/EndSpin";
        public const string EndSlot = "Json/EndSlot";
        public const string EndHit = "Json/EndHit";
        public const string EndFreeChest = "Json/EndFreeChest";

        public static T LoadJsonFromFile<T>(string path)
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            return asset == null ? default(T) : JsonMapper.ToObject<T>(asset.text);
        }
    }
}
