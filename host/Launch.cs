// The engine's part of the start: the first scene, as the app's launch scene holds it.
using UnityEngine;

namespace Host
{
    public static class Launch
    {
        /// <summary>
        /// A new world on the data folder, holding the launch scene's objects: the game controller
        /// with its AudioSource, kept across scene loads as the app's root.
        /// </summary>
        public static void MakeFirstScene(string dataFolder)
        {
            Engine.Reset(dataFolder);
            GameObject root = new GameObject("GameController", typeof(AudioSource));
            Object.DontDestroyOnLoad(root);
            root.AddComponent<GameController>();
        }
    }
}
