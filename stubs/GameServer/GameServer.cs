// A stand-in for the game's own web server (leaderboard and publishing), not the real one.
// HttpListener on 127.0.0.1; answers publishscore20.php, getscore20.php and publishchallenges.php
// (matched by the path's ending) with plain text, keeping everything in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer
{
    class ScoreRecord { public string Id, Name, Mode; public int Score; public DateTime Time; }

    readonly HttpListener m_listener = new HttpListener();
    readonly List<ScoreRecord> m_scores = new List<ScoreRecord>();
    readonly Dictionary<string, bool> m_challenges = new Dictionary<string, bool>();
    readonly object m_lock = new object();
    readonly TextWriter m_log;

    /// <summary>Serves 127.0.0.1:port and logs each request to log.</summary>
    public GameServer(int port, TextWriter log)
    {
        m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_log = TextWriter.Synchronized(log);
    }

    public void Start()
    {
        m_listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        m_listener.Close();
    }

    void Loop()
    {
        while (m_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = m_listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Serve(context));
        }
    }

    void Serve(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath, answer = "OK";
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        NameValueCollection f = HttpUtility.ParseQueryString(body);
        m_log.WriteLine(DateTime.UtcNow.ToString("HH:mm:ss") + " " + path + " " +
            string.Join(" ", f.AllKeys.Select(k => k + "=" + f[k])));
        int status = 200;
        lock (m_lock)
        {
            if (path.EndsWith("publishscore20.php"))
                m_scores.Add(new ScoreRecord { Id = f["id"], Name = (f["name"] ?? "").Replace('|', '/').Replace('\n', ' '),
                    Mode = f["mode"], Score = int.TryParse(f["score"], out int s) ? s : 0, Time = DateTime.UtcNow });
            else if (path.EndsWith("getscore20.php"))
                answer = Leaderboard(f["id"], f["mode"], f["period"]);
            else if (path.EndsWith("publishchallenges.php"))
                m_challenges[f["id"] + "|" + f["challenge"]] = f["completed"] == "1";
            else { status = 404; answer = "Not found"; }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    // One "index|name|score|own" line a player (their best in the mode and period), best first;
    // "-1|<id>|-1|1" last when the requester has no score there.
    string Leaderboard(string id, string mode, string period)
    {
        DateTime now = DateTime.UtcNow;
        var rows = m_scores
            .Where(r => r.Mode == mode && (period == "Day" ? r.Time.Date == now.Date
                : period == "Week" ? r.Time >= now.AddDays(-7) : true))
            .GroupBy(r => r.Id)
            .Select(g => g.OrderByDescending(r => r.Score).ThenBy(r => r.Time).First())
            .OrderByDescending(r => r.Score).ThenBy(r => r.Time)
            .Select((r, i) => (i + 1) + "|" + r.Name + "|" + r.Score + "|" + (r.Id == id ? 1 : 0))
            .ToList();
        if (!rows.Any(l => l.EndsWith("|1")))
            rows.Add("-1|" + id + "|-1|1");
        return string.Join("\n", rows);
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var server = new GameServer(port, Console.Out);
        server.Start();
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (Enter to stop)");
        if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
        server.Stop();
    }
}
