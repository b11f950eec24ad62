// Stand-in for the game server's data (NetModel.Serverurl): one in-memory record per player, keyed by
// token and by device id, each new player a copy of seed.json; replies are built from that record in
// the shapes src/NetControl.cs and the views deserialize ({"code","msg","data"}). Given a save file,
// the players are read from it at start and written to it whenever one changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// One player's record. JSON pieces keep the key names the client models read.
    /// </summary>
    class Player
    {
        public string Device;
        public string Token;
        public int Uid;
        public string Game;
        public JObject Info;          // name, coin, diamonds, player_id, rank, star, tili, ...
        public long NextTiliAt;       // unix seconds of the next stamina point, 0 when full
        public JArray Heroes;
        public JArray Soldiers;
        public JArray Equipment;
        public JArray Fragments;
        public int SignDay;
        public JArray SignList;
        public string SignDate = "";  // date of the last sign-in
        public JArray Tasks;
        public string TaskDate;
        public JArray Rewards;
        public double Money;
        public JArray WithdrawalAmount;
        public JArray SpecialArr;
        public JArray SpecialStatus;
        public JArray TixianSign;
        public string TixianDate;
        public int IsBind;
        public int BindType;
        public JObject WxInfo;
        public JArray WithdrawLog = new JArray();
        public long RenamedAt;        // unix seconds of the last rename; another waits 15 minutes
    }

    public class GameState
    {
        readonly JObject seed;
        readonly Dictionary<string, Player> by_token = new Dictionary<string, Player>();
        readonly Dictionary<string, Player> by_device = new Dictionary<string, Player>();
        readonly Random random = new Random();
        int next_uid = 100001;
        string save_path;
        string saved;

        GameState(JObject seed)
        {
            this.seed = seed;
        }

        internal static GameState Load(string seedPath, string savePath = null)
        {
            if (string.IsNullOrEmpty(seedPath))
            {
                seedPath = Path.Combine(AppContext.BaseDirectory, "seed.json");
                if (!File.Exists(seedPath))
                {
                    seedPath = Path.Combine(Path.GetDirectoryName(typeof(GameState).Assembly.Location) ?? "", "seed.json");
                }
            }
            var state = new GameState(JObject.Parse(File.ReadAllText(seedPath))) { save_path = savePath };
            if (savePath != null && File.Exists(savePath))
            {
                state.saved = File.ReadAllText(savePath);
                foreach (Player p in JsonConvert.DeserializeObject<List<Player>>(state.saved))
                {
                    state.by_device[p.Device] = p;
                    state.by_token[p.Token] = p;
                    state.next_uid = Math.Max(state.next_uid, p.Uid + 1);
                }
            }
            return state;
        }

        /// <summary>
        /// Writes every player to the save file, if there is one and something changed.
        /// </summary>
        internal void Save()
        {
            lock (this)
            {
                string text = save_path == null ? null : JsonConvert.SerializeObject(by_device.Values);
                if (text != saved)
                {
                    File.WriteAllText(save_path, text);
                    saved = text;
                }
            }
        }

        /// <summary>
        /// A copy of the player's fields as api/getUserInfo sends them (name, coin, diamonds,
        /// player_id, rank, star, tili, tili_left_time, audio_state, music_state), looked up by token
        /// or device id; null if there is no such player.
        /// </summary>
        public JObject GetPlayer(string tokenOrDevice)
        {
            lock (this)
            {
                Player p = null;
                if (tokenOrDevice != null && !by_token.TryGetValue(tokenOrDevice, out p))
                {
                    by_device.TryGetValue(tokenOrDevice, out p);
                }
                if (p == null)
                {
                    return null;
                }
                RefreshTili(p);
                return (JObject)p.Info.DeepClone();
            }
        }

        internal static JObject Fail(string msg)
        {
            return new JObject { ["code"] = 0, ["msg"] = msg, ["data"] = new JObject() };
        }

        static JObject Ok(JToken data, string msg = "ok")
        {
            return new JObject { ["code"] = 1, ["msg"] = msg, ["data"] = data ?? new JObject() };
        }

        JObject Config
        {
            get { return (JObject)seed["config"]; }
        }

        static string Today
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
        }

        static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>
        /// Answers one game-server path (already without leading/trailing slashes); null if unknown.
        /// </summary>
        internal JObject Handle(string path, Dictionary<string, string> q)
        {
            string key = path.ToLowerInvariant();
            lock (this)
            {
                if (key == "userapp/getwxtoken")
                {
                    return Login(q);
                }
                if (!Routes.ContainsKey(key))
                {
                    return null;
                }
                Player p = FindByToken(Arg(q, "token"));
                if (p == null)
                {
                    return Fail("token无效，请重新登录");
                }
                RefreshDay(p);
                RefreshTili(p);
                return Routes[key](this, p, q);
            }
        }

        static readonly Dictionary<string, Func<GameState, Player, Dictionary<string, string>, JObject>> Routes =
            new Dictionary<string, Func<GameState, Player, Dictionary<string, string>, JObject>>
        {
            ["api/getuserinfo"] = (s, p, q) => s.UserInfo(p),
            ["wddjw/getfragmentdata"] = (s, p, q) => Ok(p.Fragments.DeepClone()),
            ["wddjw/getequipmentdata"] = (s, p, q) => Ok(p.Equipment.DeepClone()),
            ["wddjw/getheroconfig"] = (s, p, q) => Ok(p.Heroes.DeepClone()),
            ["wddjw/getsoliderconfig"] = (s, p, q) => Ok(p.Soldiers.DeepClone()),
            ["api/getsginlist"] = (s, p, q) => s.SignListReply(p),
            ["api/getdaytasklist"] = (s, p, q) => Ok(p.Tasks.DeepClone()),
            ["wddjw/getrewardconfig"] = (s, p, q) => Ok(p.Rewards.DeepClone()),
            ["gameapi/getredbalance"] = (s, p, q) => s.RedBalance(p),
            ["api/getsigninfonew"] = (s, p, q) => Ok(p.TixianSign.DeepClone()),
            ["api/getwxbinding"] = (s, p, q) => Ok(new JObject { ["isBind"] = p.IsBind, ["bindType"] = p.BindType }),
            ["api/setuserpower"] = (s, p, q) => s.SetUserPower(p, q),
            ["wddjw/rename"] = (s, p, q) => s.Rename(p, q),
            ["api/updateuserinfo"] = (s, p, q) => s.UpdateUserInfo(p, q),
            ["api/dosgin"] = (s, p, q) => s.DoSign(p, q),
            ["api/gettaskreward"] = (s, p, q) => s.TaskReward(p, q),
            ["api/savedaytaskcount"] = (s, p, q) => s.SaveTaskCount(p, q),
            ["wddjw/receivereward"] = (s, p, q) => s.ReceiveReward(p, q),
            ["wddjw/updatesoliderdata"] = (s, p, q) => s.UpdateSoldier(p, q),
            ["wddjw/updateherodata"] = (s, p, q) => s.UpdateHero(p, q),
            ["gameapi/openred"] = (s, p, q) => s.OpenRed(p, q),
            ["wddjw/updatelevel"] = (s, p, q) => s.UpdateLevel(p, q),
            ["gameapi/withdrawalforwx"] = (s, p, q) => s.Withdraw(p, q),
            ["api/withdrawalsignnew"] = (s, p, q) => s.WithdrawalSign(p, q),
            ["wddjw/getranklist"] = (s, p, q) => s.RankListReply(p),
            ["gameapi/bindopenid"] = (s, p, q) => s.BindOpenid(p, q),
            ["gameapi/getwxwithdrawallog"] = (s, p, q) => Ok(p.WithdrawLog.DeepClone()),
        };

        static string Arg(Dictionary<string, string> q, string name)
        {
            return q.TryGetValue(name, out string v) ? v : null;
        }

        static bool IntArg(Dictionary<string, string> q, string name, out int value)
        {
            return int.TryParse(Arg(q, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        static bool FloatArg(Dictionary<string, string> q, string name, out double value)
        {
            return double.TryParse(Arg(q, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        // ---------------------------------------------------------------- login

        const string TokenSalt = "game-server-stand-in";

        /// <summary>
        /// The token is the device id in hex plus a short check, so a token issued before a restart
        /// still finds (a fresh copy of) its player; any other string is unknown.
        /// </summary>
        static string MakeToken(string device)
        {
            string hex = Convert.ToHexString(Encoding.UTF8.GetBytes(device)).ToLowerInvariant();
            return "tk" + hex + "x" + Md5(device + "|" + TokenSalt).Substring(0, 8);
        }

        static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            }
        }

        Player FindByToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            if (by_token.TryGetValue(token, out Player p))
            {
                return p;
            }
            int x = token.LastIndexOf('x');
            if (!token.StartsWith("tk") || x < 2)
            {
                return null;
            }
            string device;
            try
            {
                device = Encoding.UTF8.GetString(Convert.FromHexString(token.Substring(2, x - 2)));
            }
            catch (FormatException)
            {
                return null;
            }
            if (MakeToken(device) != token)
            {
                return null;
            }
            return GetOrCreate(device, "");
        }

        Player GetOrCreate(string device, string game)
        {
            if (by_device.TryGetValue(device, out Player p))
            {
                return p;
            }
            p = NewPlayer(device, game);
            by_device[device] = p;
            by_token[p.Token] = p;
            return p;
        }

        Player NewPlayer(string device, string game)
        {
            var p = new Player
            {
                Device = device,
                Token = MakeToken(device),
                Uid = next_uid++,
                Game = game,
                Info = (JObject)seed["player"].DeepClone(),
                Heroes = (JArray)seed["heroes"].DeepClone(),
                Soldiers = (JArray)seed["soldiers"].DeepClone(),
                Equipment = (JArray)seed["equipment"].DeepClone(),
                Fragments = (JArray)seed["fragments"].DeepClone(),
                SignDay = (int)seed["sign"]["day"],
                SignList = (JArray)seed["sign"]["list"].DeepClone(),
                Tasks = (JArray)seed["tasks"].DeepClone(),
                TaskDate = Today,
                Rewards = (JArray)seed["rewards"].DeepClone(),
                Money = (double)seed["red"]["money"],
                WithdrawalAmount = (JArray)seed["red"]["withdrawal_amount"].DeepClone(),
                SpecialArr = (JArray)seed["red"]["special_arr"].DeepClone(),
                SpecialStatus = (JArray)seed["red"]["special_status"].DeepClone(),
                TixianSign = (JArray)seed["tixian_sign"].DeepClone(),
                TixianDate = Today,
                IsBind = (int)seed["wx"]["isBind"],
                BindType = (int)seed["wx"]["bindType"],
            };
            if ((int)p.Info["tili"] < TiliMax)
            {
                p.NextTiliAt = Now + Math.Max(1, (int)p.Info["tili_left_time"]);
            }
            return p;
        }

        JObject Login(Dictionary<string, string> q)
        {
            string device = Arg(q, "device");
            if (string.IsNullOrEmpty(device))
            {
                return Fail("缺少设备号");
            }
            Player p = GetOrCreate(device, Arg(q, "game") ?? "");
            if (string.IsNullOrEmpty(p.Game))
            {
                p.Game = Arg(q, "game") ?? "";
            }
            return new JObject
            {
                ["code"] = 1,
                ["msg"] = "登录成功",
                ["userinfo"] = new JObject
                {
                    ["token"] = p.Token,
                    ["uid"] = p.Uid,
                    ["nickname"] = (string)p.Info["name"],
                    ["device"] = p.Device,
                },
                ["autho"] = new JObject
                {
                    ["gid"] = (int)Config["gid"],
                    ["game"] = p.Game,
                    ["type"] = Arg(q, "type") ?? "",
                    ["openid"] = (string)p.WxInfo?["openid"] ?? "",
                },
            };
        }

        // ---------------------------------------------------------------- daily resets

        void RefreshDay(Player p)
        {
            string today = Today;
            if (p.TaskDate != today)
            {
                p.TaskDate = today;
                foreach (JObject t in p.Tasks)
                {
                    t["pass_count"] = 0;
                    t["status"] = 0;
                }
            }
            if (p.TixianDate != today)
            {
                p.TixianDate = today;
                foreach (JObject t in p.TixianSign)
                {
                    t["status"] = 0;
                }
            }
            // The sign-in day moves on once today's entry was signed on an earlier date; after the
            // seventh day the week starts again.
            if (p.SignDate != "" && p.SignDate != today && SignState(p, p.SignDay) > 0)
            {
                p.SignDay++;
                if (p.SignDay > p.SignList.Count)
                {
                    p.SignDay = 1;
                    foreach (JObject s in p.SignList)
                    {
                        s["state"] = "0";
                    }
                }
            }
        }

        static JObject SignEntry(Player p, int day)
        {
            return p.SignList.OfType<JObject>().FirstOrDefault(s => (int)s["day"] == day);
        }

        static int SignState(Player p, int day)
        {
            JObject e = SignEntry(p, day);
            return e == null ? 0 : int.Parse((string)e["state"], CultureInfo.InvariantCulture);
        }

        // ---------------------------------------------------------------- player info

        int TiliMax
        {
            get { return (int)Config["tili_max"]; }
        }

        /// <summary>
        /// Adds the stamina points earned since the last look (one per tili_interval seconds up to
        /// tili_max) and sets tili_left_time to the seconds until the next point.
        /// </summary>
        void RefreshTili(Player p)
        {
            int interval = (int)Config["tili_interval"];
            int tili = (int)p.Info["tili"];
            long now = Now;
            if (tili >= TiliMax)
            {
                p.NextTiliAt = 0;
            }
            else
            {
                if (p.NextTiliAt == 0)
                {
                    p.NextTiliAt = now + interval;
                }
                while (tili < TiliMax && now >= p.NextTiliAt)
                {
                    tili++;
                    p.NextTiliAt += interval;
                }
                if (tili >= TiliMax)
                {
                    p.NextTiliAt = 0;
                }
            }
            p.Info["tili"] = tili;
            p.Info["tili_left_time"] = p.NextTiliAt == 0 ? 0 : (int)(p.NextTiliAt - now);
        }

        JObject UserInfo(Player p)
        {
            return Ok(p.Info.DeepClone());
        }

        int RankFromStar(int star)
        {
            int rank = 1 + star / (int)Config["stars_per_rank"];
            return Math.Min(rank, (int)Config["max_rank"]);
        }

        JObject SetUserPower(Player p, Dictionary<string, string> q)
        {
            if (!IntArg(q, "count", out int count))
            {
                return Fail("count错误");
            }
            int tili = (int)p.Info["tili"];
            if (tili + count < 0)
            {
                return Fail("体力不足");
            }
            p.Info["tili"] = tili + count;
            RefreshTili(p);
            return Ok(new JObject { ["tilt"] = (int)p.Info["tili"], ["time"] = (int)p.Info["tili_left_time"] });
        }

        JObject Rename(Player p, Dictionary<string, string> q)
        {
            string name = (Arg(q, "name") ?? "").Trim();
            if (name.Length == 0)
            {
                return Fail("昵称不能为空");
            }
            if (name.Length > 12)
            {
                return Fail("昵称太长");
            }
            if (p.RenamedAt > 0 && Now - p.RenamedAt < 15 * 60)
            {
                return Fail("两次修改需要间隔15分钟");
            }
            p.Info["name"] = name;
            p.RenamedAt = Now;
            return Ok(new JObject { ["name"] = name });
        }

        // The client's spellings for the player fields (AudioManager sends "auido_state").
        static readonly Dictionary<string, string> KeyAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["auido_state"] = "audio_state",
            ["coins"] = "coin",
            ["gold"] = "coin",
            ["diamond"] = "diamonds",
            ["diamon"] = "diamonds",
            ["power"] = "tili",
            ["nickname"] = "name",
            ["grade"] = "rank",
        };

        /// <summary>
        /// updateType 1 sets and 2 adds a number (name: set only); 3 sets and 4 appends a list,
        /// the value being a JSON array or comma-separated items. Keys are the player JSON field
        /// names; the reply is the whole player, like api/getUserInfo.
        /// </summary>
        JObject UpdateUserInfo(Player p, Dictionary<string, string> q)
        {
            string key = (Arg(q, "key") ?? "").Trim();
            string value = Arg(q, "value") ?? "";
            if (!IntArg(q, "updateType", out int type))
            {
                return Fail("updateType错误");
            }
            if (KeyAliases.TryGetValue(key, out string alias))
            {
                key = alias;
            }
            key = key.ToLowerInvariant();
            switch (type)
            {
                case 1:
                case 2:
                    {
                        if (key == "tili_left_time" || p.Info[key] == null)
                        {
                            return Fail("未知字段: " + key);
                        }
                        if (p.Info[key].Type == JTokenType.String)
                        {
                            if (type != 1)
                            {
                                return Fail("字段不能累加: " + key);
                            }
                            p.Info[key] = value;
                            break;
                        }
                        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                        {
                            return Fail("数值错误: " + value);
                        }
                        long result = (long)Math.Round(type == 1 ? number : (double)p.Info[key] + number);
                        if (result < 0)
                        {
                            if (key == "coin")
                            {
                                return Fail("金币不足");
                            }
                            if (key == "diamonds")
                            {
                                return Fail("钻石不足");
                            }
                            if (key == "tili")
                            {
                                return Fail("体力不足");
                            }
                            result = 0;
                        }
                        if (key == "player_id" && (result < 1 || result > p.Heroes.Count))
                        {
                            return Fail("角色不存在");
                        }
                        p.Info[key] = result;
                        if (key == "star")
                        {
                            p.Info["rank"] = RankFromStar((int)result);
                        }
                        if (key == "tili")
                        {
                            RefreshTili(p);
                        }
                        break;
                    }
                case 3:
                case 4:
                    {
                        if (key.Length == 0)
                        {
                            return Fail("未知字段");
                        }
                        if (p.Info[key] != null && p.Info[key].Type != JTokenType.Array)
                        {
                            return Fail("字段不是集合: " + key);
                        }
                        JArray items = ParseList(value);
                        if (type == 4 && p.Info[key] is JArray old)
                        {
                            foreach (var it in items)
                            {
                                old.Add(it);
                            }
                        }
                        else
                        {
                            p.Info[key] = items;
                        }
                        break;
                    }
                default:
                    return Fail("updateType错误");
            }
            return Ok(p.Info.DeepClone());
        }

        static JArray ParseList(string value)
        {
            value = value.Trim();
            if (value.StartsWith("["))
            {
                try
                {
                    return JArray.Parse(value);
                }
                catch (Exception)
                {
                }
            }
            var list = new JArray();
            foreach (string part in value.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string s = part.Trim();
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n))
                {
                    list.Add(n);
                }
                else
                {
                    list.Add(s);
                }
            }
            return list;
        }

        // ---------------------------------------------------------------- sign-in and tasks

        JObject SignListReply(Player p)
        {
            return new JObject
            {
                ["code"] = 1,
                ["msg"] = "ok",
                ["day"] = p.SignDay,
                ["data"] = p.SignList.DeepClone(),
            };
        }

        /// <summary>
        /// sign_type 1 signs today's entry (state 0 to 1), sign_type 2 the ad bonus (1 to 2); each
        /// gives the day's award once, which the client adds with changeDiamon itself.
        /// </summary>
        JObject DoSign(Player p, Dictionary<string, string> q)
        {
            IntArg(q, "sign_type", out int type);
            JObject entry = SignEntry(p, p.SignDay);
            if (entry == null)
            {
                return Fail("签到数据错误");
            }
            int state = int.Parse((string)entry["state"], CultureInfo.InvariantCulture);
            if (type == 1)
            {
                if (state != 0)
                {
                    return Fail("今日已签到");
                }
            }
            else if (type == 2)
            {
                if (state == 0)
                {
                    return Fail("请先签到");
                }
                if (state >= 2)
                {
                    return Fail("今日奖励已领取");
                }
            }
            else
            {
                return Fail("sign_type错误");
            }
            entry["state"] = (state + 1).ToString(CultureInfo.InvariantCulture);
            p.SignDate = Today;
            int reward = int.Parse((string)entry["award"], CultureInfo.InvariantCulture);
            return Ok(new JObject
            {
                ["reward_type"] = "diamonds",
                ["reward"] = reward,
                ["day"] = p.SignDay,
                ["state"] = entry["state"],
            });
        }

        JObject FindById(JArray list, int id)
        {
            return list.OfType<JObject>().FirstOrDefault(t => (int)t["id"] == id);
        }

        /// <summary>
        /// Claims a finished daily task (status 1, or progress at its count) and marks it 2. The
        /// client adds Reward_count diamonds itself.
        /// </summary>
        JObject TaskReward(Player p, Dictionary<string, string> q)
        {
            IntArg(q, "taskId", out int id);
            JObject task = FindById(p.Tasks, id);
            if (task == null)
            {
                return Fail("任务不存在");
            }
            int status = (int)task["status"];
            if (status == 2)
            {
                return Fail("奖励已领取");
            }
            if (status != 1 && (int)task["pass_count"] < (int)task["count"])
            {
                return Fail("任务未完成");
            }
            task["status"] = 2;
            return Ok(new JObject
            {
                ["id"] = id,
                ["reward_type"] = task["reward_type"],
                ["reward_count"] = task["reward_count"],
                ["status"] = 2,
            });
        }

        /// <summary>
        /// Advances every task of type tag by count; status becomes 1 when pass_count reaches count.
        /// </summary>
        JObject SaveTaskCount(Player p, Dictionary<string, string> q)
        {
            string tag = Arg(q, "tag") ?? "";
            if (!IntArg(q, "count", out int count))
            {
                count = 1;
            }
            var changed = new JArray();
            foreach (JObject t in p.Tasks.OfType<JObject>().Where(t => string.Equals((string)t["type"], tag, StringComparison.OrdinalIgnoreCase)))
            {
                if ((int)t["status"] == 2)
                {
                    continue;
                }
                int pass = Math.Min((int)t["pass_count"] + count, (int)t["count"]);
                t["pass_count"] = Math.Max(pass, 0);
                if ((int)t["status"] == 0 && pass >= (int)t["count"])
                {
                    t["status"] = 1;
                }
                changed.Add(t.DeepClone());
            }
            if (changed.Count == 0)
            {
                return Fail("没有此类任务: " + tag);
            }
            return Ok(changed);
        }

        /// <summary>
        /// Claims a tier reward (by id, the reward's grade) once the player's rank reaches its
        /// grade; receive becomes 1. The client credits the reward itself.
        /// </summary>
        JObject ReceiveReward(Player p, Dictionary<string, string> q)
        {
            IntArg(q, "taskId", out int id);
            JObject reward = FindById(p.Rewards, id);
            if (reward == null)
            {
                return Fail("奖励不存在");
            }
            if ((int)reward["receive"] == 1)
            {
                return Fail("奖励已领取");
            }
            if ((int)p.Info["rank"] < (int)reward["grade"])
            {
                return Fail("段位不足");
            }
            reward["receive"] = 1;
            return Ok(reward.DeepClone());
        }

        // ---------------------------------------------------------------- heroes and soldiers

        static JObject ByConfigId(JArray list, string configId)
        {
            return list.OfType<JObject>().FirstOrDefault(t => (string)t["config_id"] == configId);
        }

        /// <summary>
        /// heroId is the soldier's config_id. modelType 1 unlocks (is_unclock 1), 2 adds value
        /// grades, 3 breaks through (value grades and one quality). Grade and quality stay strings.
        /// </summary>
        JObject UpdateSoldier(Player p, Dictionary<string, string> q)
        {
            JObject s = ByConfigId(p.Soldiers, Arg(q, "heroId") ?? "");
            if (s == null)
            {
                return Fail("兵种不存在");
            }
            if (!IntArg(q, "value", out int value))
            {
                value = 1;
            }
            IntArg(q, "modelType", out int model);
            int grade = int.Parse((string)s["grade"], CultureInfo.InvariantCulture);
            int quality = int.Parse((string)s["quality"], CultureInfo.InvariantCulture);
            int maxGrade = ((JArray)s["upgrade_num"]).Count;
            int maxQuality = ((JArray)s["solider_fighting"]).Count - 1;
            switch (model)
            {
                case 1:
                    s["is_unclock"] = 1;
                    if (grade < 1)
                    {
                        grade = 1;
                    }
                    break;
                case 2:
                case 3:
                    if ((int)s["is_unclock"] == 0)
                    {
                        return Fail("兵种未解锁");
                    }
                    grade = Math.Min(grade + value, maxGrade);
                    if (model == 3)
                    {
                        quality = Math.Min(quality + 1, maxQuality);
                    }
                    break;
                default:
                    return Fail("modelType错误");
            }
            s["grade"] = grade.ToString(CultureInfo.InvariantCulture);
            s["quality"] = quality.ToString(CultureInfo.InvariantCulture);
            return Ok(s.DeepClone());
        }

        /// <summary>
        /// heroId is the hero's config_id; value is the step (the client sends 1). modelType 1 adds
        /// value ad views toward unlocking (is_unclock), 2 adds value grades (coin upgrade), 3 adds
        /// value grades and value qualities (ad upgrade), 4 adds value strengthen levels.
        /// </summary>
        JObject UpdateHero(Player p, Dictionary<string, string> q)
        {
            JObject h = ByConfigId(p.Heroes, Arg(q, "heroId") ?? "");
            if (h == null)
            {
                return Fail("角色不存在");
            }
            if (!IntArg(q, "value", out int value))
            {
                value = 1;
            }
            IntArg(q, "modelType", out int model);
            int maxQuality = ((JArray)h["role_fighting"]).Count - 1;
            switch (model)
            {
                case 1:
                    h["is_unclock"] = (int)h["is_unclock"] + value;
                    break;
                case 2:
                    h["grade"] = (int)h["grade"] + value;
                    break;
                case 3:
                    h["grade"] = (int)h["grade"] + value;
                    h["quality"] = Math.Min((int)h["quality"] + value, maxQuality);
                    break;
                case 4:
                    h["strength_lv"] = (int)h["strength_lv"] + value;
                    break;
                default:
                    return Fail("modelType错误");
            }
            return Ok(h.DeepClone());
        }

        JObject UpdateLevel(Player p, Dictionary<string, string> q)
        {
            if (!IntArg(q, "count", out int count))
            {
                return Fail("count错误");
            }
            int star = Math.Max(0, (int)p.Info["star"] + count);
            p.Info["star"] = star;
            p.Info["rank"] = RankFromStar(star);
            return Ok(new JObject { ["star"] = star, ["rank"] = (int)p.Info["rank"] });
        }

        JObject RankListReply(Player p)
        {
            var rows = ((JArray)seed["rank"]).OfType<JObject>()
                .Select(r => new { name = (string)r["name"], star = (int)r["star"], me = false })
                .Concat(new[] { new { name = (string)p.Info["name"], star = (int)p.Info["star"], me = true } })
                .OrderByDescending(r => r.star)
                .ThenBy(r => r.me ? 1 : 0)
                .ToList();
            var list = new JArray();
            JObject mine = null;
            for (int i = 0; i < rows.Count && i < 50; i++)
            {
                var row = new JObject { ["rank"] = i + 1, ["name"] = rows[i].name, ["star"] = rows[i].star };
                list.Add(row);
                if (rows[i].me)
                {
                    mine = (JObject)row.DeepClone();
                }
            }
            if (mine == null)
            {
                mine = new JObject { ["rank"] = 0, ["name"] = (string)p.Info["name"], ["star"] = (int)p.Info["star"] };
            }
            return Ok(new JObject { ["my_info"] = mine, ["list"] = list });
        }

        // ---------------------------------------------------------------- red bag and cash-out

        static double Round2(double v)
        {
            return Math.Round(v, 2, MidpointRounding.AwayFromZero);
        }

        JObject RedBalance(Player p)
        {
            return Ok(new JObject
            {
                ["money"] = Round2(p.Money),
                ["withdrawal_amount"] = p.WithdrawalAmount.DeepClone(),
                ["special_arr"] = p.SpecialArr.DeepClone(),
                ["special_status"] = p.SpecialStatus.DeepClone(),
            });
        }

        JObject OpenRed(Player p, Dictionary<string, string> q)
        {
            double min = (double)Config["red_min"];
            double max = (double)Config["red_max"];
            double money = Round2(min + random.NextDouble() * (max - min));
            p.Money = Round2(p.Money + money);
            return Ok(new JObject { ["money"] = money, ["balance"] = p.Money, ["open_type"] = Arg(q, "open_type") ?? "" });
        }

        static bool SameMoney(double a, double b)
        {
            return Math.Abs(a - b) < 0.001;
        }

        JObject TixianEntry(Player p, double money)
        {
            return p.TixianSign.OfType<JObject>().FirstOrDefault(t =>
                double.TryParse((string)t["money"], NumberStyles.Float, CultureInfo.InvariantCulture, out double m) && SameMoney(m, money));
        }

        /// <summary>
        /// Cash-out sign-in for one amount: once a day; day counts the days signed.
        /// </summary>
        JObject WithdrawalSign(Player p, Dictionary<string, string> q)
        {
            if (!FloatArg(q, "money", out double money))
            {
                return Fail("金额错误");
            }
            JObject entry = TixianEntry(p, money);
            if (entry == null)
            {
                return Fail("该金额无需签到");
            }
            if ((int)entry["status"] != 0)
            {
                return Fail("今日已签到");
            }
            entry["day"] = (int)entry["day"] + 1;
            entry["status"] = 1;
            return Ok(entry.DeepClone());
        }

        /// <summary>
        /// Refuses (code 0 with msg) unless the amount is offered, WeChat is bound, the balance
        /// covers it and the amount's sign-in days are done; then takes it from the balance, marks
        /// a special amount used, restarts that amount's sign-in and logs the request.
        /// </summary>
        JObject Withdraw(Player p, Dictionary<string, string> q)
        {
            if (!FloatArg(q, "money", out double money) || money <= 0)
            {
                return Fail("金额错误");
            }
            int special = -1;
            for (int i = 0; i < p.SpecialArr.Count; i++)
            {
                if (SameMoney((double)p.SpecialArr[i], money))
                {
                    special = i;
                }
            }
            bool regular = p.WithdrawalAmount.Any(a => SameMoney((double)a, money));
            if (special >= 0 && (int)p.SpecialStatus[special] != 0)
            {
                return Fail("该金额只能提现一次");
            }
            if (special < 0 && !regular)
            {
                return Fail("不支持的提现金额");
            }
            if (p.IsBind == 0)
            {
                return Fail("请先绑定微信");
            }
            if (Round2(p.Money) + 0.0001 < money)
            {
                return Fail("余额不足");
            }
            JObject entry = TixianEntry(p, money);
            if (entry != null && (int)entry["day"] < (int)entry["need_day"])
            {
                return Fail("连续签到" + (int)entry["need_day"] + "天可提现");
            }
            p.Money = Round2(p.Money - money);
            if (special >= 0)
            {
                p.SpecialStatus[special] = 1;
            }
            if (entry != null)
            {
                entry["day"] = 0;
            }
            var log = new JObject
            {
                ["money"] = money.ToString(CultureInfo.InvariantCulture),
                ["addtime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ["status"] = 0,
            };
            p.WithdrawLog.Insert(0, log);
            return Ok(new JObject { ["money"] = money, ["balance"] = p.Money }, "提现申请已提交");
        }

        JObject BindOpenid(Player p, Dictionary<string, string> q)
        {
            string openid = Arg(q, "openid") ?? "";
            if (openid.Length == 0)
            {
                return Fail("openid不能为空");
            }
            p.IsBind = 1;
            p.BindType = 1;
            p.WxInfo = new JObject
            {
                ["openid"] = openid,
                ["name"] = Arg(q, "name") ?? "",
                ["country"] = Arg(q, "country") ?? "",
                ["iconurl"] = Arg(q, "iconurl") ?? "",
            };
            return Ok(new JObject { ["isBind"] = 1, ["bindType"] = 1 });
        }
    }
}
