/*
 * Builds test scenes in the shape the game scripts expect: objects with the names, tags, parent
 * links and public fields they look up. New resets the engine through Host and installs the build
 * list. Play then layers the services, UI panels, ground, player start point and GameManager on
 * top, and BossArena adds a boss manager with its walls and health bar. The smaller helpers create
 * the objects, prefabs, colliders, texts and buttons that these larger builders combine.
 */
using System.Collections.Generic;
using Carpet;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds scenes the way the game's levels hold them: the objects, tags, names, children and public
/// fields that the scripts look up. Every test starts from Level.New.
/// </summary>
static class Level
{
    /// <summary>
    /// Scene names in build order; New hands the engine a copy, so changes to
    /// SceneManager.buildScenes never reach this list.
    /// </summary>
    public static readonly List<string> Build = new List<string> { "Intro", "Loading", "Menu", "Level1", "Level2", "Arena1", "Arena2", "Arena3", "End Book" };

    /// <summary>A fresh engine with the game's build list and the given scene active.</summary>
    public static void New(string scene = "Level1")
    {
        // The engine is reset before the build list and active scene are set, so both belong to
        // the fresh engine.
        Host.Reset();
        SceneManager.buildScenes = new List<string>(Build);
        SceneManager.SetActive(scene);
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set first and the world position after it, so x and y are world
        // coordinates wherever the parent is.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    public static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Host.NewPrefab(name);
        g.tag = tag;
        return g;
    }

