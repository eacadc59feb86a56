// The engine's part of the start: the first scene, as the app's launch scene holds it, and the
// services around the app: the native app and the game server.
using System;
using GameServer;
using GiftClient;
using Native;
using UnityEngine;

namespace Host
{
    public static class Launch
    {
        /// <summary>
        /// A new world on the data folder, holding the launch scene's object: the launch control,
        /// kept across scene loads as the app's root. The native app starts in the player's country
        /// on the state the folder keeps, and the game server serves the folder's users, giving a new
        /// user the type given.
        /// </summary>
        public static void MakeFirstScene(string dataFolder, string userType = "g", string country = "US")
        {
            Engine.Reset(dataFolder);
            NativeApp.UseData(dataFolder, country);
            StartServer(dataFolder, userType);
            GameObject root = new GameObject("GiftAppLaunchControl");
            UnityEngine.Object.DontDestroyOnLoad(root);
            root.AddComponent<GiftAppLaunchControl>();
        }

        /// <summary>The game server stand-in, on the port of the client's setting.</summary>
        public static void StartServer(string dataFolder, string newUserType)
        {
            GiftServer.UseData(dataFolder, newUserType);
            GiftServer.Start(new Uri(GiftClientSetting.BaseUrl).Port);
        }
    }
}
