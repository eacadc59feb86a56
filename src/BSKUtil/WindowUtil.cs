/*
 * Loads a window prefab by name from Resources/Prefabs and instantiates it under one of three root
 * objects, which are looked up by name and created if absent. Each window takes the prefab's name,
 * so it can be looked up by name later. Closing destroys either one window or every child of all
 * three roots.
 */
using UnityEngine;

namespace BSKUtil
{
    /// <summary>
    /// Opens a window prefab (Resources/Prefabs/NAME) under the normal, popup or 3D root of the
    /// scene, and closes windows.
    /// </summary>
    public static class WindowUtil
    {
        public const string NORMAL_ROOT = "NormalRoot";
        public const string POPUP_ROOT = "PoupRoot";
        public const string THREE_D_ROOT = "ThreeDRoot";

        public static GameObject ShowNormalWindow(string name, int layer = 0)
        {
            return ShowWindow(NORMAL_ROOT, name, layer);
        }

        public static GameObject ShowPopUpWindow(string name, int layer = 0)
        {
            return ShowWindow(POPUP_ROOT, name, layer);
        }

        public static GameObject ShowThreeDWindow(string name, int layer = 0)
        {
            return ShowWindow(THREE_D_ROOT, name, layer);
        }

        /// <summary>
        /// A negative layer puts the window behind the others of its root.
        /// </summary>
        private static GameObject ShowWindow(string rootName, string name, int layer)
        {
            // GameObject.Find sees only active objects; when no root is found, an empty one is
            // created at the top of the scene.
            GameObject root = GameObject.Find(rootName) ?? new GameObject(rootName);
            GameObject window = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + name), root.transform);
            window.name = name;
            // With a layer of 0 or more the window stays the last child, drawn over its siblings;
            // -1 moves it to the first child.
            if (layer < 0)
            {
                window.transform.SetAsFirstSibling();
            }
            return window;
        }

        public static void CloseWindow(GameObject window)
        {
            if (window != null)
            {
                Object.Destroy(window);
            }
        }

        public static void CloseAllWindow()
        {
            foreach (string rootName in new[] { NORMAL_ROOT, POPUP_ROOT, THREE_D_ROOT })
            {
                GameObject root = GameObject.Find(rootName);
                if (root == null)
                {
                    continue;
                }
                foreach (Transform child in root.transform)
                {
                    // Destroy takes effect at the end of the frame, so the children stay in place
                    // while this loop walks over them.
                    Object.Destroy(child.gameObject);
                }
            }
        }
    }
}
