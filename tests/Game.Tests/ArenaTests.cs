/*
 * Runs the arena and leaderboard scripts frame by frame under Host and checks what they leave in
 * the scene, in PlayerPrefs and on a local leaderboard server. The module initializer starts one
 * LeaderboardServer on a free loopback port for the whole run and points http_proxy at it before
 * any test body runs. Tests seed scores through Post, which encrypts with the game's own MCrypt,
 * and back-date them with Age by reflection. They then advance time with Host.Frame, Host.Run or
 * Until, and assert on objects found by name or tag. Each test ends by requiring that
 * Host.exceptions stayed empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using Carpet;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
    /// <summary>
    /// The tests' own posts go to this address through the proxy set in StartLeaderboard, so they
    /// land on the same local server the game talks to.
    /// </summary>
    const string Url = "http://leaderboard.example/CarpetLeaderBoard/CarpetLeaderboard.php";
    static readonly HttpClient http = new HttpClient();
    /// <summary>
    /// Set once by StartLeaderboard and never replaced, so scores submitted by one test stay
    /// visible to later tests; Age reaches into its private list.
    /// </summary>
    static LeaderboardServer server;

    /// <summary>
    /// One leaderboard stand-in for the whole test run, started before any WWW reads http_proxy
    /// (the WWW stand-in's HttpClient reads it once).
    /// </summary>
    [ModuleInitializer]
    internal static void StartLeaderboard()
    {
        // Binding to port 0 lets the operating system pick a free port; the listener is stopped
        // straight after, so LeaderboardServer can bind the same port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = LeaderboardServer.Start(port);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    /// <summary>
    /// Submit(Me, ...) therefore plants the local player's own row, which the board shows under its
    /// own label, in red, and at meLocation.
    /// </summary>
    static string Me { get { return SystemInfo.deviceUniqueIdentifier; } }
    /// <summary>
    /// Names travel as Base64 of their UTF-8 bytes, so non-Latin names need no escaping in the
    /// hand-built JSON; for example "ab" (bytes 0x61 0x62) becomes "YWI=".
    /// </summary>
    static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }

    /// <summary>Posts to the server as the game does, with the game's own MCrypt.</summary>
    static string Post(string request, string value)
    {
        // MCrypt is looked up by name in the assembly that holds ArenaLeaderboard and called
        // through dynamic, so both form fields are encrypted exactly as the game encrypts them.
        dynamic mcrypt = Activator.CreateInstance(typeof(ArenaLeaderboard).Assembly.GetType("MCrypt"));
        var form = new FormUrlEncodedContent(new Dictionary<string, string> {
            { "request", (string)mcrypt.EncryptString(request) }, { "value", (string)mcrypt.EncryptString(value) } });
        // Blocks on .Result until the whole reply body is read and returns it as text; the rename
        // test polls this with Until.
        return http.PostAsync(Url, form).Result.Content.ReadAsStringAsync().Result;
    }

    static void Submit(string id, string name, int arena, int score)
    {
        // Submit("x", "ab", 7, 50) posts {"player-id":"x","name":"YWI=","scene":7,"score":50}; the
        // id and numbers go in unescaped.
        Post("submit-score", "{\"player-id\":\"" + id + "\",\"name\":\"" + B64(name) + "\",\"scene\":" + arena + ",\"score\":" + score + "}");
    }

    /// <summary>Dates a player's kept scores back by some days, for the day/week/all-time periods.</summary>
    static void Age(string id, int days)
    {
        // The server's private scores list is copied into an ArrayList before the loop, and every
        // entry whose playerId matches gets its time set to days before now. In J05, 3 days keeps
        // an entry in the week list but out of the shortest period, and 10 days leaves it only in
        // the longest.
        foreach (object e in new ArrayList((ICollection)typeof(LeaderboardServer).GetField("scores", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)))
            if ((string)e.GetType().GetField("playerId").GetValue(e) == id)
                e.GetType().GetField("time").SetValue(e, DateTime.UtcNow.AddDays(-days));
    }

    /// <summary>Frames (with a little real time for the HTTP requests) until done holds.</summary>
    static void Until(Func<bool> done, int frames = 1500)
    {
        // Stops as soon as done holds; the 2 ms sleep gives the HTTP round trips real time, since
        // frames alone do not wait for them.
        for (int i = 0; i < frames && !done(); i++)
        {
            Host.Frame();
            Thread.Sleep(2);
        }
        // Checks done once more, so running out of frames fails with "timed out" instead of
        // passing silently.
        Assert.True(done(), "timed out");
    }

    /// <summary>The leaderboard prefab: rows of rank, cup, name and score under a scroll view.</summary>
    static GameObject Board()
    {
        var b = Level.Prefab("Leaderboard");
        var lb = b.With<ArenaLeaderboard>();
        // J05 expects rows 0 and 2 to show cups[0] and cups[2] and row 3 to have no Image, so only
        // the first three ranks get a cup.
        lb.cups = new[] { new Sprite(), new Sprite(), new Sprite() };
        lb.item = Level.Prefab("Item");
        lb.item.AddComponent<RectTransform>();
        // The order Rank, Cup, Name, Score fixes the column indices 0 to 3 that Cell and the cup
        // checks use.
        Level.Text(lb.item, "Rank");
        Level.Obj("Cup", lb.item).With<Image>();
        Level.Text(lb.item, "Name");
        Level.Text(lb.item, "Score");
        var scroll = Level.Obj("Scroll", b);
        scroll.AddComponent<RectTransform>();
        lb.scrollRect = scroll.With<ScrollRect>();
        lb.content = Level.Obj("Content", scroll);
        lb.scrollRect.content = lb.content.AddComponent<RectTransform>();
        lb.nameInput = Level.Obj("Name Input", b).With<InputField>();
        lb.nameTxt = Level.Text(b, "Name");
        lb.loading = Level.Obj("Loading", b);
        lb.navBtn = Level.Button(b, "Me");
        // The Me button is wired to MoveToMe here, as a scene would, so J05 can click it with
        // onClick.Invoke.
        lb.navBtn.onClick.AddListener(lb.MoveToMe);
        // tips[0] is checked in the rename test and tips[1] in J05; each is expected to be gone
        // once its step is done.
        lb.tips = new[] { Level.Obj("Tip 1", b), Level.Obj("Tip 2", b) };
        return b;
    }

    static ArenaLeaderboard OpenBoard(int arena)
    {
        // Works on a copy, so Board's prefab is never touched; arena is set before any frame runs,
        // so the board's first request uses it.
        var lb = UnityEngine.Object.Instantiate(Board()).GetComponent<ArenaLeaderboard>();
        lb.arena = arena;
        return lb;
    }

    /// <summary>
    /// row is the child index under content, which includes the spacer row, and col is 0 rank, 1
    /// cup, 2 name, 3 score.
    /// </summary>
    static Text Cell(ArenaLeaderboard lb, int row, int col) { return lb.content.transform.GetChild(row).GetChild(col).GetComponent<Text>(); }

    /// <summary>An arena scene whose end panel opens with the given score.</summary>
    static EndArenaPanel Panel(string scene, int score)
    {
        Level.New(scene);
        Level.Play();
        // Tagged "ArenaManager" so the panel can find it; the score given here is the one the
        // panel shows, rewards and keeps.
        Level.Obj("ArenaManager", null, 0, 0, "ArenaManager").With<ArenaManager>().score = score;
        var g = Level.Obj("End Arena Panel", Level.Canvas());
        g.With<AudioSource>();
        g.With<Animator>();
        var p = g.With<EndArenaPanel>();
        p.key = Level.Prefab("Key");
        p.dialog = Level.DialogPrefab().gameObject;
        // The unopened prefab; LeaderboardClick instantiates it, which is why J30 finds it as
        // "Leaderboard(Clone)".
        p.leaderboard = Board();
        p.deadTxt = Level.Text(g, "Kills");
        p.scoreTxt = Level.Text(g, "Score");
        p.bestScoreTxt = Level.Text(g, "Best");
        return p;
    }

    /// <summary>A boss arena trigger at x 8-12 with walls, bar, start point (9, 1), camera triggers and Points A (10, 3) and B (14, 3); the player then steps in.</summary>
    static BossManager BossArena(GameObject bus, AudioMixer mixer)
    {
        var m = Level.BossArena(bus, 10, Level.Obj("Wall L", null, 8, 1), Level.Obj("Wall R", null, 12, 1));
        m.gameObject.Box(4, 2, true);
        m.gameObject.With<AudioSource>();
        m.mixer = mixer;
        Level.Obj("Point A", m.gameObject, 10, 3);
        Level.Obj("Point B", m.gameObject, 14, 3);
        // Lets the arena set itself up before the player moves; (8.5, 1.2) lies inside the 4 by 2
        // trigger at x 8 to 12, and the following frame is the step in.
        Host.Run(0.5f);
        Level.Player.transform.position = new Vector3(8.5f, 1.2f, 0);
        Host.Frame();
        return m;
    }

    static GameObject Child(Component c, string name) { var t = c.transform.Find(name); return t == null ? null : t.gameObject; }
    /// <summary>
    /// Both camera trigger children must be active; the boss arena test expects true after entry
    /// and after death, while the cow rider test expects false after entry.
    /// </summary>
    static bool Triggers(BossManager m) { return Child(m, "Influence").activeSelf && Child(m, "Zoom").activeSelf; }

    [Fact]
    public void J05_LeaderboardListsRanksCupsSpacerOwnRowPerPeriod()
    {
        Level.New();
        // Eleven players score 2000 down to 1990 in arena 7, and own score 50 is below them all.
        // Own rank is then 12 in the shortest period, 13 once Week (2500) counts, and 14 once Old
        // (3000) counts too.
        for (int i = 0; i <= 10; i++) Submit("j05-" + i, i == 0 ? "رستم" : "Player " + i, 7, 2000 - i);
        Submit(Me, "Kaveh", 7, 50);
        Submit("j05-week", "Week", 7, 2500);
        Submit("j05-old", "Old", 7, 3000);
        Age("j05-week", 3);
        Age("j05-old", 10);
        var lb = OpenBoard(7);
        var rows = lb.content.transform;
        var period = Level.Obj("Period", lb.gameObject).With<Dropdown>();
        // Period 1 is the one the board opens with, so the first pass only waits for the request;
        // the other two passes pick a period through ChangePeriod.
        foreach (var (value, first, me) in new[] { (1, "Week", "13"), (2, "Old", "14"), (0, "رستم", "12") })
        {
            if (value != 1)
            {
                period.value = value;
                lb.ChangePeriod(period);
            }
            Assert.True(lb.loading.activeSelf);
            Until(() => !lb.loading.activeSelf);
            // Twelve rows: the top ten, a spacer at index 10 named "Space(Clone)", and own row at
            // index 11.
            Assert.Equal(12, rows.childCount);
            Assert.Equal(Fa.faConvert(first), Cell(lb, 0, 2).text);
            Assert.Equal(me, Cell(lb, 11, 0).text);
        }
        // These checks read the last pass (period 0), whose top row is player 0 with 2000.
        Assert.Equal("1", Cell(lb, 0, 0).text);
        Assert.Equal("2000", Cell(lb, 0, 3).text);
        Assert.Same(lb.cups[0], rows.GetChild(0).GetChild(1).GetComponent<Image>().sprite);
        Assert.Same(lb.cups[2], rows.GetChild(2).GetChild(1).GetComponent<Image>().sprite);
        Assert.Null(rows.GetChild(3).GetChild(1).GetComponent<Image>());
        Assert.Equal("Space(Clone)", rows.GetChild(10).name);
        Assert.Equal(Fa.faConvert("شما"), Cell(lb, 11, 2).text);
        Assert.Equal("50", Cell(lb, 11, 3).text);
        // Only own score is red; row 9, the tenth player, stays white.
        Assert.Equal(Color.red, Cell(lb, 11, 3).color);
        Assert.Equal(Color.white, Cell(lb, 9, 3).color);
        Assert.True(lb.navBtn.gameObject.activeSelf);

        lb.navBtn.onClick.Invoke();
        // 0.6 s lets the scroll settle. CenterToItem gives the target, and a value below 1 means
        // the view moved down from the top, since 1 is the top.
        Host.Run(0.6f);
        float target = lb.CenterToItem(rows.GetChild(11).GetComponent<RectTransform>());
        Assert.True(target < 1f);
        Assert.Equal(target, lb.scrollRect.verticalNormalizedPosition, 4);
        // An Object that was destroyed tests false, so this checks the second tip was removed, and
        // the 1 under "tip2" records that it was shown.
        Assert.False(lb.tips[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("tip2"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J05_OnChangeNameKeepsTrimmedNamesOf5To15AndTheServerRenames()
    {
        Level.New();
        Submit(Me, "Kaveh", 8, 5);
        PlayerPrefs.SetString("name", "Kaveh");
        var lb = OpenBoard(8);
        Host.Run(0.1f);
        Assert.Equal("Kaveh", lb.nameInput.text);
        // "  abcd  " trims to 4 characters and the second string has 16, so both fall outside 5 to
        // 15. The box shows the trimmed text, but the saved name and the label keep "Kaveh".
        foreach (string bad in new[] { "  abcd  ", "abcdefghijklmnop" })
        {
            lb.nameInput.text = bad;
            lb.OnChangeName();
            Assert.Equal(bad.Trim(), lb.nameInput.text);
            Assert.Equal("Kaveh", PlayerPrefs.GetString("name"));
        }
        Assert.Equal(Fa.faConvert("Kaveh"), lb.nameTxt.text);
        Assert.True(lb.tips[0]);

        // Trims to five letters, inside 5 to 15, so it is saved and shown at once.
        lb.nameInput.text = " سهراب ";
        lb.OnChangeName();
        Assert.Equal("سهراب", PlayerPrefs.GetString("name"));
        Assert.Equal(Fa.faConvert("سهراب"), lb.nameTxt.text);
        // The first tip goes only after a frame passes, not within OnChangeName.
        Host.Frame();
        Assert.False(lb.tips[0]);
        string seen = JsonSerializer.Serialize(B64("سهراب"));
        // Polls as another player, at most 100 times, until the week list holds the new Base64
        // name in JSON string form, which shows the server renamed the existing entry.
        Until(() => Post("top-score", "{\"player-id\":\"other\",\"scene\":8,\"type\":\"week\"}").Contains(seen), 100);

        // Fifteen characters, the inclusive upper bound, is still accepted.
        lb.nameInput.text = "abcdefghijklmno";
        lb.OnChangeName();
        Assert.Equal("abcdefghijklmno", PlayerPrefs.GetString("name"));
        // With a name already saved, a new board opens without the name tip, shows the second tip,
        // and fills the input with the saved name.
        var again = OpenBoard(8);
        Host.Frame();
        Host.Frame();
        Assert.False(again.tips[0]);
        Assert.True(again.tips[1]);
        Assert.Equal("abcdefghijklmno", again.nameInput.text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J26_EnemyManagerCountsKillsIntoGameManager()
    {
        Level.New();
        var gm = Level.Play();
        var hud = Level.Obj("Enemy Counter", Level.Canvas());
        var em = hud.With<EnemyManager>();
        var count = Level.Text(hud, "Count");
        // The "-" proves the manager writes "0" itself within the first 0.1 s.
        count.text = "-";
        Host.Run(0.1f);
        Assert.Equal("0", count.text);
        for (int i = 0; i < 3; i++) em.ChangeEnemyDead();
        Assert.Equal("3", count.text);
        Assert.Equal(3, gm.enemyCount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J27_BossArenaClosesOnEntryPlaysMusicAndReopensOnPlayerDeath()
    {
        Level.New("Level2");
        Level.Play();
        var mixer = new AudioMixer();
        // Starts at -80 so the test can see the arena raise it. After entry plus 3.2 s the mixer
        // reads 0 for the boss and -50 for the background, and one second after death -80 and -7.
        mixer.SetFloat("bossVolume", -80);
        var m = BossArena(Level.Prefab("Boss", "BusEnemy"), mixer);
        var player = Level.Player;
        var canvas = Child(m, "Canvas");
        Assert.Same(m.transform, player.transform.parent);
        Assert.NotNull(Child(m, "Boss(Clone)"));
        Assert.All(m.walls, w => Assert.True(w.activeSelf));
        Assert.True(canvas.activeSelf);
        Assert.Equal(100f, canvas.GetComponentInChildren<Slider>().value);
        Assert.True(Triggers(m));
        Assert.True(m.GetComponent<AudioSource>().isPlaying);
        // The player loses control on entry; control is still off at 3.2 s and back by 7.2 s.
        Assert.False(player.GetComponent<PlayerController>().enabled);
        Assert.Equal(1f, player.transform.position.y, 3);

        Host.Run(3.2f);
        Assert.Equal(9f, player.transform.position.x, 2);
        mixer.GetFloat("bossVolume", out float boss);
        mixer.GetFloat("backgroundVolume", out float background);
        Assert.Equal(0f, boss);
        Assert.Equal(-50f, background);
        Assert.False(player.GetComponent<PlayerController>().enabled);
        Host.Run(4f);
        Assert.True(player.GetComponent<PlayerController>().enabled);

        // 100 damage kills the player, which opens the walls, hides the bar and removes the boss
        // clone within 0.3 s.
        player.GetComponent<PlayerHealth>().TakeDamage(100);
        Host.Run(0.3f);
        Assert.All(m.walls, w => Assert.False(w.activeSelf));
        Assert.False(canvas.activeSelf);
        Assert.Null(Child(m, "Boss(Clone)"));
        Assert.True(Triggers(m));
        // The boss music stops and the level's music comes back.
        Assert.False(m.GetComponent<AudioSource>().isPlaying);
        Host.Run(1f);
        mixer.GetFloat("bossVolume", out boss);
        mixer.GetFloat("backgroundVolume", out background);
        Assert.Equal(-80f, boss);
        Assert.Equal(-7f, background);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J28_CowRiderChargesIgnoresHitsMeanwhileAndDiesForCoinsAndScore()
    {
        Level.New("Arena1");
        Level.Play();
        var arena = Level.Obj("ArenaManager", null, 0, 0, "ArenaManager").With<ArenaManager>();
        var coin = Level.Prefab("Coin", "Coin");
        coin.With<Rigidbody2D>();
        var r = Level.Prefab("Cow Rider", "BusEnemy");
        r.transform.position = new Vector3(2, 2, 0);
        r.transform.localScale = new Vector3(0.22f, 0.22f, 1);
        // Gravity 0 keeps the rider where it is placed, and the 0.22 scale is what the later -0.22
        // flip check compares against.
        r.With<Rigidbody2D>().gravityScale = 0;
        r.Box();
        r.With<Animator>();
        r.With<AudioSource>();
        r.With<CowRider>();
        var h = r.With<CowRiderHealth>();
        h.coin = coin;
        h.startingHealth = 120;
        var m = BossArena(r, new AudioMixer());
        Assert.False(Triggers(m));
        var rider = Child(m, "Cow Rider(Clone)");
        var cow = rider.GetComponent<CowRider>();
        var hp = rider.GetComponent<CowRiderHealth>();
        var bar = Child(m, "Canvas");

        Until(() => cow.bulling);
        // The charge begins between 7 and 7.1 s of game time.
        Assert.InRange(Time.time, 7f, 7.1f);
        Assert.Contains("bulling", rider.GetComponent<Animator>().triggers);
        Assert.True(rider.GetComponent<AudioSource>().isPlaying);
        // Neither 30 damage taken while charging nor 30 taken while attacking counts: health is
        // still 120.
        hp.TakeDamage(30, Vector3.zero);
        Until(() => cow.attack);
        hp.TakeDamage(30, Vector3.zero);
        Assert.Equal(120, hp.currentHealth);
        Until(() => !cow.attack);
        // After the attack the rider stands on Point A (10, 3) with its x scale negated, that is
        // turned round.
        Assert.Equal(new Vector3(10, 3, 0), rider.transform.position);
        Assert.Equal(-0.22f, rider.transform.localScale.x);

        hp.TakeDamage(30, Vector3.zero);
        hp.TakeDamage(30, Vector3.zero);
        // Two hits of 30 from 120 leave 90; the slider reads 90 / 120 × 100 = 75.
        Assert.Equal(90, hp.currentHealth);
        Assert.Equal(75f, bar.GetComponentInChildren<Slider>().value);
        Host.Run(0.3f);
        Assert.Equal(3.7f, bar.transform.position.y, 3);
        // 100 more takes 90 to below zero. The death opens the walls, hides the bar, and drops 20
        // coins that add 20 to the arena score; the rider is gone 1.1 s later.
        hp.TakeDamage(100, Vector3.zero);
        Assert.True(hp.isDead);
        Assert.All(m.walls, w => Assert.False(w.activeSelf));
        Assert.False(bar.activeSelf);
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("Coin").Length);
        Assert.Equal(20, arena.score);
        Host.Run(1.1f);
        Assert.Null(Child(m, "Cow Rider(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J30_EndArenaPanelCountsKeepsBestSubmitsAndItsLeaderboardShowsIt()
    {
        var p = Panel("Arena2", 250);
        // The panel shows GameManager.enemyCount as the kill count, so 7 appears in deadTxt.
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().enemyCount = 7;
        PlayerPrefs.SetInt("key", 20);
        PlayerPrefs.SetInt("Arena2_score", 100);
        PlayerPrefs.SetString("name", "Kaveh");
        Until(() => p.scoreTxt.text == "250");
        Assert.Equal("7", p.deadTxt.text);
        Assert.Equal("250", p.bestScoreTxt.text);
        Assert.Equal(250, PlayerPrefs.GetInt("Arena2_score"));
        // 20 + (250 / 100 rounded down = 2) × arena 2 = 24 keys; 250 beats the stored 100, so it
        // becomes the best.
        Assert.Equal(24, PlayerPrefs.GetInt("key"));
        Assert.Null(GameObject.Find("UI Control Button"));
        Assert.Null(GameObject.Find("Pause Panel"));

        p.LeaderboardClick();
        var lb = GameObject.Find("Leaderboard(Clone)").GetComponent<ArenaLeaderboard>();
        Assert.Equal(2, lb.arena);
        Until(() => !lb.loading.activeSelf);
        // meLocation counts rows from 1, hence the - 1 for the child index.
        Assert.Equal(Fa.faConvert("شما"), Cell(lb, lb.meLocation - 1, 2).text);
        Assert.Equal("250", Cell(lb, lb.meLocation - 1, 3).text);

        // Reload queues the same scene in General.nextLvlName and switches to the "Loading" scene;
        // Menu queues "Menu".
        p.ReloadClick();
        Assert.Equal("Arena2", General.nextLvlName);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        p.MenuClick();
        Assert.Equal("Menu", General.nextLvlName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J30_KeysPer100PointsTimesArenaAndOnlyABetterScoreIsKept()
    {
        foreach (var (scene, arena, score, best, keys) in new[] {
            ("Arena1", 1, 199, 300, 11), ("Arena3", 3, 250, 250, 16), ("Arena4", 4, 100, 100, 14), ("Level1", 1, 500, 500, 10) })
        {
            Panel(scene, score);
            PlayerPrefs.SetInt("key", 10);
            PlayerPrefs.SetInt("Arena1_score", 300);
            // The prefs set after Panel count because the panel reads them during this first
            // frame.
            Host.Frame();
            Assert.Equal(keys, PlayerPrefs.GetInt("key"));
            Assert.Equal(best, PlayerPrefs.GetInt("Arena" + arena + "_score"));
        }
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J30_NoInternetWarnsWithOneButtonAndKeepsTheLeaderboardShut()
    {
        var p = Panel("Arena1", 120);
        Application.internetReachability = NetworkReachability.NotReachable;
        PlayerPrefs.SetInt("key", 3);
        Host.Run(0.1f);
        // Keys are still given offline: 3 + 1 × 1 = 4.
        Assert.Equal(4, PlayerPrefs.GetInt("key"));
        var d = GameObject.FindGameObjectWithTag("Dialog").GetComponent<Dialog>();
        Assert.Equal(Fa.faConvert("مشکل در اتصال به اینترنت\nبرای ثبت امتیاز خود در جدول رده بندی\nباید به اینترنت متصل باشید"), d.messageTxt.text);
        Assert.Equal(Fa.faConvert("باشه"), d.possitiveBtn.GetComponentInChildren<Text>().text);
        // The dialog has no negative button, so the warning offers a single choice.
        Assert.False(d.negativeBtn);

        d.DestroyDialog();
        Host.Frame();
        p.LeaderboardClick();
        Host.Frame();
        // After the first dialog is dismissed, LeaderboardClick opens just one, shorter warning
        // and never instantiates the leaderboard.
        Assert.Single(GameObject.FindGameObjectsWithTag("Dialog"));
        d = GameObject.FindGameObjectWithTag("Dialog").GetComponent<Dialog>();
        Assert.Equal(Fa.faConvert("مشکل در اتصال به اینترنت"), d.messageTxt.text);
        Assert.False(d.negativeBtn);
        Assert.Null(GameObject.Find("Leaderboard(Clone)"));
        Assert.Empty(Host.exceptions);
    }
}
