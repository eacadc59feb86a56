// The host: it plays the engine's part. It makes the first scene, runs frames of 1/60 s, prints the
// log, and reads one command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public static class Program
    {
        const string Help = "commands: frames N | wait SECONDS | tap [X Y] | touches N | key NAME | click NAME_OR_PATH[#N] | " +
            "trigger OBJECT COLLIDER_NAME [exit] | collide OBJECT TAG | event OBJECT METHOD | focus true|false | screen | quit";

        /// <summary>
        /// Options are read in pairs, and the loop stops one short of the end, so a flag given last
        /// without a value is ignored. A repeated flag keeps its last value. The two switch flags
        /// become true only for the exact word "on".
        /// </summary>
        public static int Main(string[] args)
        {
            string data = ".gamedata", userType = "g", country = "US";
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--data") data = args[i + 1];
                if (args[i] == "--user-type") userType = args[i + 1];
                if (args[i] == "--country") country = args[i + 1];
                if (args[i] == "--skin-game") GameServer.GiftServer.SkinGameInMoney = args[i + 1] == "on";
                if (args[i] == "--gift-grab") GameServer.GiftServer.GiftGrab = args[i + 1] == "on";
            }
            Launch.MakeFirstScene(data, userType, country);
            // Runs 60 frames before any command is read, so the launch scene's setup gets frames
            // to run.
            Engine.Frames(60);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are treated as comments.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // The quit request is checked only when a line arrives, so the loop ends on the
                // first line read after the request.
                if (line == "quit" || Application.QuitRequested) break;
                // Empty entries are dropped, so "tap  10 20" still gives three words. A failing
                // command, such as a bad number, a missing word or an unknown object, prints its
                // message and the loop goes on.
                try { Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
                catch (Exception e) { Console.WriteLine("host: " + e.Message); }
            }
            return 0;
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same under any system locale.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static GameObject Object(string name)
        {
            GameObject go = ScreenDump.FindActive(name);
            if (go == null) throw new ArgumentException("no active object " + name);
            return go;
        }

        /// <summary>Runs frames until the input given has been seen and released.</summary>
        static void Settle()
        {
            // The do-while runs at least one frame, even when no input is pending.
            do Engine.Frame(); while (Input.Pending);
        }

        public static void Run(string[] cmd)
        {
            switch (cmd[0])
            {
                case "frames": Engine.Frames(int.Parse(cmd[1])); break;
                case "wait": Engine.Wait(Number(cmd[1])); break;
                case "tap":
                    // Coordinates are used only when both are given; "tap 5" falls back to the
                    // default tap.
                    if (cmd.Length >= 3) Input.Tap(Number(cmd[1]), Number(cmd[2])); else Input.Tap();
                    Settle();
                    break;
                case "touches": Input.Touches(int.Parse(cmd[1])); Settle(); break;
                // Key names match without regard to case, so "escape" parses as KeyCode.Escape.
                case "key": Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), cmd[1], true)); Settle(); break;
                case "click": Clicks.Click(Object(cmd[1])); Engine.Frame(); break;
                case "trigger":
                    // Only a fourth word of exactly "exit" makes this an exit; anything else is an
                    // enter.
                    Physics2D.Trigger(Object(cmd[1]), Object(cmd[2]), cmd.Length > 3 && cmd[3] == "exit");
                    Engine.Frame();
                    break;
                case "collide":
                    GameObject body = GameObject.FindWithTag(cmd[2]);
                    // When no object carries the tag, a new one is made with that name and tag, so
                    // the collision still has a body.
                    if (body == null) { body = new GameObject(cmd[2]); body.tag = cmd[2]; }
                    Physics2D.Collide(Object(cmd[1]), body);
                    Engine.Frame();
                    break;
                case "event": Object(cmd[1]).SendMessage(cmd[2]); Engine.Frame(); break;
                case "focus": Engine.SendToAll("OnApplicationFocus", bool.Parse(cmd[1])); Engine.Frame(); break;
                // Prints the screen without running a frame.
                case "screen": Console.Write(ScreenDump.Describe()); break;
                default: Console.WriteLine(Help); break;
            }
        }
    }
}
