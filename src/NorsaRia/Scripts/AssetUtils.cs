using UnityEngine;

namespace NorsaRia.Scripts
{
    /// <summary>
    /// Loads view prefabs from Resources/Prefabs and places copies of them under a parent.
    /// </summary>
    public class AssetUtils
    {
        public static GameObject GetPrefabView(string path)
        {
            return Resources.Load<GameObject>("Prefabs/" + path);
        }

        public static GameObject AddViewByPrefab(GameObject prefab, GameObject parent)
        {
            return Object.Instantiate(prefab, parent.transform);
        }
    }
}
