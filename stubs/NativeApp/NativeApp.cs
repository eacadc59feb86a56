// Stand-in for the native app (Android/iOS) around the Unity game: the other side of the bridges'
// CallNative. It answers each method the bridges call from the request and a little state of its
// own (the logged-in user, wallet cards and codes, bonus chests, the best score), shows dialogs and
// ads as shown and closed, and logs analytics. Its answers, like the native side's messages, reach
// Unity on the main loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Native
{
    public static class NativeApp
    {
        /// <summary>Analytics calls as they arrived: method and arguments.</summary>
        public static readonly List<string> Analytics = new List<string>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<string> Reminders = new List<string>();
        /// <summary>Dialogs and ads native showed, by name.</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>The user and config Unity reported after its login; null before or after a failure.</summary>
        public static string User, Config;
        /// <summary>The last LoginFail Unity reported: "code: message".</summary>
        public static string LoginFailure;
        /// <summary>The calendar native holds for getGameCenterData; none unless a test gives one.</summary>
        public static string GameCenterData = "";
        public static string Country = "US";
        public static string Clipboard = "";
        public static int GameDay, BestScore;
        static readonly List<JsonObject> redeemedCards = new List<JsonObject>();
        static readonly Dictionary<string, long> chestReadyAt = new Dictionary<string, long>();

        /// <summary>How long a claimed card cools down before its code can be had.</summary>
        public static long CardCooldownMs = 60 * 1000;
        /// <summary>How long a bonus chest takes to unlock.</summary>
        public static long ChestUnlockMs = 30 * 60 * 1000;
        static readonly int[] ChestRewards = { 50, 100, 200 };
        static readonly string[] CardWorths = { "0.1", "1", "5", "10" };
        static readonly int[] CardPrices = { 1000, 10000, 50000, 100000 };

        /// <summary>A new device: nothing logged in, no cards, no chests.</summary>
        public static void Reset()
        {
            Analytics.Clear(); Toasts.Clear(); Reminders.Clear(); Shown.Clear();
            User = Config = LoginFailure = null;
            GameCenterData = ""; Country = "US"; Clipboard = "";
            GameDay = BestScore = 0;
            redeemedCards.Clear(); chestReadyAt.Clear();
        }

        /// <summary>
        /// A call from a Unity bridge: the bridge's class name, the method, its arguments as JSON ("" for
        /// none). A method that answers later sends a PlatformResponse JSON to `answer` on the main loop;
        /// a method that answers at once returns its value.
        /// </summary>
        public static string Call(string bridge, string method, string args, Action<string> answer)
        {
            JsonNode arg = string.IsNullOrEmpty(args) ? null : JsonNode.Parse(args);
            string bridgeName = bridge.Substring(bridge.LastIndexOf('.') + 1);
            switch (method)
            {
                // ---- account ----
                case "OnCreate":
                    Answer(answer, 0, "", new JsonObject
                    {
                        ["device_id"] = SystemInfo.deviceUniqueIdentifier,
                        ["country_code"] = Country,
                        ["app_version"] = Application.version,
                    });
                    return null;
                case "LoginSucceed":
                case "ReloginSucceed":
                    User = Arg(arg, 0);
                    Config = Arg(arg, 1);
                    LoginFailure = null;
                    Say(method + " " + User);
                    return null;
                case "LoginFail":
                    LoginFailure = Arg(arg, 0) + ": " + Arg(arg, 1);
                    User = Config = null;
                    Say("login failed " + LoginFailure + ", showing the try-again dialog");
                    return null;
                case "DeleteUser":
                    User = null;
                    Say("user deleted");
                    return null;

                // ---- analytics ----
                case "onEvent":
                case "onStartGameLevel":
                case "onFinishGameLevel":
                case "onFailGameLevel":
                case "onGameBuy":
                case "onGameUse":
                case "onGamePay":
                case "onGameBonus":
                case "reportError":
                    string line = method + " " + string.Join(",", Args(arg));
                    Analytics.Add(line);
                    Say("analytics " + line);
                    return null;

                // ---- device and dialogs ----
                case "copyTextToClipboard":
                    Clipboard = Arg(arg, 0);
                    Say("copied " + Clipboard);
                    return null;
                case "remindLocalNotify":
                    Reminders.Add(Arg(arg, 0));
                    Say("reminder " + Arg(arg, 0));
                    return null;
                case "showToast":
                    Toasts.Add(Arg(arg, 0));
                    Say("toast " + Arg(arg, 0));
                    return null;
                case "showRateUs":
                case "showOfferWall":
                case "feedback":
                case "deviceShake":
                case "showCoolDownDialog":
                case "onG3SceneLoaded":
                case "Exit":
                    Shown.Add(method);
                    Say(method + (arg == null ? "" : " " + arg.ToJsonString()));
                    return null;
                case "ShowNegativeNativeDialog":
                    // The negative chest's offer: the user takes it and its app is downloaded.
                    Shown.Add(method);
                    Say("offer for " + Arg(arg, 0) + " coins shown, clicked and its app downloaded");
                    SendToUnity("Gift3Bridge", "OnClickedAdForNegativeChest", "");
                    SendToUnity("Gift3Bridge", "OnDownloadedAdForNegativeChest", "");
                    return null;
                case "showNativeDialog":
                case "showBoxRewardDialog":
                    Shown.Add(method);
                    Say(method + " " + args + " shown and closed");
                    Answer(answer, 0, "", null);
                    return null;
                case "setGameDay":
                    GameDay = int.Parse(Arg(arg, 0));
                    return null;

                // ---- game center, wallet, chests ----
                case "getGameCenterData":
                    return GameCenterData;
                case "refreshWalletStatus":
                    Answer(answer, 0, "", Wallet());
                    return null;
                case "claimCard":
                    ClaimCard(arg as JsonObject, answer);
                    return null;
                case "getCode":
                    GetCode(arg as JsonObject, answer);
                    return null;
                case "refreshBonusChest":
                case "unlockBonusChest":
                case "doBonusChest":
                case "getWatchViewReward":
                    BonusChest(method, Str(arg, "placement_id"), answer);
                    return null;

                // ---- basketball ----
                case "leaderBoard":
                    Answer(answer, 0, "", new JsonObject { ["score_info"] = new JsonObject { ["score"] = BestScore } });
                    return null;
                case "syncScore":
                    BestScore = Math.Max(BestScore, int.Parse(Arg(arg, 0)));
                    return null;
            }
            if (method.Contains("Ad"))
            {
                Shown.Add(method);
                Say("ad " + method + (arg == null ? "" : " " + arg.ToJsonString()) + " shown and closed");
                Answer(answer, 0, "", null);
                return null;
            }
            Say("no method " + method + " on " + bridgeName);
            Answer(answer, 404, "no method " + method, null);
            return null;
        }

        /// <summary>A message from native to a Unity object (UnitySendMessage), delivered on the main loop.</summary>
        public static void SendToUnity(string objectName, string method, string param)
        {
            Engine.RunOnMainThread(() =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target == null) { Debug.LogError("native: no object " + objectName); return; }
                target.SendMessage(method, param);
            });
        }

        static void Say(string text) { Debug.Log("native: " + text); }

        static void Answer(Action<string> answer, int code, string error, JsonNode data)
        {
            if (answer == null) return;
            string json = new JsonObject
            {
                ["meta"] = new JsonObject { ["code"] = code, ["error_message"] = error },
                ["data"] = data == null ? "" : data.ToJsonString(),
            }.ToJsonString();
            Engine.RunOnMainThread(() => answer(json));
        }

        static IEnumerable<string> Args(JsonNode arg)
        {
            if (arg is JsonArray a) return a.Select(v => v == null ? "null" : v is JsonValue ? v.ToString() : v.ToJsonString());
            return arg == null ? new string[0] : new[] { arg.ToString() };
        }

        static string Arg(JsonNode arg, int i) { return Args(arg).ElementAtOrDefault(i); }

        static string Str(JsonNode o, string key)
        {
            JsonNode v = (o as JsonObject)?[key];
            return v == null ? "" : v.ToString();
        }

        static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        // ---- wallet: cards to claim for coins, then a cooling-down wait, then a code ----
        static JsonObject Wallet()
        {
            JsonArray cards = new JsonArray();
            for (int i = 0; i < CardWorths.Length; i++)
                cards.Add(new JsonObject { ["worth"] = CardWorths[i], ["price"] = CardPrices[i] });
            JsonArray redeemed = new JsonArray();
            foreach (JsonObject card in redeemedCards) redeemed.Add(CardNow(card));
            return new JsonObject
            {
                ["wallet"] = new JsonObject { ["redeemed_card_count"] = redeemedCards.Count, ["redeemed_card_list"] = redeemed },
                ["card_list"] = cards,
                ["available_currency_list"] = new JsonArray { new JsonObject { ["currency"] = "USD", ["desc"] = "$" } },
                ["available_card_type_list"] = new JsonArray { new JsonObject { ["card_type"] = "amazon" } },
            };
        }

        /// <summary>The card as it stands now: cooling down until its time is up, then ready for its code.</summary>
        static JsonObject CardNow(JsonObject card)
        {
            JsonObject c = (JsonObject)card.DeepClone();
            if ((string)c["status"] == "cooling_down")
            {
                long remain = (long)c["card_timestamp"] + CardCooldownMs - Now();
                if (remain <= 0) { card["status"] = "ready_to_get_code"; c["status"] = "ready_to_get_code"; remain = 0; }
                c["cool_down_remain_time"] = remain;
            }
            return c;
        }

        static void ClaimCard(JsonObject req, Action<string> answer)
        {
            string worth = Str(req, "worth");
            int card = Array.IndexOf(CardWorths, worth);
            if (card < 0) { Answer(answer, 1, "no card worth " + worth, null); return; }
            string user = User == null ? "" : Str(JsonNode.Parse(User), "user_id");
            if (!GameServer.GiftServer.SpendCoins(user, CardPrices[card])) { Answer(answer, 3, "not enough coins for the card worth " + worth, null); return; }
            long stamp = Now() + redeemedCards.Count;
            redeemedCards.Add(new JsonObject
            {
                ["worth"] = worth,
                ["currency"] = Str(req, "currency"),
                ["card_type"] = Str(req, "card_type"),
                ["card_timestamp"] = stamp,
                ["status"] = "cooling_down",
                ["cool_down_remain_time"] = CardCooldownMs,
                ["claim_code"] = "",
            });
            // The end of the card's cool-down, kept in the app's prefs under its timestamp, where the wallet reads it.
            PlayerPrefs.SetString(stamp.ToString(), (stamp + CardCooldownMs).ToString());
            Say("card " + worth + " claimed");
            Answer(answer, 0, "", Wallet());
        }

        static void GetCode(JsonObject req, Action<string> answer)
        {
            long stamp = req == null ? 0 : (long)req["card_timestamp"];
            JsonObject card = redeemedCards.FirstOrDefault(c => (long)c["card_timestamp"] == stamp);
            if (card == null) { Answer(answer, 1, "no such card", null); return; }
            JsonObject now = CardNow(card);
            if ((string)now["status"] == "cooling_down") { Answer(answer, 2, "the card is still cooling down", null); return; }
            if ((string)card["status"] != "complete")
            {
                card["status"] = "complete";
                card["claim_code"] = "GC" + stamp.ToString("X");
            }
            Answer(answer, 0, "", CardNow(card));
        }

        // ---- bonus chests: locked, unlocking for a while, then ready to open for coins ----
        static void BonusChest(string method, string placement, Action<string> answer)
        {
            long readyAt;
            bool unlocking = chestReadyAt.TryGetValue(placement, out readyAt);
            int reward = ChestRewards[Math.Abs(placement.GetHashCode()) % ChestRewards.Length];
            if (method == "getWatchViewReward")
            {
                Shown.Add("video " + placement);
                Say("video ad " + placement + " shown and closed");
            }
            else if (method == "unlockBonusChest" && !unlocking)
            {
                chestReadyAt[placement] = readyAt = Now() + ChestUnlockMs;
                unlocking = true;
            }
            else if (method == "doBonusChest")
            {
                if (!unlocking || readyAt > Now()) { Answer(answer, 1, "the chest is not ready", null); return; }
                chestReadyAt.Remove(placement);
                Answer(answer, 0, "", new JsonObject { ["placement_id"] = placement, ["status"] = "opened", ["reward"] = reward });
                return;
            }
            string status = !unlocking ? "locked" : readyAt > Now() ? "unlocking" : "ready";
            Answer(answer, 0, "", new JsonObject
            {
                ["placement_id"] = placement,
                ["status"] = status,
                ["reward"] = reward,
                ["remain_time"] = unlocking ? Math.Max(0, readyAt - Now()) : 0,
                // Every ad of this stand-in shows, so the video that unlocks a chest is always ready.
                ["video_ready"] = true,
            });
        }
    }
}
