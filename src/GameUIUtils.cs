using System.Collections.Generic;
using UnityEngine;

public static class GameUIUtils
{
    /// <summary>
    /// Every object under root, itself included and inactive ones too, by name; the first of a
    /// name wins, parents before children.
    /// </summary>
    public static Dictionary<string, GameObject> CollectAllGameObjects(GameObject root)
    {
        Dictionary<string, GameObject> all = new Dictionary<string, GameObject>();
        foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
        {
            if (!all.ContainsKey(t.name))
            {
                all.Add(t.name, t.gameObject);
            }
        }
        return all;
    }

    public static GameObject AddViewByPrefab(GameObject prefab, GameObject parent)
    {
        return Object.Instantiate(prefab, parent.transform);
    }
}
