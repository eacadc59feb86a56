/*
 * True when the object carries at least one component of type T.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static bool HasComponent<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponents<T>().Length > 0;
    }
}
