// Stand-in for the publisher's game server: guest, account and game login, token refresh, the activity switch list and red dots, the seven-day sign-in, the prize wheel, notices, ad reports, remote config and icon images, answered by an HttpListener on 127.0.0.1 from state kept per user in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>
    /// One player's state on the server.
    /// </summary>
    public class Player
    {
        public int UserId;
        public int Gid;
        public string DeviceId;
        public string OpenId;
        public string RefreshToken;
        public long RegTime;
        public long LastLoginTime;
        public int Level = 1;
        public int AccountLogins;
        public int GameLogins;
        /// <summary>Sign-in days claimed, index 0 is day 1.</summary>
        public bool[] Signed = new bool[7];
        /// <summary>Fragments gathered by signing in, toward the sign-in prize.</summary>
        public int SignFragments;
        public int FreeChances;
        public int AdChances;
        /// <summary>Wheel spins made; the chests open at their required count.</summary>
        public int Spins;
        /// <summary>Per chest: 0 locked, 1 openable, 2 claimed, 3 claimed and doubled.</summary>
        public int[] Chests = new int[2];
        /// <summary>Fragments held per kind of goods.</summary>
        public int[] Goods = new int[6];
        /// <summary>Wheel slot (1-6) last won, 0 for none, and whether it was doubled already.</summary>
        public int LastSlot;
        public bool LastDoubled;
        /// <summary>Ad positions reported as watched, in order.</summary>
        public List<string> AdWatches = new List<string>();
    }

    public class GameServer : IDisposable
    {
        // Fixed tables of the activities: the sign-in's fragments per day, the wheel's goods, slots and chests.
        static readonly int[] SignCounts = { 1, 1, 1, 1, 1, 2, 3 };
        const string SignPrize = "Golden Bow";
        const int SignTotal = 10;
        static readonly string[] GoodsTitles = { "Golden Bow", "Fire Arrow", "Iron Helmet", "Red Cape", "Wood Shield", "Swift Boots" };
        const int GoodsTotal = 20;
        static readonly int[] SlotCounts = { 1, 2, 1, 3, 1, 2 };
        static readonly int[] ChestRequire = { 5, 10 };
        static readonly int[] ChestGoods = { 4, 5 };
        static readonly int[] ChestCounts = { 3, 5 };

        public const int TokenInvalid = 80003;

        HttpListener listener;
        Thread loop;
        bool stopping;
        readonly object gate = new object();
        readonly Random random = new Random();
        readonly Dictionary<string, Tuple<int, DateTime>> tokens = new Dictionary<string, Tuple<int, DateTime>>();
        readonly Dictionary<string, int[]> fails = new Dictionary<string, int[]>();
        readonly List<string> requests = new List<string>();
        readonly List<string> notices = new List<string>();
        readonly HashSet<HttpListenerContext> open = new HashSet<HttpListenerContext>();

        public string BaseUrl { get; private set; }

        /// <summary>Seconds an access token stays valid.</summary>
        public int TokenLifetime = 7200;
        /// <summary>Milliseconds a reminders poll is held while the notice version is unchanged.</summary>
        public int NoticeWait = 1000;
        /// <summary>Start of every icon URL. It has no port, as HttpImageComp requires; map it to BaseUrl in the host.</summary>
        public string ImageHost = "http://127.0.0.1/";
        /// <summary>Today's place (1-7) in the seven-day sign-in.</summary>
        public int SignDay = 1;
        /// <summary>Wheel spins a new player gets, free and ad-backed.</summary>
        public int NewFreeChances = 3;
        public int NewAdChances = 3;
        /// <summary>Slot (1-6) the next spin lands on; random when null.</summary>
        public int? NextSlot;
        /// <summary>Activities in the switch list, by key.</summary>
        public List<string> Modules = new List<string> { "sign", "turntable" };
        /// <summary>Remote config values (psconfig lua kv) by key.</summary>
        public Dictionary<string, string> Config = new Dictionary<string, string>();
        /// <summary>Winner announcements, oldest first; each spin adds one.</summary>
        public List<string> Lamps = new List<string> { "The prize wheel is open" };
        public Dictionary<int, Player> Users = new Dictionary<int, Player>();

        /// <summary>Paths requested so far, in order (e.g. "psactivity/v1/leisure/sign/do").</summary>
        public List<string> Requests
        {
            get { lock (gate) return new List<string>(requests); }
        }

        public int NoticeVersion
        {
            get { lock (gate) return notices.Count; }
        }

        public static GameServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new GameServer();
            server.BaseUrl = "http://127.0.0.1:" + port + "/";
            server.listener = new HttpListener();
            server.listener.Prefixes.Add(server.BaseUrl);
            server.listener.Start();
            server.loop = new Thread(server.Accept) { IsBackground = true, Name = "GameServer" };
            server.loop.Start();
            return server;
        }

        /// <summary>Requests still in progress (a held poll) answer HTTP 503.</summary>
        public void Stop()
        {
            List<HttpListenerContext> pending;
            lock (gate)
            {
                if (stopping) return;
                stopping = true;
                pending = open.ToList();
                Monitor.PulseAll(gate);
            }
            foreach (var context in pending)
            {
                try
                {
                    context.Response.StatusCode = 503;
                    context.Response.Abort();
                }
                catch (Exception)
                {
                    // Answered meanwhile.
                }
            }
            listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Every access token issued so far is past its expiry from now on.</summary>
        public void ExpireAllTokens()
        {
            lock (gate)
            {
                foreach (var key in tokens.Keys.ToList())
                {
                    tokens[key] = Tuple.Create(tokens[key].Item1, DateTime.UtcNow.AddSeconds(-1));
                }
            }
        }

        /// <summary>The next request to path answers errCode (and the HTTP status given).</summary>
        public void FailNext(string path, int errCode, int status = 200)
        {
            lock (gate) fails[path] = new[] { errCode, status };
        }

        /// <summary>Adds a notice; the version goes up and held reminders polls answer.</summary>
        public void PostNotice(string text)
        {
            lock (gate)
            {
                notices.Add(text);
                Monitor.PulseAll(gate);
            }
        }

        void Accept()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            lock (gate) open.Add(context);
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            int status = 200;
            byte[] body;
            string type = "application/json; charset=utf-8";
            try
            {
                if (path.StartsWith("img/"))
                {
                    lock (gate) requests.Add(path);
                    body = BlankPng(64, 64);
                    type = "image/png";
                }
                else
                {
                    JObject answer = Answer(path, context.Request.QueryString, context.Request.Headers["X-QP-Token"], ref status);
                    body = answer == null ? new byte[0] : Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away or the server stopped.
            }
            lock (gate) open.Remove(context);
        }

        JObject Answer(string path, NameValueCollection q, string token, ref int status)
        {
            lock (gate)
            {
                requests.Add(path);
                int[] fail;
                if (fails.TryGetValue(path, out fail))
                {
                    fails.Remove(path);
                    status = fail[1];
                    return Error(fail[0], "failed");
                }
                switch (path)
                {
                    case "uc/v2/login/guest": return GuestLogin(q);
                    case "uc/v1/token": return RefreshToken(q);
                    // The switch list is the game's public config: it is asked for before login.
                    case "hall/v1/config/get": return SwitchList();
                    case "psconfig/v1/lua/kv":
                        string val;
                        return Ok(Config.TryGetValue(q["key"] ?? "", out val) ? new JObject { ["key"] = q["key"], ["val"] = val } : null);
                }
                Player p = FindPlayer(token);
                switch (path)
                {
                    case "psaccount/v1/login":
                    case "pszbt/v1/login":
                    case "psactivity/v1/leisure/entrance":
                    case "psactivity/v1/leisure/sign/info":
                    case "psactivity/v1/leisure/sign/do":
                    case "psactivity/v1/leisure/turntable/lamp":
                    case "psactivity/v1/leisure/turntable/info":
                    case "psactivity/v1/leisure/turntable/do":
                    case "psactivity/v1/leisure/turntable/receive":
                    case "psnotice/v2/reminders":
                    case "psad/v3/watch/result":
                        if (p == null) return Error(TokenInvalid, "token invalid");
                        break;
                    default:
                        status = 404;
                        return null;
                }
                switch (path)
                {
                    case "psaccount/v1/login": return AccountLogin(p);
                    case "pszbt/v1/login": return GameLogin(p);
                    case "psactivity/v1/leisure/entrance": return Entrance(p);
                    case "psactivity/v1/leisure/sign/info": return SignInfo(p);
                    case "psactivity/v1/leisure/sign/do": return SignDo(p, ToInt(q["index"]));
                    case "psactivity/v1/leisure/turntable/lamp": return Ok(new JArray(Lamps.Skip(Math.Max(0, Lamps.Count - 10))));
                    case "psactivity/v1/leisure/turntable/info": return WheelInfo(p);
                    case "psactivity/v1/leisure/turntable/do": return Spin(p);
                    case "psactivity/v1/leisure/turntable/receive": return Receive(p, ToInt(q["rwdType"]), ToInt(q["index"]));
                    case "psnotice/v2/reminders": return Reminders(ToInt(q["version"]));
                    default: // psad/v3/watch/result
                        p.AdWatches.Add(q["pos"]);
                        return Ok(new JObject { ["pos"] = q["pos"], ["watched"] = p.AdWatches.Count });
                }
            }
        }

        // Logins and tokens

        JObject GuestLogin(NameValueCollection q)
        {
            string deviceId = q["deviceId"] ?? "";
            Player p = Users.Values.FirstOrDefault(u => u.DeviceId == deviceId);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (p == null)
            {
                p = new Player { UserId = 100001 + Users.Count, Gid = 1 + Users.Count, DeviceId = deviceId, OpenId = Guid.NewGuid().ToString("N"), RegTime = now, LastLoginTime = now, FreeChances = NewFreeChances, AdChances = NewAdChances };
                Users[p.UserId] = p;
            }
            var data = Tokens(p);
            data["activeGame"] = 1;
            data["gid"] = p.Gid;
            data["headImgUrl"] = ImageHost + "img/head.png";
            data["lastLoginTime"] = p.LastLoginTime;
            data["nickName"] = "Guest" + p.UserId;
            data["openId"] = p.OpenId;
            data["regTime"] = p.RegTime;
            data["sex"] = 0;
            data["unionId"] = "u" + p.UserId;
            data["userId"] = p.UserId;
            data["userIp"] = "127.0.0.1";
            data["userRole"] = 0;
            p.LastLoginTime = now;
            return Ok(data);
        }

        JObject Tokens(Player p)
        {
            string access = Guid.NewGuid().ToString("N");
            tokens[access] = Tuple.Create(p.UserId, DateTime.UtcNow.AddSeconds(TokenLifetime));
            p.RefreshToken = Guid.NewGuid().ToString("N");
            return new JObject { ["accessToken"] = access, ["refreshToken"] = p.RefreshToken, ["expiresIn"] = TokenLifetime };
        }

        JObject RefreshToken(NameValueCollection q)
        {
            Player p = Users.Values.FirstOrDefault(u => u.Gid.ToString() == q["gid"] && u.RefreshToken == q["refreshToken"]);
            if (p == null) return Error(80004, "refresh token invalid");
            return Ok(Tokens(p));
        }

        Player FindPlayer(string token)
        {
            Tuple<int, DateTime> t;
            if (token == null || !tokens.TryGetValue(token, out t) || t.Item2 <= DateTime.UtcNow) return null;
            return Users[t.Item1];
        }

        JObject AccountLogin(Player p)
        {
            p.AccountLogins++;
            return Ok(new JObject
            {
                ["isGuest"] = 1, ["userId"] = p.UserId, ["name"] = "Guest" + p.UserId, ["headUrl"] = ImageHost + "img/head.png",
                ["level"] = p.Level, ["gameDayCount"] = DaysSince(p.RegTime), ["newbeeReward"] = 0, ["isNewbee"] = p.AccountLogins == 1 ? 1 : 0,
                ["isBindWechat"] = 0, ["isVerify"] = 0, ["verifyName"] = "", ["isBindAlipay"] = 0, ["alipayName"] = "", ["phone"] = "",
                ["newbeePhase"] = 0, ["hasSystemReward"] = 0, ["unionId"] = "u" + p.UserId, ["isOpenHall"] = 0, ["gameCount"] = p.GameLogins,
                ["openHallCount"] = 0, ["isRegister"] = "1", ["hasWechatInviter"] = "0", ["registerDay"] = DaysSince(p.RegTime),
                ["registerTime"] = p.RegTime, ["masterId"] = 0, ["cancelStatus"] = 0
            });
        }

        static int DaysSince(long time)
        {
            return (int)((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - time) / 86400) + 1;
        }

        JObject GameLogin(Player p)
        {
            p.GameLogins++;
            return Ok(new JObject
            {
                ["bubbles"] = new JArray(), ["level"] = p.Level, ["matchRequireLevel"] = 0, ["newNum"] = 0, ["offlinetb"] = 0,
                ["properties"] = new JArray(p.Goods), ["stamina"] = 0, ["staminaRestore"] = 0, ["task"] = 0
            });
        }

        // Activity entry

        JObject SwitchList()
        {
            var modules = new JArray();
            for (int i = 0; i < Modules.Count; i++)
            {
                modules.Add(new JObject
                {
                    ["id"] = i + 1, ["keyId"] = i + 1, ["key"] = Modules[i], ["name"] = Modules[i], ["sval"] = ImageHost + "img/" + Modules[i] + ".png",
                    ["isdisplay"] = 1, ["usered"] = 1, ["weight"] = Modules.Count - i
                });
            }
            return Ok(new JObject { ["module"] = modules, ["settings"] = new JObject() });
        }

        JObject Entrance(Player p)
        {
            var items = new JArray();
            foreach (string key in Modules)
            {
                // The wobble and red dot show while something can be claimed.
                bool dance = key == "sign" ? Enumerable.Range(1, 7).Any(day => SignStatus(p, day) == 1 || SignStatus(p, day) == 3)
                    : key == "turntable" && (p.FreeChances > 0 || p.Chests.Contains(1));
                items.Add(new JObject { ["type"] = key, ["dance"] = dance ? "true" : "false" });
            }
            return Ok(new JObject { ["entrance"] = items });
        }

        // Seven-day sign-in

        int SignStatus(Player p, int day)
        {
            if (day < 1 || day > 7) return 0;
            if (p.Signed[day - 1]) return 2;
            if (day == SignDay) return 1;
            return day < SignDay ? 3 : 4;
        }

        JObject SignInfo(Player p)
        {
            var info = new JArray();
            for (int day = 1; day <= 7; day++)
            {
                info.Add(new JObject { ["icon"] = ImageHost + "img/fragment.png", ["status"] = SignStatus(p, day), ["type"] = "piece", ["count"] = SignCounts[day - 1] });
            }
            var received = new JArray { new JObject { ["title"] = SignPrize, ["icon"] = ImageHost + "img/signprize.png", ["progress"] = p.SignFragments, ["total"] = SignTotal } };
            return Ok(new JObject { ["received"] = received, ["info"] = info });
        }

        JObject SignDo(Player p, int day)
        {
            int status = SignStatus(p, day);
            if (status == 2) return Error(20001, "already signed");
            if (status != 1 && status != 3) return Error(20002, "cannot sign this day");
            p.Signed[day - 1] = true;
            p.SignFragments += SignCounts[day - 1];
            return Ok(new JObject { ["icon"] = ImageHost + "img/signprize.png", ["progress"] = p.SignFragments, ["total"] = SignTotal, ["title"] = SignPrize, ["count"] = SignCounts[day - 1] });
        }

        // Prize wheel

        JObject WheelInfo(Player p)
        {
            var table = new JArray();
            for (int i = 0; i < 6; i++)
            {
                table.Add(new JObject { ["title"] = GoodsTitles[i] + " x" + SlotCounts[i], ["icon"] = GoodsIcon(i) });
            }
            var rewards = new JArray();
            for (int i = 0; i < ChestRequire.Length; i++)
            {
                rewards.Add(new JObject { ["require"] = ChestRequire[i], ["status"] = p.Chests[i] });
            }
            var goods = new JArray();
            for (int i = 0; i < GoodsTitles.Length; i++)
            {
                goods.Add(new JObject { ["title"] = GoodsTitles[i], ["icon"] = GoodsIcon(i), ["progress"] = p.Goods[i], ["total"] = GoodsTotal });
            }
            DateTime today = DateTime.Today;
            return Ok(new JObject
            {
                ["title"] = "Prize wheel", ["subTitle"] = "Spin to collect fragments",
                ["activityTime"] = today.ToString("MM.01") + "-" + today.ToString("MM.") + DateTime.DaysInMonth(today.Year, today.Month),
                ["turntable"] = new JObject { ["table"] = table, ["freeChance"] = p.FreeChances, ["adChance"] = p.AdChances },
                ["extra"] = new JObject { ["progress"] = p.Spins, ["rewards"] = rewards },
                ["goods"] = goods,
                ["lamps"] = new JArray(Lamps.Skip(Math.Max(0, Lamps.Count - 10)))
            });
        }

        string GoodsIcon(int goods)
        {
            return ImageHost + "img/goods" + (goods + 1) + ".png";
        }

        JObject Spin(Player p)
        {
            if (p.FreeChances > 0) p.FreeChances--;
            else if (p.AdChances > 0) p.AdChances--;
            else return Error(30001, "no spins left");
            int slot = NextSlot ?? random.Next(1, 7);
            NextSlot = null;
            p.Spins++;
            for (int i = 0; i < ChestRequire.Length; i++)
            {
                if (p.Chests[i] == 0 && p.Spins >= ChestRequire[i]) p.Chests[i] = 1;
            }
            p.LastSlot = slot;
            p.LastDoubled = false;
            Lamps.Add("Player " + p.UserId + " won " + GoodsTitles[slot - 1] + " x" + SlotCounts[slot - 1]);
            JObject prize = Give(p, slot - 1, SlotCounts[slot - 1]);
            prize["index"] = slot;
            return Ok(prize);
        }

        /// <summary>rwdType 1 doubles the last wheel prize, 2 opens chest index, 3 doubles chest index.</summary>
        JObject Receive(Player p, int rwdType, int index)
        {
            if (rwdType == 1)
            {
                if (p.LastSlot == 0 || p.LastDoubled) return Error(30002, "nothing to double");
                p.LastDoubled = true;
                return Ok(Give(p, p.LastSlot - 1, SlotCounts[p.LastSlot - 1]));
            }
            if ((rwdType == 2 || rwdType == 3) && index >= 1 && index <= ChestRequire.Length)
            {
                if (p.Chests[index - 1] != rwdType - 1) return Error(30003, rwdType == 2 ? "chest cannot be opened" : "chest cannot be doubled");
                p.Chests[index - 1] = rwdType;
                return Ok(Give(p, ChestGoods[index - 1], ChestCounts[index - 1]));
            }
            return Error(30004, "bad reward");
        }

        JObject Give(Player p, int goods, int count)
        {
            p.Goods[goods] += count;
            return new JObject
            {
                ["goods"] = goods + 1, ["count"] = count, ["icon"] = GoodsIcon(goods), ["title"] = GoodsTitles[goods],
                ["piece"] = "piece", ["progress"] = p.Goods[goods], ["total"] = GoodsTotal
            };
        }

        // Notices: the poll is held until the version moves past the client's or the wait ends.

        JObject Reminders(int version)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(NoticeWait);
            while (notices.Count == version && !stopping)
            {
                int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0) break;
                Monitor.Wait(gate, left);
            }
            return Ok(new JObject { ["version"] = notices.Count, ["reminders"] = new JArray(notices.Skip(Math.Min(Math.Max(version, 0), notices.Count))) });
        }

        // Helpers

        static int ToInt(string s)
        {
            int v;
            return int.TryParse(s, out v) ? v : 0;
        }

        static JObject Ok(JToken data)
        {
            return new JObject { ["errCode"] = 0, ["errDesc"] = "success", ["data"] = data };
        }

        static JObject Error(int code, string desc)
        {
            return new JObject { ["errCode"] = code, ["errDesc"] = desc, ["data"] = null };
        }

        /// <summary>A fully transparent PNG of the given size.</summary>
        static byte[] BlankPng(int width, int height)
        {
            var raw = new byte[(width * 4 + 1) * height];
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, width);
            BigEndian(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }
    }
}
