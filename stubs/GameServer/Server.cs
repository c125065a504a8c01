// Plain stand-in of the game's server (www.gameserver.example): loopback HTTP, users in memory, built from requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class User
    {
        public string Account = "";
        public string Pass = "";
        public string OsId = "";
        public string Language = "";
        public string Version = "";
        public long Gem;
        public long PurchaseGem;
        public long TotalPurchaseGem;
        public long CheatCnt;
        public long PlayTime;
        public int Status = 1;
        public string Name = "";
        public int NoticeStatus;
        public int NoticeGem;
        public string NoticeMsg = "";
        public bool HasScores;
        public double Score1;
        public double Score2;
        public double Score3;
        public string Equip = "";

        public User Copy()
        {
            return (User)MemberwiseClone();
        }
    }

    public class Server : IDisposable
    {
        private const string Salt = "YOUR_HASH_SALT";
        private const string AccountChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        private readonly object _lock = new object();
        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
        private HttpListener _listener;
        private Thread _thread;

        public string Identifier = "jp.fenmerio.tapHammers";
        public bool CheckHash = true;
        /// <summary>How far the server's clock is set from this machine's (for trying the game's clock check).</summary>
        public TimeSpan ClockOffset;
        public TextWriter Log = Console.Out;
        public string Url { get; private set; }
        public int Port { get; private set; }

        // Set to simulate a new release ("" or null: echo the version each client posted).
        public string LatestVersion { get; set; }

        public string Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                listener.Prefixes.Add("http://localhost:" + p + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 10)
                    {
                        throw;
                    }
                    continue;
                }
                _listener = listener;
                Port = p;
                Url = "http://127.0.0.1:" + p;
                break;
            }
            _thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            _thread.Start();
            return Url;
        }

        public void Stop()
        {
            HttpListener l = _listener;
            _listener = null;
            if (l != null)
            {
                try
                {
                    l.Stop();
                    l.Close();
                }
                catch (ObjectDisposedException)
                {
                }
            }
            if (_thread != null && _thread != Thread.CurrentThread)
            {
                _thread.Join(2000);
            }
            _thread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        // account null or "": every user. Returns the number of users changed.
        public int SetNotice(string account, int gem, string msg)
        {
            return ForUsers(account, u => { u.NoticeStatus = 1; u.NoticeGem = gem; u.NoticeMsg = msg ?? ""; });
        }

        public int SetStatus(string account, int status)
        {
            return ForUsers(account, u => u.Status = status);
        }

        public int SetName(string account, string name)
        {
            return ForUsers(account, u => u.Name = name ?? "");
        }

        public User GetUser(string account)
        {
            lock (_lock)
            {
                User u;
                return account != null && _users.TryGetValue(account, out u) ? u.Copy() : null;
            }
        }

        public static string Sha256Hex(string s)
        {
            byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes(s));
            return Convert.ToHexString(h).ToLowerInvariant();
        }

        // NetworkManager.GetHash: (str + identifier + salt), SHA-256, lowercase hex.
        public string GetHash(string str)
        {
            return Sha256Hex(str + Identifier + Salt);
        }

        private int ForUsers(string account, Action<User> act)
        {
            lock (_lock)
            {
                int n = 0;
                foreach (User u in _users.Values)
                {
                    if (string.IsNullOrEmpty(account) || u.Account == account)
                    {
                        act(u);
                        n++;
                    }
                }
                return n;
            }
        }

        private static int FreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        private void Loop()
        {
            while (true)
            {
                HttpListener l = _listener;
                if (l == null)
                {
                    return;
                }
                HttpListenerContext ctx;
                try
                {
                    ctx = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception e)
                {
                    WriteLog("error " + e.Message);
                    try
                    {
                        ctx.Response.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string raw = req.RawUrl ?? "/";
            int q = raw.IndexOf('?');
            string path = q < 0 ? raw : raw.Substring(0, q);
            List<KeyValuePair<string, string>> args = ParseForm(q < 0 ? "" : raw.Substring(q + 1));
            if (req.HttpMethod == "POST")
            {
                using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
                {
                    args.AddRange(ParseForm(r.ReadToEnd()));
                }
            }
            int code;
            string type = "application/json; charset=utf-8";
            string body;
            lock (_lock)
            {
                body = Route(req.HttpMethod, path.TrimEnd('/'), args, out code, ref type);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            string user = Get(args, "user");
            WriteLog(req.HttpMethod + " " + path + (user != null ? " user=" + user : "") + " -> " + code + (code >= 400 ? " " + body : ""));
        }

        private void WriteLog(string line)
        {
            TextWriter w = Log;
            if (w != null)
            {
                lock (w)
                {
                    w.WriteLine("[GameServer] " + DateTime.UtcNow.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + " " + line);
                    w.Flush();
                }
            }
        }

        private string Route(string method, string path, List<KeyValuePair<string, string>> args, out int code, ref string type)
        {
            code = 200;
            bool get = method == "GET";
            bool post = method == "POST";
            if (path == "/utils/utcdate.txt" && get)
            {
                type = "text/plain; charset=utf-8";
                DateTime n = DateTime.UtcNow + ClockOffset;
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}", n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second);
            }
            if (path.StartsWith("/admin/", StringComparison.Ordinal))
            {
                return Admin(method, path, args, out code);
            }
            if (path != "/api/1.0/user" && path != "/api/1.0/user/notice/delete" && path != "/api/1.0/leaderboards")
            {
                return Fail(404, "not found", out code);
            }
            if (!(get && path == "/api/1.0/user") && !post)
            {
                return Fail(405, "method not allowed", out code);
            }
            if (CheckHash && !HashOk(args))
            {
                return Fail(400, "bad hash", out code);
            }
            if (post && path == "/api/1.0/user" && Get(args, "user") == null)
            {
                return CreateUser(args, out code);
            }
            User u = Login(args);
            if (u == null)
            {
                return Fail(401, "bad user or pass", out code);
            }
            if (path == "/api/1.0/user")
            {
                if (post)
                {
                    StoreUser(u, args);
                }
                return UserJson(u);
            }
            if (path == "/api/1.0/user/notice/delete")
            {
                u.NoticeStatus = 0;
                u.NoticeGem = 0;
                u.NoticeMsg = "";
                return "{}";
            }
            double s1, s2, s3;
            if (!ParseScore(Get(args, "score_1"), out s1) || !ParseScore(Get(args, "score_2"), out s2) || !ParseScore(Get(args, "score_3"), out s3))
            {
                return Fail(400, "bad score", out code);
            }
            bool first = !u.HasScores;
            u.HasScores = true;
            u.Score1 = first ? s1 : Math.Max(u.Score1, s1);
            u.Score2 = first ? s2 : Math.Max(u.Score2, s2);
            u.Score3 = first ? s3 : Math.Max(u.Score3, s3);
            u.Equip = Get(args, "equip") ?? u.Equip;
            return "{}";
        }

        private string Admin(string method, string path, List<KeyValuePair<string, string>> args, out int code)
        {
            code = 200;
            string user = Get(args, "user");
            if (path == "/admin/users" && method == "GET")
            {
                StringBuilder sb = new StringBuilder("[");
                foreach (User u in _users.Values)
                {
                    sb.Append(sb.Length > 1 ? "," : "").Append(AdminJson(u));
                }
                return sb.Append(']').ToString();
            }
            if (method != "POST")
            {
                return Fail(405, "method not allowed", out code);
            }
            if (path == "/admin/version")
            {
                LatestVersion = Get(args, "version") ?? "";
                return "{\"version\":" + Str(LatestVersion) + "}";
            }
            int n;
            if (path == "/admin/notice")
            {
                int gem;
                if (!int.TryParse(Get(args, "gem") ?? "0", NumberStyles.Integer, CultureInfo.InvariantCulture, out gem))
                {
                    return Fail(400, "bad gem", out code);
                }
                n = SetNotice(user, gem, Get(args, "msg"));
            }
            else if (path == "/admin/status")
            {
                int status;
                if (!int.TryParse(Get(args, "status"), NumberStyles.Integer, CultureInfo.InvariantCulture, out status))
                {
                    return Fail(400, "bad status", out code);
                }
                n = SetStatus(user, status);
            }
            else if (path == "/admin/clock")
            {
                double hours;
                double.TryParse(Get(args, "hours") ?? "0", NumberStyles.Float, CultureInfo.InvariantCulture, out hours);
                ClockOffset = TimeSpan.FromHours(hours);
                return "{\"hours\":" + hours.ToString(CultureInfo.InvariantCulture) + "}";
            }
            else
            {
                return Fail(404, "not found", out code);
            }
            return n == 0 ? Fail(404, "no such user", out code) : "{\"users\":" + n + "}";
        }

        private string CreateUser(List<KeyValuePair<string, string>> args, out int code)
        {
            code = 200;
            string pass = Get(args, "pass");
            if (string.IsNullOrEmpty(pass))
            {
                return Fail(400, "pass missing", out code);
            }
            User u = new User();
            do
            {
                char[] c = new char[16];
                for (int i = 0; i < c.Length; i++)
                {
                    c[i] = AccountChars[RandomNumberGenerator.GetInt32(AccountChars.Length)];
                }
                u.Account = new string(c);
            }
            while (_users.ContainsKey(u.Account));
            u.Pass = pass;
            u.OsId = Get(args, "os_id") ?? "";
            u.Language = Get(args, "language") ?? "";
            u.Version = Get(args, "version") ?? "";
            _users[u.Account] = u;
            return "{\"account\":" + Str(u.Account) + "}";
        }

        private User Login(List<KeyValuePair<string, string>> args)
        {
            User u;
            string user = Get(args, "user");
            if (user == null || !_users.TryGetValue(user, out u) || u.Pass != Get(args, "pass"))
            {
                return null;
            }
            return u;
        }

        private static void StoreUser(User u, List<KeyValuePair<string, string>> args)
        {
            u.Language = Get(args, "language") ?? u.Language;
            u.Version = Get(args, "version") ?? u.Version;
            u.Gem = Long(Get(args, "gem"), u.Gem);
            u.PurchaseGem = Long(Get(args, "purchase_gem"), u.PurchaseGem);
            u.TotalPurchaseGem = Long(Get(args, "total_purchase_gem"), u.TotalPurchaseGem);
            u.CheatCnt = Long(Get(args, "cheat_cnt"), u.CheatCnt);
            u.PlayTime = Long(Get(args, "play_time"), u.PlayTime);
        }

        private string UserJson(User u)
        {
            int total = _users.Values.Count(x => x.HasScores);
            int r1 = Rank(u, x => x.Score1);
            int r2 = Rank(u, x => x.Score2);
            int r3 = Rank(u, x => x.Score3);
            string version = string.IsNullOrEmpty(LatestVersion) ? u.Version : LatestVersion;
            string hash = GetHash(string.Concat(r1, r2, r3, total, u.NoticeStatus, u.NoticeGem));
            return "{\"status\":" + u.Status + ",\"version\":" + Str(version) + ",\"name\":" + Str(u.Name)
                + ",\"notice_status\":" + u.NoticeStatus + ",\"notice_gem\":" + u.NoticeGem + ",\"notice_msg\":" + Str(u.NoticeMsg)
                + ",\"rank_1\":" + r1 + ",\"rank_2\":" + r2 + ",\"rank_3\":" + r3 + ",\"rank_total\":" + total
                + ",\"hash\":" + Str(hash) + "}";
        }

        private static string AdminJson(User u)
        {
            return "{\"account\":" + Str(u.Account) + ",\"status\":" + u.Status + ",\"version\":" + Str(u.Version)
                + ",\"name\":" + Str(u.Name) + ",\"gem\":" + u.Gem + ",\"cheat_cnt\":" + u.CheatCnt + ",\"play_time\":" + u.PlayTime
                + ",\"notice_status\":" + u.NoticeStatus + ",\"notice_gem\":" + u.NoticeGem + ",\"notice_msg\":" + Str(u.NoticeMsg)
                + (u.HasScores ? ",\"score_1\":" + Num(u.Score1) + ",\"score_2\":" + Num(u.Score2) + ",\"score_3\":" + Num(u.Score3) : "")
                + ",\"equip\":" + Str(u.Equip) + "}";
        }

        private int Rank(User u, Func<User, double> score)
        {
            if (!u.HasScores)
            {
                return 0;
            }
            double s = score(u);
            return 1 + _users.Values.Count(x => x.HasScores && score(x) > s);
        }

        // Client hash: the values of every other parameter, in the order sent, form-decoded once (equip stays escaped once).
        private bool HashOk(List<KeyValuePair<string, string>> args)
        {
            string hash = Get(args, "hash");
            if (hash == null)
            {
                return false;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in args)
            {
                if (kv.Key != "hash")
                {
                    sb.Append(kv.Value);
                }
            }
            return hash == GetHash(sb.ToString());
        }

        private string Fail(int status, string msg, out int code)
        {
            code = status;
            return "{\"error\":" + Str(msg) + "}";
        }

        private static List<KeyValuePair<string, string>> ParseForm(string s)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (string part in s.Split('&'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                int e = part.IndexOf('=');
                string k = e < 0 ? part : part.Substring(0, e);
                string v = e < 0 ? "" : part.Substring(e + 1);
                list.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v)));
            }
            return list;
        }

        private static string Get(List<KeyValuePair<string, string>> args, string key)
        {
            foreach (KeyValuePair<string, string> kv in args)
            {
                if (kv.Key == key)
                {
                    return kv.Value;
                }
            }
            return null;
        }

        private static bool ParseScore(string s, out double v)
        {
            v = 0;
            return s != null && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) && !double.IsNaN(v);
        }

        private static long Long(string s, long old)
        {
            long v;
            return s != null && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : old;
        }

        private static string Num(double d)
        {
            return d.ToString("0", CultureInfo.InvariantCulture);
        }

        private static string Str(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
