/*
 * Builds menu, loading, intro and in-level UI screens out of bare objects with the Level helpers
 * and checks how their components react to clicks, keys, saved PlayerPrefs values and simulated
 * time. Helpers assemble a scene in the layout the components look up by name or child index, run
 * one Host.Frame so start-up code runs, and hand back the pieces the test pokes. State is shared
 * through PlayerPrefs, the static General fields and the active scene name, so some tests reset
 * those values themselves. Every test ends by asserting that Host.exceptions stayed empty.
 */
using System.Collections;
using System.Linq;
using Carpet;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the active scene's name on each access, so a check made after a click sees whichever
    /// scene that click loaded.
    /// </summary>
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Returns whatever GetFloat wrote into the out value; the bool result of GetFloat is dropped,
    /// so a missing parameter is not reported separately.
    /// </summary>
    static float Volume(AudioMixer mixer, string name)
    {
        mixer.GetFloat(name, out float v);
        return v;
    }

    /// <summary>The main menu: the level canvas with its scroll list, three chains, the camera and the 2D menu buttons.</summary>
    static (GameObject canvas, GameObject[] chains) MenuScene()
    {
        // The canvas is created first so the Levels scroll list can sit under it; the tests watch
        // this canvas's activeSelf to tell whether the level list is showing.
        var canvas = Level.Canvas();
        Level.Obj("Levels", canvas).With<ScrollRect>();
        // The three chain holders are plain objects found by name; the menu is expected to hide
        // all of them once the level list opens.
        var chains = new[] { "Chains Holder", "Chains Holder (1)", "Chains Holder (2)" }.Select(n => Level.Obj(n)).ToArray();
        var cam = Level.Obj("Main Camera", null, 0, 0, "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.With<Camera>();
        // Play at the origin and Setting at x 5 are both 2 by 2 boxes, so a click at world (5, 0)
        // lands on Setting while the click at screen (640, 360) is expected to hit Play.
        Level.Obj("Play Button").Box(2, 2);
        Level.Obj("Setting Button", null, 5).Box(2, 2);
        Level.Obj("Menu").With<MenuUI>();
        // One frame lets MenuUI and the other new components run their start-up code before the
        // caller inspects or clicks anything.
        Host.Frame();
        return (canvas, chains);
    }

    [Fact]
    public void J01_PlayButtonShowsLevelsLevelClickLoadsScrollIsKeptEscapeQuits()
    {
        Level.New("Menu");
        // With a negative x in scroolPos the first build keeps the level list hidden; the later
        // build, after MenuPos stored 0.4, opens it straight away.
        General.scroolPos = new Vector2(-1, 0);
        var (canvas, chains) = MenuScene();
        Assert.False(canvas.activeSelf);
        // A click on the Setting button must not open the level list.
        Input.Click(Camera.main.WorldToScreenPoint(new Vector3(5, 0, 0)));
        Host.Frame();
        Assert.False(canvas.activeSelf);
        Input.Click(new Vector3(640, 360, 0));
        Host.Frame();
        Assert.True(canvas.activeSelf);
        Assert.All(chains, c => Assert.False(c.activeSelf));
        // Escape on the menu is expected to set Application.quitRequested.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitRequested);

        var menu = GameObject.FindObjectOfType<MenuUI>();
        // MenuPos records the scroll position that the reloaded menu restores; LevelClick then
        // builds the name Level3 from "3" and switches to Loading rather than to the level itself.
        menu.MenuPos(new Vector2(0.4f, 0));
        menu.LevelClick("3");
        Assert.Equal("Level3", General.nextLvlName);
        Assert.Equal("Loading", Scene);

        // Reloading Menu and rebuilding the scene shows the stored position survives the scene
        // change: the list opens at once, scrolled to 0.4, with the chains still hidden.
        SceneManager.LoadScene("Menu");
        (canvas, chains) = MenuScene();
        Assert.True(canvas.activeSelf);
        Assert.Equal(0.4f, canvas.GetComponentInChildren<ScrollRect>().horizontalNormalizedPosition);
        Assert.All(chains, c => Assert.False(c.activeSelf));
        // Restores the hidden-list value so later tests that build the menu start with the list
        // closed.
        General.scroolPos = new Vector2(-1, 0);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J02_LoadingOpensNamedLevelElseNextBuildIndex()
    {
        Level.New("Loading");
        // With a name set, Loading opens that named scene even though a build index of 5 is also
        // stored.
        General.nextLvlName = "Level2";
        General.nextLvlNameBuildIndex = 5;
        Level.Obj("Loading").With<Loading>();
        Host.Frame();
        Assert.Equal("Level2", Scene);
        // nextLvlName is not reset before the second load, so reaching Arena1 shows that Loading
        // cleared the name after using it and fell back to build index 5.
        SceneManager.LoadScene("Loading");
        Level.Obj("Loading").With<Loading>();
        Host.Frame();
        Assert.Equal("Arena1", Scene);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J03_FirstLaunchKeepsIntroAndNamesPlayerLaterLaunchesGoToMenu()
    {
        Level.New("Intro");
        Level.Obj("Intro").With<SkipVideo>();
        // On a first launch, with no stored name, SkipVideo keeps the Intro scene and stores a
        // generated name.
        Host.Frame();
        Assert.Equal("Intro", Scene);
        string name = PlayerPrefs.GetString("name");
        // The pattern needs the fixed prefix followed by four digits whose first is 1 to 7, so the
        // generated number lies between 1000 and 7999.
        Assert.Matches("^ زاهد ملک[1-7][0-9]{3}$", name);

        // A second launch finds the stored name, goes straight to Menu and leaves the name
        // unchanged.
        SceneManager.LoadScene("Intro");
        Level.Obj("Intro").With<SkipVideo>();
        Host.Frame();
        Assert.Equal("Menu", Scene);
        Assert.Equal(name, PlayerPrefs.GetString("name"));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>The arena menu opened by its button under the Canvas: child 0 holds a title and the three arena rows,
    /// each with its play and leaderboard buttons.</summary>
    static ArenaMenu OpenArenaMenu(int puzzles)
    {
        Level.New("Menu");
        // puzzleCount is stored before the menu is opened, so the arena rows see the count under
        // test when they are set up.
        PlayerPrefs.SetInt("puzzleCount", puzzles);
        var canvas = Level.Canvas();
        var prefab = Level.Prefab("Arena Menu");
        var menu = prefab.With<ArenaMenu>();
        // The menu gets both prefabs so a leaderboard click can either open the board or, when
        // offline, show a dialog instead.
        menu.dialog = Level.DialogPrefab().gameObject;
        menu.leaderboard = Level.Prefab("Leaderboard");
        menu.leaderboard.With<ArenaLeaderboard>();
        var rows = Level.Obj("Rows", prefab);
        Level.Obj("Title", rows);
        // Rows 1 to 3 come after Title, so child i of Rows is arena i; the unlock test walks them
        // by that index.
        for (int i = 1; i < 4; i++)
        {
            var row = Level.Obj("Arena " + i, rows);
            Level.Button(row, "Play");
            Level.Button(row, "Leaderboard");
        }
        var button = Level.Obj("Arena Button", canvas).With<ArenaButton>();
        button.arena = prefab;
        // The button creates the menu from the prefab under the canvas; after one frame the clone
        // is fetched from the canvas, not taken from the prefab reference.
        button.Click();
        Host.Frame();
        return canvas.GetComponentInChildren<ArenaMenu>();
    }

    [Fact]
    public void J04_ArenaMenuOpensLeaderboardLoadsArenaAndCloses()
    {
        var menu = OpenArenaMenu(30);
        var canvas = Level.Canvas();
        // The opened menu is parented directly to the canvas.
        Assert.Same(canvas.transform, menu.transform.parent);
        menu.Backbutton();
        Host.Frame();
        Assert.Null(GameObject.FindObjectOfType<ArenaMenu>());

        // After Backbutton destroyed the menu, the same Arena Button must open a fresh copy.
        GameObject.Find("Arena Button").GetComponent<ArenaButton>().Click();
        Host.Frame();
        menu = GameObject.FindObjectOfType<ArenaMenu>();
        menu.LeaderboardClick(2);
        var board = canvas.GetComponentInChildren<ArenaLeaderboard>();
        Assert.Same(canvas.transform, board.transform.parent);
        // The board receives the arena number passed to LeaderboardClick.
        Assert.Equal(2, board.arena);

        // ArenaClick builds the name Arena3 from the number and routes through Loading.
        menu.ArenaClick(3);
        Assert.Equal("Arena3", General.nextLvlName);
        Assert.Equal("Loading", Scene);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J04_LeaderboardWithoutInternetShowsOneOkDialog()
    {
        var menu = OpenArenaMenu(30);
        // With no connection, two quick clicks must still produce exactly one dialog and no
        // leaderboard.
        Application.internetReachability = NetworkReachability.NotReachable;
        menu.LeaderboardClick(1);
        menu.LeaderboardClick(1);
        Host.Frame();
        var dialogs = GameObject.FindGameObjectsWithTag("Dialog");
        Assert.Single(dialogs);
        var d = dialogs[0].GetComponent<Dialog>();
        // Expected texts go through faConvert first to match what the dialog shows; a positive
        // button with no negative one makes it a single-answer notice.
        Assert.Equal("مشکل در اتصال به اینترنت".faConvert(), d.messageTxt.text);
        Assert.Equal("باشه".faConvert(), d.possitiveBtn.GetComponentInChildren<Text>().text);
        Assert.True(d.negativeBtn == null);
        Assert.Null(GameObject.FindObjectOfType<ArenaLeaderboard>());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J04_ArenaRowsUnlockAt6And14And22Puzzles()
    {
        // Each pair is a puzzle count and the number of open arenas: 5 opens none, 6 and 13 one,
        // 14 and 21 two, 22 all three, so arenas 1, 2 and 3 unlock at 6, 14 and 22, each boundary
        // checked on both sides.
        foreach (var (puzzles, open) in new[] { (5, 0), (6, 1), (13, 1), (14, 2), (21, 2), (22, 3) })
        {
            var rows = OpenArenaMenu(puzzles).transform.GetChild(0);
            for (int i = 1; i < 4; i++)
                foreach (Transform b in rows.GetChild(i))
                    Assert.True(b.GetComponent<Button>().interactable == i <= open, puzzles + " puzzles, arena " + i);
        }
    }

    [Fact]
    public void J06_BudgetPanelGivesKeysSlidesAndRefreshesAfterStoreAndFreeKey()
    {
        Level.New("Menu");
        // Seven puzzles and no key count are stored, so the first frame is expected to grant 20
        // starting keys and show both counts.
        PlayerPrefs.SetInt("puzzleCount", 7);
        var canvas = Level.Canvas();
        var go = Level.Obj("Budget Panel", canvas);
        // A RectTransform is added so the slide can be read from anchoredPosition, which starts at
        // y 60.
        var rect = go.AddComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(0, 60);
        var panel = go.With<BudgetPanel>();
        panel.keyTxt = Level.Text(go, "Keys");
        panel.puzzleTxt = Level.Text(go, "Puzzles");
        panel.store = Level.Prefab("Store");
        panel.store.With<Store>();
        Host.Frame();
        Assert.Equal(20, PlayerPrefs.GetInt("key"));
        Assert.Equal("20", panel.keyTxt.text);
        Assert.Equal("7", panel.puzzleTxt.text);

        // One toggle slides the panel to y -86 within 1.1 seconds and a second toggle slides it
        // back to 60.
        panel.ShowOrHidePanel();
        Host.Run(1.1f);
        Assert.Equal(-86f, rect.anchoredPosition.y);
        panel.ShowOrHidePanel();
        Host.Run(1.1f);
        Assert.Equal(60f, rect.anchoredPosition.y);

        panel.ShopClick();
        var store = canvas.GetComponentInChildren<Store>();
        Assert.NotNull(store);
        // The key count is changed while the store is open, so the new text after CloseClick shows
        // that closing the store refreshes the panel.
        PlayerPrefs.SetInt("key", 35);
        store.CloseClick();
        Host.Frame();
        Assert.True(store == null);
        Assert.Equal("35", panel.keyTxt.text);

        PlayerPrefs.SetInt("key", 40);
        // No frame runs between FreeKey.CloseClick and the check, so the key text must be
        // refreshed inside that call.
        Level.Obj("Free Key", canvas).With<FreeKey>().CloseClick();
        Assert.Equal("40", panel.keyTxt.text);
        go.SetActive(false);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J07_SettingsApplySavedChoicesToggleSoundAndShowAbout()
    {
        Level.New("Menu");
        // music 0 is the saved off choice; the first frame must apply it as -80 on
        // backgroundVolume with the off sprite, while sound effects, with nothing saved, start on.
        PlayerPrefs.SetInt("music", 0);
        var canvas = Level.Canvas();
        var go = Level.Obj("More", canvas);
        var icon = Level.Obj("Icon", go);
        var more = go.With<MorePanel>();
        var anim = more.anim = go.With<Animator>();
        var mixer = more.mixer = new AudioMixer();
        more.musicImg = Level.Obj("Music", go).With<Image>();
        more.effectImg = Level.Obj("Effect", go).With<Image>();
        Sprite on = new Sprite(), off = new Sprite();
        // Both icons share one array: index 0 is the on sprite and index 1 the off sprite.
        more.musicSprite = more.effectSprite = new[] { on, off };
        var about = more.aboutPanel = Level.Prefab("About");
        var aboutUs = Level.Obj("Scroll", about).With<AboutUSPanel>();
        aboutUs.scrollRect = aboutUs.gameObject.With<ScrollRect>();
        aboutUs.speed = 0.5f;
        Host.Frame();
        Assert.Equal(-80f, Volume(mixer, "backgroundVolume"));
        Assert.Same(off, more.musicImg.sprite);
        Assert.Same(on, more.effectImg.sprite);

        // Turning music on fades backgroundVolume up to -3 within 0.6 seconds and saves 1; turning
        // it off passes through -60 to -20 at 0.5 seconds before settling at -80 and saving 0.
        more.MusicClicked();
        Host.Run(0.6f);
        Assert.Equal(-3f, Volume(mixer, "backgroundVolume"));
        Assert.Same(on, more.musicImg.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        more.MusicClicked();
        Host.Run(0.5f);
        Assert.InRange(Volume(mixer, "backgroundVolume"), -60f, -20f);
        Host.Run(0.6f);
        Assert.Equal(-80f, Volume(mixer, "backgroundVolume"));
        Assert.Equal(0, PlayerPrefs.GetInt("music"));

        // Sound effects switch at once with no fade, -80 when off and 0 when on, and the choice is
        // saved under soundEffect.
        more.EffectClicked();
        Assert.Equal(-80f, Volume(mixer, "SFXVolume"));
        Assert.Same(off, more.effectImg.sprite);
        more.EffectClicked();
        Assert.Equal(0f, Volume(mixer, "SFXVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("soundEffect"));

        // Opening and closing the More panel turn the icon to 90 and back to 0 degrees and fire
        // the open then close triggers in that order.
        more.MoreClicked();
        Host.Run(0.4f);
        Assert.Equal(90f, icon.transform.eulerAngles.z, 2);
        more.MoreClicked();
        Host.Run(0.4f);
        Assert.Equal(0f, icon.transform.eulerAngles.z, 2);
        Assert.Equal(new[] { "open", "close" }, anim.triggers);

        // AboutClicked creates the About prefab under the canvas; the scroll panel's parent is
        // that clone, which Close must destroy.
        more.AboutClicked();
        var panel = canvas.GetComponentInChildren<AboutUSPanel>();
        var root = panel.transform.parent.gameObject;
        Assert.Same(canvas.transform, root.transform.parent);
        var scroll = panel.scrollRect;
        // Auto-scroll waits first: at 4.5 seconds the text is still at the top, 1, and one second
        // later it has moved into 0.5 to 0.9.
        Host.Run(4.5f);
        Assert.Equal(1f, scroll.verticalNormalizedPosition);
        Host.Run(1f);
        float y = scroll.verticalNormalizedPosition;
        Assert.InRange(y, 0.5f, 0.9f);
        // A drag holds the scroll still for about a second, after which it carries on downward
        // from where it stopped.
        panel.OnDrag(new PointerEventData());
        Host.Run(1f);
        Assert.Equal(y, scroll.verticalNormalizedPosition);
        Host.Run(1f);
        Assert.True(scroll.verticalNormalizedPosition < y);
        panel.Close();
        Host.Frame();
        Assert.True(root == null);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J08_RatePromptFromCountFiveAfterTenSecondsButtonsSetCounter()
    {
        Level.New("Menu");
        // The prompt survives only once the stored count, after its increment, reaches 5 and ten
        // seconds have passed: 4 before ten seconds is removed, and 3 afterwards becomes 4 and is
        // removed.
        PlayerPrefs.SetInt("rateCount", 4);
        var early = Level.Obj("Rate").With<RateUS>();
        Host.Frame();
        Assert.True(early == null);
        Host.Run(10f);
        PlayerPrefs.SetInt("rateCount", 3);
        var few = Level.Obj("Rate").With<RateUS>();
        Host.Frame();
        Assert.True(few == null);
        Assert.Equal(4, PlayerPrefs.GetInt("rateCount"));

        // Each case starts at 4 after the ten seconds so the prompt stays; Later then stores -3,
        // while Never and Ok both store -100, and each answer closes the prompt.
        foreach (var (click, count) in new (System.Action<RateUS>, int)[] { (r => r.Later(), -3), (r => r.Never(), -100), (r => r.Ok(), -100) })
        {
            PlayerPrefs.SetInt("rateCount", 4);
            var rate = Level.Obj("Rate").With<RateUS>();
            Host.Frame();
            Assert.True(rate != null);
            click(rate);
            Host.Frame();
            Assert.True(rate == null);
            Assert.Equal(count, PlayerPrefs.GetInt("rateCount"));
        }
        // Only the last Android call is checked, the one Ok made, which must go through the
        // intentRate helper.
        Assert.Contains("ir.elbebex.Utils.intentRate", AndroidJavaObject.calls.Last());
        Assert.Empty(Host.exceptions);
    }

    /// <summary>A level with its pause panel running, given its pause and play sprites.</summary>
    static PausePanel PauseLevel(AudioMixer mixer)
    {
        // Level2 lets the two dialog answers be told apart by nextLvlName: Menu after quitting,
        // Level2 after replaying.
        Level.New("Level2");
        // The mixer is passed in so the pause panel's volume changes can be read back through
        // Volume.
        Level.Play(mixer);
        var pause = GameObject.Find("Pause Panel").GetComponent<PausePanel>();
        pause.pauseSprite = new Sprite();
        pause.playSprite = new Sprite();
        Host.Run(0.5f);
        return pause;
    }

    /// <summary>
    /// Child 0 of the pause panel opens the quit question and child 1 the replay question; a click
    /// alone must keep the scene, and the tagged Dialog is returned for the caller to answer.
    /// </summary>
    static Dialog Ask(PausePanel pause, int button)
    {
        pause.transform.GetChild(button).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
        Assert.Equal("Level2", Scene);
        return GameObject.FindGameObjectWithTag("Dialog").GetComponent<Dialog>();
    }

    [Fact]
    public void J09_PauseFreezesBlursLowersVolumeEscapeAndMenuReplayAsk()
    {
        var mixer = new AudioMixer();
        var pause = PauseLevel(mixer);
        var blur = Camera.main.GetComponent<BlurBehind>();
        var btn = pause.transform.GetChild(2).GetComponent<Button>();
        // Child 2 is the pause toggle: pausing stops time, swaps in the play sprite, blurs the
        // camera at radius 2 and lowers masterVolume to -12.
        btn.onClick.Invoke();
        Host.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(pause.playSprite, btn.image.sprite);
        Assert.Equal(2f, blur.radius);
        Assert.Equal(-12f, Volume(mixer, "masterVolume"));
        // Escape while paused resumes the game.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        // Resuming fades the volume back up from -12.
        Assert.InRange(Volume(mixer, "masterVolume"), -12f, -6f);
        // A second later time, sprite, blur and masterVolume are all restored, and the panel's
        // Animator has received in then out.
        Host.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(pause.pauseSprite, btn.image.sprite);
        Assert.Equal(0f, blur.radius);
        Assert.Equal(0f, Volume(mixer, "masterVolume"));
        Assert.Equal(new[] { "in", "out" }, pause.GetComponent<Animator>().triggers);

        // Losing focus through SendPause(true) pauses the game the same way as the button.
        Application.SendPause(true);
        Host.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        var d = Ask(pause, 0);
        Assert.Equal("می\u200cخوای از بازی خارج بشی؟".faConvert(), d.messageTxt.text);
        // Escape on the open dialog plays its out trigger but leaves the game paused.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("out", d.GetComponent<Animator>().triggers.Single());
        Assert.Equal(0f, Time.timeScale);
        // Confirming restores time scale and full volume before leaving, then routes to Menu
        // through Loading.
        d.possitiveBtn.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Volume(mixer, "masterVolume"));
        Assert.Equal("Menu", General.nextLvlName);
        Assert.Equal("Loading", Scene);

        pause = PauseLevel(mixer);
        // PauseButtonClick pauses like the toggle; confirming the replay question reloads Level2
        // through Loading.
        pause.PauseButtonClick();
        Host.Run(1f);
        Ask(pause, 1).possitiveBtn.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Volume(mixer, "masterVolume"));
        Assert.Equal("Level2", General.nextLvlName);
        Assert.Equal("Loading", Scene);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J10_DialogShowsMessageClosesUnlessForcedAndEscapeRefreshesToMenu()
    {
        Level.New("End Book");
        var canvas = Level.Canvas();
        var prefab = Level.DialogPrefab();
        // Two dialogs come from the same prefab: d carries a message and kept has forceView set.
        var d = Object.Instantiate(prefab, canvas.transform);
        d.message = "پیام";
        var kept = Object.Instantiate(prefab, canvas.transform);
        kept.forceView = true;
        Level.Obj("Refresh").With<RefreshGame>();
        Host.Frame();
        Assert.Equal("پیام", d.messageTxt.text);
        // A button on a normal dialog plays out, a forced dialog plays nothing, and DestroyDialog
        // removes only the normal one.
        d.negativeBtn.onClick.Invoke();
        kept.possitiveBtn.onClick.Invoke();
        Assert.Equal("out", d.GetComponent<Animator>().triggers.Single());
        Assert.Empty(kept.GetComponent<Animator>().triggers);
        d.DestroyDialog();
        kept.DestroyDialog();
        Host.Frame();
        Assert.True(d == null);
        Assert.True(kept != null);

        // With RefreshGame in the End Book scene, Escape routes to Menu through Loading.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Menu", General.nextLvlName);
        Assert.Equal("Loading", Scene);
        Assert.Empty(Host.exceptions);
    }
}
