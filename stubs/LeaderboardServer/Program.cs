// Stand-in for the game's leaderboard server (CarpetLeaderboard.php). The game posts to
// http://leaderboard.example/CarpetLeaderBoard/CarpetLeaderboard.php; with
// http_proxy=http://127.0.0.1:PORT those requests reach this listener. Scores are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class LeaderboardServer
{
    class Entry
    {
        public string playerId;
        public int scene;
        public int score;
        public DateTime time;
    }

    readonly HttpListener listener = new HttpListener();
    readonly MCrypt mcrypt = new MCrypt();
    readonly List<Entry> scores = new List<Entry>();
    readonly Dictionary<string, string> names = new Dictionary<string, string>();
    Thread thread;

    public static LeaderboardServer Start(int port)
    {
        LeaderboardServer server = new LeaderboardServer();
        server.listener.Prefixes.Add("http://+:" + port + "/");
        server.listener.Start();
        server.thread = new Thread(server.Run) { IsBackground = true };
        server.thread.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
        thread.Join();
    }

    static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("Leaderboard server on port " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    void Run()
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
                return; // closed by Stop
            }
            string answer;
            int status = 200;
            try
            {
                answer = Handle(context.Request);
            }
            catch (Exception e)
            {
                status = 400;
                answer = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = status == 200 && answer.StartsWith("[") ? "application/json" : "text/plain";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Handle(HttpListenerRequest request)
    {
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&'))
        {
            string[] kv = pair.Split('=', 2);
            form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
        }
        string kind = mcrypt.DecryptString(form["request"]);
        JsonElement value = JsonDocument.Parse(mcrypt.DecryptString(form["value"])).RootElement;
        string playerId = value.GetProperty("player-id").GetString();

        switch (kind)
        {
            case "submit-score":
                names[playerId] = value.GetProperty("name").GetString();
                scores.Add(new Entry { playerId = playerId, scene = value.GetProperty("scene").GetInt32(), score = value.GetProperty("score").GetInt32(), time = DateTime.UtcNow });
                return "ok";
            case "chnage-name":
                names[playerId] = value.GetProperty("name").GetString();
                return "ok";
            case "top-score":
                return TopScore(playerId, value.GetProperty("scene").GetInt32(), value.GetProperty("type").GetString());
            default:
                throw new Exception("unknown request " + kind);
        }
    }

    string TopScore(string playerId, int scene, string type)
    {
        DateTime since = type == "day" ? DateTime.UtcNow.AddDays(-1) : type == "week" ? DateTime.UtcNow.AddDays(-7) : DateTime.MinValue;
        // Each player's best score in the period; an equal score made earlier ranks higher.
        List<Entry> best = scores.Where(e => e.scene == scene && e.time >= since)
            .GroupBy(e => e.playerId)
            .Select(g => g.OrderByDescending(e => e.score).ThenBy(e => e.time).First())
            .OrderByDescending(e => e.score).ThenBy(e => e.time)
            .ToList();
        List<object> rows = new List<object>();
        for (int i = 0; i < best.Count; i++)
        {
            bool isMe = best[i].playerId == playerId;
            if (i < 10 || isMe)
            {
                rows.Add(new { rank = i + 1, name = names[best[i].playerId], score = best[i].score.ToString(), isMe = isMe ? 1 : 0 });
            }
        }
        return JsonSerializer.Serialize(rows);
    }
}