    /// <summary>
    /// Always adds a new component and never returns one that is already there.
    /// </summary>
    public static T With<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }

    public static BoxCollider2D Box(this GameObject g, float w = 1, float h = 1, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.isTrigger = trigger;
        return b;
    }

    public static Text Text(GameObject parent, string name = "Text") { return Obj(name, parent).With<Text>(); }

    public static Button Button(GameObject parent, string name = "Button")
    {
        var b = Obj(name, parent).With<Button>();
        // Each button gets a child Text object named Text.
        Text(b.gameObject);
        return b;
    }

    public static GameObject Ground(float x, float y, float w = 40, float h = 1)
    {
        var g = Obj("Ground", null, x, y, "Ground");
        // Both the tag and the layer are Ground, so tag checks and layer masks both find it; the
        // top surface lies at y + h/2.
        g.layer = LayerMask.NameToLayer("Ground");
        g.Box(w, h);
        return g;
    }

    /// <summary>The player prefab: body, controls and health, child 0 the rig, "groundCheck" at the feet.</summary>
    public static GameObject PlayerPrefab()
    {
        var p = Prefab("Player", "Player");
        p.With<Rigidbody2D>();
        p.Box(0.8f, 1);
        p.With<PlayerBehavior>();
        p.With<PlayerController>();
        p.With<PlayerMovment>();
        p.With<PlayerHealth>();
        var rig = Obj("Rig", p);
        rig.With<Animator>();
        rig.With<Puppet2D_GlobalControl>();
        rig.With<SpriteRenderer>();
        // groundCheck lies just below the bottom of the 1-unit body box, and Feet is a thin
        // trigger at that edge.
        Obj("groundCheck", p, 0, -0.6f);
        var feet = Obj("Feet", p, 0, -0.5f);
        feet.Box(0.5f, 0.1f, true);
        feet.With<SaveLastPosition>();
        return p;
    }

    public static Dialog DialogPrefab()
    {
        var d = Prefab("Dialog", "Dialog");
        var dialog = d.With<Dialog>();
        d.With<Animator>();
        dialog.messageTxt = Text(d, "Message");
        dialog.possitiveBtn = Button(d, "Yes");
        dialog.negativeBtn = Button(d, "No");
        // Both buttons share the dialog's single click handler.
        dialog.possitiveBtn.onClick.AddListener(dialog.OnButtonClick);
        dialog.negativeBtn.onClick.AddListener(dialog.OnButtonClick);
        return dialog;
    }

    public static GameObject Canvas()
    {
        // Reuses any object already named Canvas, so repeated calls from Services, Play and the
        // tests share one canvas.
        var c = GameObject.Find("Canvas");
        return c != null ? c : Obj("Canvas", null, 0, 0, "Canvas");
    }

    /// <summary>The services every level finds by tag, and the main camera with its blur.</summary>
    public static Camera Services()
    {
        Canvas();
        // Each service object is tagged with its own name.
        Obj("GoogleAnalytics", null, 0, 0, "GoogleAnalytics").With<GoogleAnalyticsV4>();
        Obj("AdManagment", null, 0, 0, "AdManagment").With<ADManagement>();
        var cam = Obj("Main Camera", null, 0, 0, "MainCamera");
        // At z -10 the camera looks along +z toward the z 0 plane where every scene object is
        // placed.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.With<ProCamera2D>();
        cam.With<BlurBehind>();
        return cam.With<Camera>();
    }

    /// <summary>
    /// A level: services, GameManager with its continue panel, the pause panel, the on-screen
    /// buttons, ground, and the start point that spawns the player at (0, 1).
    /// </summary>
    public static GameManager Play(AudioMixer mixer = null)
    {
        Services();
        var canvas = Canvas();
        Obj("PlayerFlag", null, 0, 0, "PlayerFlag");
        Ground(0, 0);

        var pause = Obj("Pause Panel", canvas).With<PausePanel>();
        // A new mixer is used when none is given.
        pause.mixer = mixer ?? new AudioMixer();
        pause.dialog = DialogPrefab().gameObject;
        pause.gameObject.With<Animator>();
        Button(pause.gameObject, "Menu");
        Button(pause.gameObject, "Replay");
        Button(pause.gameObject, "Pause").gameObject.With<Image>();

        var controls = Obj("UI Control Button", canvas);
        controls.With<CanvasGroup>();
        Obj("Right", controls).With<ArrowButton>().direct = Direct.Right;
        Obj("Left", controls).With<ArrowButton>().direct = Direct.Left;
        Obj("Jump", controls).With<JumpButton>();
        // Control 3 is a plain button, which the water help test finds and clicks by name.
        Button(controls, "Control 3");

        var start = Obj("Start", null, 0, 1).With<LoadCharacter>();
        // The start point at (0, 1) loads the player prefab when it starts.
        start.loadOnStart = true;
        start.player = PlayerPrefab();

        // GameManager is created last, after the start point and continue panel it refers to.
        var gm = Obj("GameManager", null, 0, 0, "GameManager").With<GameManager>();
        gm.loadCharacter = start;
        gm.continuePanel = ContinuePanelPrefab();
        return gm;
    }

    public static GameObject ContinuePanelPrefab()
    {
        var p = Prefab("Continue Panel");
        var c = p.With<ContinuePanel>();
        c.videoBtn = Button(p, "Video");
        c.timerTxt = Text(p, "Timer");
        c.keyTxt = Text(p, "Price");
        c.currentKeyTxt = Text(p, "Keys");
        c.dialog = DialogPrefab().gameObject;
        var store = Prefab("Store");
        store.With<Store>();
        c.store = store;
        var end = Prefab("End Panel");
        var ep = end.With<EndGamePanel>();
        end.With<Animator>();
        ep.titleTxt = Text(end, "Title");
        ep.coinTxt = Text(end, "Coins");
        ep.deadTxt = Text(end, "Kills");
        c.endPanel = end;
        // The arena end panel is a prefab with no components.
        c.endArenaPanel = Prefab("End Arena Panel");
        return p;
    }

    /// <summary>A boss arena: BossManager with its walls, health bar, start point and camera triggers.</summary>
    public static BossManager BossArena(GameObject bus, float x, params GameObject[] walls)
    {
        var m = Obj("Boss Manager", null, x, 1).With<BossManager>();
        m.bus = bus;
        m.walls = walls;
        // The health bar is a Slider named Bar inside a Canvas child; the ostrich test finds it
        // there.
        Obj("Bar", Obj("Canvas", m.gameObject)).With<Slider>();
        // The player start point sits one unit left of the manager.
        Obj("PlayerStartPositiom", m.gameObject, x - 1, 1);
        Obj("Influence", m.gameObject).With<ProCamera2DTriggerInfluence>();
        Obj("Zoom", m.gameObject).With<ProCamera2DTriggerZoom>();
        return m;
    }

    /// <summary>
    /// Null when no object has the Player tag, for example after the player is destroyed.
    /// </summary>
    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
}
