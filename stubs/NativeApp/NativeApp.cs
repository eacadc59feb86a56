// Stand-in for the native app (Android/iOS) around the Unity game: the other side of the bridges'
// CallNative. It answers each method the bridges call from the request and a little state of its own
// (the logged-in user, wallet cards and codes, bonus chests, the best score), shows dialogs and ads
// as shown and closed (an ad only hidden as hidden), gives the style of a place's next ad going round
// the styles with each ad there, and logs analytics. The cards, chests and best score are kept in a
// file of the data folder, so a restart finds them again. Its answers, like the native side's
// messages, reach Unity on the main loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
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
        static List<JsonObject> redeemedCards = new List<JsonObject>();
        static Dictionary<string, long> chestReadyAt = new Dictionary<string, long>();
        static string stateFile;

        /// <summary>How long a claimed card cools down before its code can be had.</summary>
        public static long CardCooldownMs = 60 * 1000;
        /// <summary>How long a bonus chest takes to unlock.</summary>
        public static long ChestUnlockMs = 30 * 60 * 1000;
        static readonly int[] ChestRewards = { 50, 100, 200 };
        static readonly string[] CardWorths = { "0.1", "1", "5", "10" };
        static readonly int[] CardPrices = { 1000, 10000, 50000, 100000 };
        static readonly string[] AdStyles = { "video", "interstitial", "big_win" };
        static readonly Dictionary<string, int> adsAt = new Dictionary<string, int>();

        /// <summary>
        /// A start of the app on the data folder: nothing logged in, the player's country, and the
        /// wallet cards, bonus chests and best score the folder keeps.
        /// </summary>
        public static void UseData(string dataFolder, string country)
        {
            Analytics.Clear(); Toasts.Clear(); Reminders.Clear(); Shown.Clear();
            User = Config = LoginFailure = null;
            GameCenterData = ""; Country = country; Clipboard = "";
            GameDay = 0;
            adsAt.Clear();
            stateFile = Path.Combine(Path.GetFullPath(dataFolder), "native.json");
            JsonNode state = JsonNode.Parse(File.Exists(stateFile) ? File.ReadAllText(stateFile) : "{\"cards\":[],\"chests\":{},\"best_score\":0}");
            redeemedCards = state["cards"].Deserialize<List<JsonObject>>();
            chestReadyAt = state["chests"].Deserialize<Dictionary<string, long>>();
            BestScore = (int)state["best_score"];
        }

        static void Save()
        {
            File.WriteAllText(stateFile, JsonSerializer.Serialize(new { cards = redeemedCards, chests = chestReadyAt, best_score = BestScore }));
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
                    foreach (string worth in GameServer.GiftServer.TakeWonCards(UserId()))
                    {
                        AddCard(worth, "USD", "amazon");
                        Say("card " + worth + " won in the gift grab");
                    }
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
                    Save();
                    return null;
            }
            if (method == "nextAdStyleAtPlace") return NextAdStyle(Arg(arg, 0));
            if (method.StartsWith("hide"))
            {
                Say("ad " + method + " hidden");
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
            if (!GameServer.GiftServer.SpendCoins(UserId(), CardPrices[card])) { Answer(answer, 3, "not enough coins for the card worth " + worth, null); return; }
            AddCard(worth, Str(req, "currency"), Str(req, "card_type"));
            Say("card " + worth + " claimed");
            Answer(answer, 0, "", Wallet());
        }

        /// <summary>The style of the next ad at the place, going round the styles with each ad native readies there.</summary>
        static string NextAdStyle(string place)
        {
            int count;
            adsAt.TryGetValue(place, out count);
            adsAt[place] = count + 1;
            Say("next ad at " + place + ": " + AdStyles[count % AdStyles.Length]);
            return AdStyles[count % AdStyles.Length];
        }

        static string UserId() { return User == null ? "" : Str(JsonNode.Parse(User), "user_id"); }

        /// <summary>A card of the user's, claimed or won: it cools down from now, then gets its code.</summary>
        static void AddCard(string worth, string currency, string cardType)
        {
            long stamp = Now() + redeemedCards.Count;
            redeemedCards.Add(new JsonObject
            {
                ["worth"] = worth,
                ["currency"] = currency,
                ["card_type"] = cardType,
                ["card_timestamp"] = stamp,
                ["status"] = "cooling_down",
                ["cool_down_remain_time"] = CardCooldownMs,
                ["claim_code"] = "",
            });
            // The end of the card's cool-down, kept in the app's prefs under its timestamp, where the wallet reads it.
            PlayerPrefs.SetString(stamp.ToString(), (stamp + CardCooldownMs).ToString());
            Save();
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
                Save();
            }
            Answer(answer, 0, "", CardNow(card));
        }

        // ---- bonus chests: locked, unlocking for a while, then ready to open for coins ----
        static void BonusChest(string method, string placement, Action<string> answer)
        {
            long readyAt;
            bool unlocking = chestReadyAt.TryGetValue(placement, out readyAt);
            int reward = ChestRewards[placement.Sum(c => c) % ChestRewards.Length];
            if (method == "getWatchViewReward")
            {
                Shown.Add("video " + placement);
                Say("video ad " + placement + " shown and closed");
            }
            else if (method == "unlockBonusChest" && !unlocking)
            {
                chestReadyAt[placement] = readyAt = Now() + ChestUnlockMs;
                unlocking = true;
                Save();
            }
            else if (method == "doBonusChest")
            {
                if (!unlocking || readyAt > Now()) { Answer(answer, 1, "the chest is not ready", null); return; }
                chestReadyAt.Remove(placement);
                Save();
                GameServer.GiftServer.AddCoins(UserId(), reward);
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
