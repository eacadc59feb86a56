// Stand-in for the game server the GiftClient requests go to: an HTTP server on 127.0.0.1, started by
// the host and by the tests on the port of the client's setting. It serves the routes the client
// sends and computes each answer from the request and the user's state: the calendar of days with
// their game maps, the reward of a play and the stars it collects, the day's big reward or its gift
// grab round, the like bonus, the coins and hearts.
// Users are kept in a file of the data folder, so a restart finds them again. A new user's type
// ("m" or "g") is the server's setting, given by the host's --user-type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public static class GiftServer
    {
        /// <summary>The type a new user gets: "m" (the gift app) or "g" (the basketball game).</summary>
        public static string NewUserType = "g";
        /// <summary>The remote switch need_show_gift_grab: the daily bonus is the gift grab, not the cash spin.</summary>
        public static bool GiftGrab;
        /// <summary>The requests served, as "METHOD /route body", in order; a new data folder starts it anew.</summary>
        public static readonly List<string> Requests = new List<string>();
        /// <summary>How long a new day cools down once the day before is done.</summary>
        public static int CooldownSeconds = 60;
        /// <summary>The remote config's switch that puts the app's own game (basketball) in the quick hit's place.</summary>
        public static bool SkinGameInMoney;

        static HttpListener listener;
        static int port;
        static string stateFile;
        static JsonObject users = new JsonObject();
        static readonly object gate = new object();

        // A day's map: game id, level and the stars each game holds, in the order they are played.
        static readonly string[] MapGames = { "LuckySpinStar", "FreeChestStar", "SlotsStar", "QuickHitStar", "LuckySpinStar", "FreeChestStar", "SlotsStar", "QuickHitStar" };
        static readonly int[] MapLevels = { 1, 1, 1, 1, 2, 2, 2, 2 };
        static readonly int[] MapStars = { 3, 1, 3, 2, 3, 1, 3, 2 };
        // The gift grab round: stages of four boxes, every tenth a jackpot, the last a super jackpot.
        const int GiftGrabStages = 30;
        static readonly string[][] GiftGrabCoins = { new[] { "5", "10", "20" }, new[] { "50", "100" }, new[] { "200", "250" } };
        static readonly string[][] GiftGrabCards = { new[] { "0.25", "0.5" }, new[] { "1", "2" }, new[] { "5", "10" } };
        static readonly string[] GiftGrabHearts = { "1", "2", "3" };
        const int BigWin = 200;
        const int CalendarDays = 3;

        public static bool Running { get { return listener != null && listener.IsListening; } }

        /// <summary>Listens on 127.0.0.1:port; a server already listening there is kept.</summary>
        public static void Start(int onPort)
        {
            if (Running && port == onPort) return;
            Stop();
            port = onPort;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            HttpListener current = listener;
            Task.Run(() => Serve(current));
        }

        public static void Stop()
        {
            if (listener == null) return;
            try { listener.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }

        /// <summary>The users of this data folder; new users get the given type.</summary>
        public static void UseData(string dataFolder, string newUserType)
        {
            lock (gate)
            {
                NewUserType = newUserType;
                stateFile = Path.Combine(Path.GetFullPath(dataFolder), "gameserver.json");
                users = File.Exists(stateFile) ? (JsonObject)JsonNode.Parse(File.ReadAllText(stateFile)) : new JsonObject();
                Requests.Clear();
            }
        }

        /// <summary>Takes the coins from the user's account, as native's claim of a gift card does; false when too few.</summary>
        public static bool SpendCoins(string userId, int coins) { return AddCoins(userId, -coins); }

        /// <summary>Pays the coins into the user's account, as native's opening of a ready bonus chest does;
        /// false, with nothing changed, when that would leave the account below zero.</summary>
        public static bool AddCoins(string userId, int coins)
        {
            lock (gate)
            {
                JsonObject user = users[userId] as JsonObject;
                if (user == null || Int(user, "coins") + coins < 0) return false;
                user["coins"] = Int(user, "coins") + coins;
                Save();
                return true;
            }
        }

        /// <summary>Hands the gift cards the user won in gift grab rounds over to native's wallet, once.</summary>
        public static List<string> TakeWonCards(string userId)
        {
            lock (gate)
            {
                JsonArray cards = (users[userId] as JsonObject)?["won_cards"] as JsonArray;
                if (cards == null) return new List<string>();
                ((JsonObject)users[userId]).Remove("won_cards");
                Save();
                return cards.Select(c => c.ToString()).ToList();
            }
        }

        static async Task Serve(HttpListener on)
        {
            while (on.IsListening)
            {
                HttpListenerContext context;
                try { context = await on.GetContextAsync(); }
                catch (Exception) { return; }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                JsonObject answer;
                lock (gate)
                {
                    Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
                    answer = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static JsonObject Handle(string method, string path, string body)
        {
            JsonObject input = string.IsNullOrEmpty(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject ?? new JsonObject();
            string[] parts = path.Trim('/').Split('/');
            if (method != "POST") return Fail(405, "method not allowed");
            if (path == "/user/login") return Login(input);
            if (parts.Length == 3 && (parts[0] == "game_center" || parts[0] == "bonus" || parts[0] == "gift_grab"))
            {
                JsonObject user = users[parts[2]] as JsonObject;
                if (user == null) return Fail(401, "no user " + parts[2]);
                JsonObject answer;
                switch (parts[0] + "/" + parts[1])
                {
                    case "game_center/refresh_status": answer = Ok(Calendar(user)); break;
                    case "game_center/play_game": answer = PlayGame(user, input); break;
                    case "game_center/get_big_reward": answer = BigReward(user); break;
                    case "bonus/like_bonus": answer = LikeBonus(user); break;
                    case "gift_grab/refresh_status": answer = GiftGrabStatus(user); break;
                    case "gift_grab/get_reward": answer = GiftGrabReward(user, input); break;
                    default: return Fail(404, "no route " + path);
                }
                Save();
                return answer;
            }
            return Fail(404, "no route " + path);
        }

        static JsonObject Ok(JsonNode data)
        {
            return new JsonObject { ["meta"] = new JsonObject { ["code"] = 0, ["error_message"] = "" }, ["data"] = data };
        }

        static JsonObject Fail(int code, string message)
        {
            return new JsonObject { ["meta"] = new JsonObject { ["code"] = code, ["error_message"] = message } };
        }

        static void Save()
        {
            if (stateFile != null) File.WriteAllText(stateFile, users.ToJsonString());
        }

        static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

        static string Text(JsonObject o, string key) { JsonNode v = o[key]; return v == null ? "" : v.ToString(); }
        static int Int(JsonObject o, string key) { JsonNode v = o[key]; return v == null ? 0 : (int)v; }

        // ---- login ----
        static JsonObject Login(JsonObject input)
        {
            string id = Text(input, "user_id");
            string type = Text(input, "ut");
            JsonObject user = id.Length > 0 ? users[id] as JsonObject : null;
            if (user == null)
            {
                id = "u" + (users.Count + 1);
                user = new JsonObject
                {
                    ["user_id"] = id,
                    ["ut"] = NewUserType,
                    ["coins"] = 0,
                    ["day"] = 1,
                    ["cooldown_until"] = 0L,
                    ["progress"] = new JsonArray(MapStars.Select(s => (JsonNode)0).ToArray()),
                    ["big_reward_collected"] = false,
                    ["plays"] = 0,
                    ["hearts"] = 1,
                };
                users[id] = user;
            }
            if (type.Length > 0) user["ut"] = type;
            user["country_code"] = Text(input, "country_code");
            Save();
            JsonNode config = JsonNode.Parse(RemoteConfig);
            config["switchers_config"]["need_show_gift_grab"] = GiftGrab;
            config["misc_config"]["skin_game_in_money_config"]["enable"] = SkinGameInMoney;
            return Ok(new JsonObject { ["user"] = PublicUser(user), ["remote_config"] = config });
        }

        static JsonObject PublicUser(JsonObject user)
        {
            return new JsonObject
            {
                ["user_id"] = Text(user, "user_id"),
                ["ut"] = Text(user, "ut"),
                ["coins"] = Int(user, "coins"),
                ["country_code"] = Text(user, "country_code"),
            };
        }

        // ---- the calendar ----
        static int[] Progress(JsonObject user) { return ((JsonArray)user["progress"]).Select(n => (int)n).ToArray(); }

        static bool DayDone(JsonObject user)
        {
            int[] progress = Progress(user);
            return progress.Select((p, i) => p >= MapStars[i]).All(b => b) && (bool)user["big_reward_collected"];
        }

        /// <summary>A finished day gives way to the next, which cools down for a while first.</summary>
        static JsonObject Calendar(JsonObject user)
        {
            if (DayDone(user))
            {
                user["day"] = Int(user, "day") + 1;
                user["progress"] = new JsonArray(MapStars.Select(s => (JsonNode)0).ToArray());
                user["big_reward_collected"] = false;
                user["cooldown_until"] = Now() + CooldownSeconds * 1000L;
            }
            int day = Int(user, "day");
            long remain = (long)user["cooldown_until"] - Now();
            JsonArray days = new JsonArray();
            for (int d = day; d < day + CalendarDays; d++)
            {
                bool current = d == day;
                int[] progress = current ? Progress(user) : new int[MapStars.Length];
                days.Add(new JsonObject
                {
                    ["day"] = d,
                    ["status"] = !current ? "locked" : remain > 0 ? "cooling_down" : "playing",
                    ["cool_down_remain_time"] = current && remain > 0 ? remain : 0,
                    ["collected_star"] = progress.Sum(),
                    ["star_count"] = MapStars.Sum(),
                    ["max_reward"] = Enumerable.Range(0, MapGames.Length).Sum(i => MaxReward(i) * MapStars[i]),
                    ["big_reward_collected"] = current && (bool)user["big_reward_collected"],
                    ["game_map"] = new JsonArray(Enumerable.Range(0, MapGames.Length).Select(i => (JsonNode)GameInfo(i, progress)).ToArray()),
                });
            }
            return new JsonObject { ["game_calendar"] = days };
        }

        static int Playing(int[] progress)
        {
            for (int i = 0; i < progress.Length; i++)
                if (progress[i] < MapStars[i]) return i;
            return -1;
        }

        static JsonObject GameInfo(int i, int[] progress)
        {
            return new JsonObject
            {
                ["game_id"] = MapGames[i],
                ["game_level"] = MapLevels[i],
                ["star_count"] = MapStars[i],
                ["collected_star"] = progress[i],
                ["is_playing"] = Playing(progress) == i,
                ["game_config"] = GameConfig(i),
            };
        }

        static int[] RewardList(int i)
        {
            int[] list;
            switch (MapGames[i])
            {
                case "LuckySpinStar": list = new[] { 0, 20, 50, 100, 200, 400, 0, 20, 50, 100, 200, 400 }; break;
                case "SlotsStar": list = new[] { 0, 50, 100, 150, 200, 250, 400 }; break;
                case "FreeChestStar": list = new[] { 20, 50, 100 }; break;
                default: return new int[0];
            }
            return list.Select(r => r * MapLevels[i]).ToArray();
        }

        static int CoinsForOneHit(int i) { return MapLevels[i]; }

        static int MaxReward(int i)
        {
            int[] list = RewardList(i);
            return list.Length > 0 ? list.Max() : CoinsForOneHit(i) * 100;
        }

        static JsonObject GameConfig(int i)
        {
            JsonObject config = new JsonObject();
            int[] list = RewardList(i);
            if (list.Length > 0) config["reward_list"] = string.Join(",", list);
            if (MapGames[i] == "QuickHitStar")
            {
                config["game_duration_time"] = 15000 + 5000 * (MapLevels[i] - 1);
                config["coin_count_for_one_hit"] = CoinsForOneHit(i);
            }
            return config;
        }

        // ---- plays ----
        static Random Dice(JsonObject user)
        {
            int seed = Text(user, "user_id").Aggregate(17, (h, c) => h * 31 + c) ^ (Int(user, "plays") * 7919);
            user["plays"] = Int(user, "plays") + 1;
            return new Random(seed);
        }

        /// <summary>
        /// A play of the game in play: a wheel, a slot or a chest pays one of its rewards, a quick hit
        /// pays its score in coins. Each play collects a star; a game with all its stars gives way to
        /// the next.
        /// </summary>
        static JsonObject PlayGame(JsonObject user, JsonObject input)
        {
            if ((long)user["cooldown_until"] > Now()) return Fail(2, "the day is cooling down");
            int[] progress = Progress(user);
            int i = Playing(progress);
            if (i < 0 || MapGames[i] != Text(input, "game_id") || MapLevels[i].ToString() != Text(input, "game_level"))
                return Fail(3, "not the game in play");
            int[] list = RewardList(i);
            int reward = list.Length > 0 ? list[Dice(user).Next(list.Length)] : Math.Max(0, Int(input, "score")) * CoinsForOneHit(i);
            progress[i]++;
            user["progress"] = new JsonArray(progress.Select(p => (JsonNode)p).ToArray());
            user["coins"] = Int(user, "coins") + reward;
            JsonObject answer = new JsonObject
            {
                ["reward"] = reward,
                ["is_big_win"] = reward >= BigWin,
                ["collected_star"] = progress[i],
                ["star_count"] = MapStars[i],
                ["no_more_next_game"] = progress[i] >= MapStars[i] && Playing(progress) < 0,
            };
            if (progress[i] >= MapStars[i] && Playing(progress) >= 0)
                answer["next_game"] = GameInfo(Playing(progress), progress);
            return Ok(answer);
        }

        /// <summary>The day's big reward, once all its stars are collected.</summary>
        static JsonObject BigReward(JsonObject user)
        {
            if (Playing(Progress(user)) >= 0) return Fail(4, "stars are still to collect");
            if ((bool)user["big_reward_collected"]) return Fail(5, "the big reward is already collected");
            JsonArray prizes = (JsonArray)JsonNode.Parse(RemoteConfig)["big_reward_config"]["reward_list"];
            string prize = prizes[Dice(user).Next(prizes.Count)].ToString();
            int reward;
            int.TryParse(prize, out reward);
            user["big_reward_collected"] = true;
            user["coins"] = Int(user, "coins") + reward;
            return Ok(new JsonObject { ["big_reward"] = prize, ["is_big_win"] = reward >= 500 });
        }

        /// <summary>
        /// The day's gift grab round, in place of the big reward once all its stars are collected:
        /// the user's hearts and the stages, kept until the round ends. Each stage holds a coin, a
        /// heart, a card and a cross, one of them hit; a jackpot's hit is never the cross.
        /// </summary>
        static JsonObject GiftGrabStatus(JsonObject user)
        {
            if (Playing(Progress(user)) >= 0) return Fail(4, "stars are still to collect");
            if ((bool)user["big_reward_collected"]) return Fail(5, "the big reward is already collected");
            if (user["gift_grab"] == null)
            {
                Random dice = Dice(user);
                JsonArray stages = new JsonArray();
                for (int s = 1; s <= GiftGrabStages; s++)
                {
                    bool super = s == GiftGrabStages, jackpot = !super && s % 10 == 0;
                    int size = super ? 2 : jackpot ? 1 : 0;
                    string[] types = { "coin", "heart", "card", "cross" };
                    string[] rewards = { GiftGrabCoins[size][dice.Next(GiftGrabCoins[size].Length)], GiftGrabHearts[size], GiftGrabCards[size][dice.Next(GiftGrabCards[size].Length)], "0" };
                    int hit = dice.Next(size > 0 ? 3 : 4);
                    stages.Add(new JsonObject
                    {
                        ["stage_index"] = s.ToString(),
                        ["jackpot"] = jackpot,
                        ["super_jackpot"] = super,
                        ["reward_list"] = new JsonArray(types.Select((t, i) => (JsonNode)new JsonObject { ["hit"] = i == hit, ["reward_type"] = t, ["reward"] = rewards[i] }).ToArray()),
                    });
                }
                user["gift_grab"] = stages;
            }
            return Ok(new JsonObject { ["heart_count"] = Int(user, "hearts"), ["stage_reward_sequence"] = user["gift_grab"].DeepClone() });
        }

        /// <summary>
        /// Ends the round at the stage it finished at: the stages passed before it keep their hit
        /// coins, hearts and cards, the last stage too once opened; 0 forfeits all. The cards won add
        /// up to one card kept for native's wallet. The hearts used are spent, and the day's daily
        /// bonus is done.
        /// </summary>
        static JsonObject GiftGrabReward(JsonObject user, JsonObject input)
        {
            JsonArray stages = user["gift_grab"] as JsonArray;
            if (stages == null) return Fail(7, "no gift grab round");
            int finished = Int(input, "finished_stage_index");
            int kept = finished >= stages.Count ? stages.Count : Math.Max(0, finished - 1);
            int coins = 0, hearts = Int(user, "hearts") - Int(input, "used_heart_count");
            double card = 0;
            foreach (JsonNode stage in stages.Take(kept))
            {
                JsonNode hit = ((JsonArray)stage["reward_list"]).First(r => (bool)r["hit"]);
                if (Text((JsonObject)hit, "reward_type") == "coin") coins += int.Parse(Text((JsonObject)hit, "reward"));
                if (Text((JsonObject)hit, "reward_type") == "heart") hearts += int.Parse(Text((JsonObject)hit, "reward"));
                if (Text((JsonObject)hit, "reward_type") == "card") card += double.Parse(Text((JsonObject)hit, "reward"), CultureInfo.InvariantCulture);
            }
            if (card > 0)
            {
                if (user["won_cards"] == null) user["won_cards"] = new JsonArray();
                ((JsonArray)user["won_cards"]).Add(card.ToString(CultureInfo.InvariantCulture));
            }
            user["coins"] = Int(user, "coins") + coins;
            user["hearts"] = Math.Max(0, hearts);
            user["big_reward_collected"] = true;
            user.Remove("gift_grab");
            return Ok(new JsonObject { ["user"] = PublicUser(user) });
        }

        /// <summary>The config's like bonus, paid once.</summary>
        static JsonObject LikeBonus(JsonObject user)
        {
            if (user["like_bonus_collected"] != null) return Fail(6, "the like bonus is already collected");
            int reward = (int)JsonNode.Parse(RemoteConfig)["bonus_config"]["like_bonus"]["reward"];
            user["like_bonus_collected"] = true;
            user["coins"] = Int(user, "coins") + reward;
            return Ok(new JsonObject { ["reward"] = reward });
        }

        // The remote config every user gets at login.
        const string RemoteConfig = """
        {
          "switchers_config": { "need_show_gift_grab": false, "has_debug_function": true, "need_show_rate_us": true },
          "misc_config": {
            "show_collected_stars_ad_gameday": 2,
            "gdpr_config": { "enable": true, "country_list": "AT,BE,BG,CY,CZ,DE,DK,EE,ES,FI,FR,GB,GR,HR,HU,IE,IT,LT,LU,LV,MT,NL,PL,PT,RO,SE,SI,SK", "privacy_url": "https://example.com/privacy" },
            "rate_us_config": { "need_show": true, "show_gameday": 2 },
            "skin_game_in_money_config": { "enable": false, "basketball": { "game_duration_in_seconds": 30 } },
            "trigger_offerwall_box": { "game_day": 3, "offerwall_action": "offerwall" }
          },
          "ui_params_config": {},
          "iap_config": { "iap_list": [
            { "product_id": "coins_1000", "reward_count": 1000, "price": "0.99" },
            { "product_id": "coins_6000", "reward_count": 6000, "price": "4.99" },
            { "product_id": "coins_15000", "reward_count": 15000, "price": "9.99" } ] },
          "native_ads_config": "{\"banner\":\"setting\",\"big_win\":\"big_win\"}",
          "ow_config": {},
          "bonus_config": { "like_bonus": { "enable": true, "title": "Like us", "message": "Rate us 5 stars and get 100 coins!", "reward": 100 } },
          "big_reward_config": { "reward_list": ["50", "100", "150", "200", "300", "500", "800", "1000"] },
          "bsk_config": { "IsLadyUser": false, "ModeUnlocks": [
            { "mode": "PvP", "type": "BestScore", "value": 20, "desc": "Best score {0}/20", "toast": "Score 20 in Classic to unlock PvP" } ] }
        }
        """;
    }
}
