using UnityEngine;

/// <summary>
/// One shared component: the one in the scene, else a new object carrying it. It is kept across
/// scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}

namespace BaseCore.Singleton
{
    public class MonoSingleton<T> : global::MonoSingleton<T> where T : MonoBehaviour
    {
    }
}
