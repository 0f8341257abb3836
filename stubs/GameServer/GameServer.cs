// Stand-in for the game's web server (game-api /player/*, account-api /active/* and /weather/*) and for the public
// web-clock sites that GetWebTime reads, on http://127.0.0.1:<port>. GameServer.Start(port; 0 = a free one) serves
// until Dispose. Forms come as multipart (or urlencoded/query); answers are JSON {code, msg, data}, code 100 = success.
// State is in memory: the current news (its key = md5(publish_time*points + content), checked on every /player call),
// accounts (guests, members, tokens, wrong-password counts), serial numbers issued, weather rows per city and day.
// Times are Taiwan time (UTC+8); dateTime is "yyyy-MM-dd HH:mm:ss". Any other GET answers 200 with a Date header.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace StandIn.Server
{
    public sealed class GameServer : IDisposable
    {
        public const int KeyError = 400101, TokenError = 400102, GuestError = 400402, MissingField = 400100, GiftsGone = 400410;
        public int Port { get; private set; }
        public string BaseUrl { get; private set; }
        public Action<string> Log;
        public int GiftStock = 100;

        class Account { public string account, password, token; public int guest, wrong; }
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> serials = new Dictionary<string, string>();
        readonly Dictionary<string, object> weather = new Dictionary<string, object>();
        readonly string newsTitle = "公告", newsContent;
        readonly int newsPublishTime, newsPoints;
        int nextWid = 1;
        static readonly TimeSpan taiwan = TimeSpan.FromHours(8);
        static readonly string[] giftItems = { "魔女徽章", "魔女明信片", "魔女桌布" };
        static readonly (string en, string cn)[] conditions = { ("Sunny", "晴"), ("Cloudy", "多雲"), ("Overcast", "陰"), ("Rain", "雨"), ("Thunderstorm", "雷雨") };
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        GameServer()
        {
            newsPublishTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            newsPoints = RandomNumberGenerator.GetInt32(1, 1000);
            newsContent = "伺服器於 " + taiwanNow().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " 啟動";
        }

        public static GameServer Start(int port = 0)
        {
            for (int i = 0; ; i++)
            {
                GameServer s = new GameServer();
                s.Port = port != 0 ? port : freePort();
                s.listener.Prefixes.Add("http://127.0.0.1:" + s.Port + "/");
                try { s.listener.Start(); }
                catch (HttpListenerException) when (port == 0 && i < 5) { continue; }
                s.BaseUrl = "http://127.0.0.1:" + s.Port;
                Task.Run(s.loop);
                return s;
            }
        }

        public string NewsKey => md5((long)newsPublishTime * newsPoints + newsContent);
        public bool IsIssued(string sn) { lock (gate) return sn != null && serials.ContainsKey(sn); }

        public void Dispose() { try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { } }

        static int freePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }
        static DateTime taiwanNow() => DateTime.UtcNow + taiwan;
        static string md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
        static string token() => RandomNumberGenerator.GetHexString(32, true);
        static object res(int code, string msg, object data = null) => new { code, msg, data };
        static string get(Dictionary<string, string> f, string k) => f.TryGetValue(k, out string v) ? v : string.Empty;

        async Task loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => handle(c));
            }
        }

        void handle(HttpListenerContext c)
        {
            try
            {
                string path = c.Request.Url.AbsolutePath.TrimEnd('/');
                Dictionary<string, string> f = readForm(c.Request);
                object r;
                lock (gate) r = answer(path, f);
                string body = r != null ? JsonSerializer.Serialize(r, json) : c.Request.HttpMethod == "GET" ? "" : "{\"code\":404,\"msg\":\"no such path\",\"data\":null}";
                c.Response.StatusCode = r == null && c.Request.HttpMethod != "GET" ? 404 : 200;
                c.Response.ContentType = r == null && c.Request.HttpMethod == "GET" ? "text/plain" : "application/json; charset=utf-8";
                c.Response.Headers["Date"] = DateTime.UtcNow.ToString("r");
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                c.Response.ContentLength64 = bytes.Length;
                Log?.Invoke(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " " + string.Join(",", f.Keys) + " -> " + body);
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception e) { Log?.Invoke("error: " + e.Message); try { c.Response.Abort(); } catch (Exception) { } }
        }

        static Dictionary<string, string> readForm(HttpListenerRequest q)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (string k in q.QueryString.AllKeys) if (k != null) f[k] = q.QueryString[k];
            if (!q.HasEntityBody) return f;
            string body;
            using (StreamReader r = new StreamReader(q.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            Match b = Regex.Match(q.ContentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (b.Success)
                foreach (string part in body.Split("--" + b.Groups[1].Value))
                {
                    int sep = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    Match n = sep < 0 ? Match.Empty : Regex.Match(part.Substring(0, sep), "\\bname=\"?([^\";\r\n]+)\"?");
                    if (!n.Success) continue;
                    string v = part.Substring(sep + 4);
                    f[n.Groups[1].Value] = v.EndsWith("\r\n") ? v.Substring(0, v.Length - 2) : v;
                }
            else if ((q.ContentType ?? "").Contains("urlencoded"))
            {
                var p = System.Web.HttpUtility.ParseQueryString(body);
                foreach (string k in p.AllKeys) if (k != null) f[k] = p[k];
            }
            return f;
        }

        object answer(string path, Dictionary<string, string> f)
        {
            switch (path)
            {
                case "/active/get_time":
                    return res(100, "ok", new { dateTime = taiwanNow().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() });
                case "/active/get_0001":
                    if (serials.Count >= GiftStock) return res(GiftsGone, "gifts all given");
                    string sn;
                    do sn = "LL" + RandomNumberGenerator.GetHexString(10); while (serials.ContainsKey(sn));
                    string item = giftItems[serials.Count % giftItems.Length];
                    serials[sn] = item;
                    return res(100, "ok", new { sn, item });
                case "/weather/get_not_token":
                    return weatherRows(get(f, "city"));
                case "/player/news":
                    return res(100, "ok", new { title = newsTitle, content = newsContent, publish_time = newsPublishTime, points = newsPoints });
                case "/player/guest":
                case "/player":
                case "/player/binding_by_signup":
                case "/player/binding_by_login":
                    return get(f, "key") != NewsKey ? res(KeyError, "key error") : player(path, f);
                default:
                    return null;
            }
        }

        object player(string path, Dictionary<string, string> f)
        {
            string acc = get(f, "account"), pw = get(f, "password");
            Account m;
            switch (path)
            {
                case "/player/guest":
                    do m = new Account { account = "guest" + RandomNumberGenerator.GetHexString(8, true), password = RandomNumberGenerator.GetHexString(8, true), token = token(), guest = 1 };
                    while (accounts.ContainsKey(m.account));
                    accounts[m.account] = m;
                    return res(100, "ok", data(m, true));
                case "/player":
                    m = accounts.Values.FirstOrDefault(a => a.token == get(f, "token"));
                    return m == null ? res(TokenError, "token invalid") : res(100, "ok", data(m, false));
                case "/player/binding_by_signup":
                    if (!Regex.IsMatch(acc, "^[A-Za-z0-9_]{4,20}$") || pw.Length < 4 || pw.Length > 20) return res(400403, "account format");
                    if (accounts.ContainsKey(acc)) return res(400204, "account taken");
                    if (!guestOf(f, out Account g)) return res(GuestError, "guest account error");
                    accounts.Remove(g.account);
                    accounts[acc] = m = new Account { account = acc, password = pw, token = token() };
                    return res(100, "ok", data(m, false));
                default:
                    if (!accounts.TryGetValue(acc, out m) || m.guest == 1) return res(400401, "wrong account or password");
                    if (m.password != pw) return ++m.wrong >= 3 ? res(403001, "third wrong password") : res(400401, "wrong password");
                    if (!guestOf(f, out g)) return res(GuestError, "guest account error");
                    accounts.Remove(g.account);
                    m.wrong = 0;
                    m.token = token();
                    return res(100, "ok", data(m, false));
            }
        }

        bool guestOf(Dictionary<string, string> f, out Account g) =>
            accounts.TryGetValue(get(f, "guest_account"), out g) && g.guest == 1 && g.password == get(f, "guest_password");

        static object data(Account a, bool withPassword) => new { a.account, password = withPassword ? a.password : "", a.token, a.guest };

        object weatherRows(string city)
        {
            if (city.Length == 0) return res(MissingField, "city required");
            List<object> rows = new List<object>();
            DateTime today = taiwanNow().Date;
            for (int d = 0; d < 3; d++)
            {
                DateTime day = today.AddDays(d);
                string k = city + "|" + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                if (!weather.TryGetValue(k, out object row)) weather[k] = row = weatherRow(city, day);
                rows.Add(row);
            }
            return res(100, "ok", rows);
        }

        object weatherRow(string city, DateTime day)
        {
            byte[] h = MD5.HashData(Encoding.UTF8.GetBytes(city + day.ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
            int code = h[0] % conditions.Length;
            int temp = (int)Math.Round(23 - 7 * Math.Cos((day.DayOfYear - 15) * 2 * Math.PI / 365)) + h[1] % 7 - 3;
            DateTime now = taiwanNow();
            return new
            {
                wid = nextWid++, city, code, datex = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), tempx = temp,
                enstatus = conditions[code].en, cnstatus = conditions[code].cn,
                cdatetime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), cdatetimex = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond)
            };
        }
    }
}
