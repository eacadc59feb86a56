// Test fixture: a fresh world as the host makes it, on a new data folder, with every singleton of
// the game forgotten, and helpers that run the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class World : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Log = new List<string>();
        /// <summary>The type the game server gives a new user: "g" plays the basketball game.</summary>
        public readonly string UserType;
        /// <summary>The player's country, as the native app tells it.</summary>
        public readonly string Country;

        static World()
        {
            // The tests' game server listens on a free port, and the client's setting points there.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            GiftClient.GiftClientSetting.BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }

        public World(bool start = true, string userType = "g", string country = "US")
        {
            UserType = userType;
            Country = country;
            ForgetSingletons();
            Debug.Sink = Log.Add;
            if (start) Start();
            if (start && userType == "m") PassStarterSpin();
        }

        /// <summary>A money user's first launch: spins the starter spin and closes its Big Win, as a user does.</summary>
        public void PassStarterSpin()
        {
            Run("click SpinButton");
            Run("wait 8");
            Run("click CoolButton");
            Run("wait 1");
        }

        public void Start()
        {
            Host.Launch.MakeFirstScene(DataFolder, UserType, Country);
            Engine.Frames(60);
        }

        /// <summary>A restart of the app on the same data folder.</summary>
        public void Restart()
        {
            ForgetSingletons();
            Start();
        }

        static void ForgetSingletons()
        {
            foreach (Type t in typeof(GameController).Assembly.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && !b.ContainsGenericParameters && b.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic) is FieldInfo f)
                        f.SetValue(null, null);
            // A start reads the guide's steps anew, as a new process does.
            typeof(View.Window.UIGuideWindow).GetField("_guideStepList", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            View.Window.UIGuideWindow.SetGuideIsShowState(false);
        }

        public void Run(string command) { Host.Program.Run(command.Split(' ')); }

        public GameObject Find(string nameOrPath) { return ScreenDump.FindActive(nameOrPath); }

        public string Screen() { return ScreenDump.Describe(); }

        public void Dispose()
        {
            Debug.Sink = Console.WriteLine;
            Assert.Empty(Engine.Exceptions);
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
