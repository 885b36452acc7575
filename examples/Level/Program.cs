// The host's part for one level, with the stand-ins in stubs/: builds a small scene the way a level
// holds it, from the game's scripts, runs the frames, presses the on-screen buttons as a player
// would and prints what the scripts did.
using System.Collections.Generic;
using Carpet;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

SceneManager.buildScenes = new List<string> { "Intro", "Loading", "Menu", "Level1", "Level2", "Arena1", "Arena2", "Arena3", "End Book" };
SceneManager.SetActive("Level1");

// Services and camera.
GameObject canvas = Obj("Canvas", tag: "Canvas");
Obj("GoogleAnalytics", tag: "GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
Obj("AdManagment", tag: "AdManagment").AddComponent<ADManagement>();
GameObject cam = Obj("Main Camera", tag: "MainCamera");
cam.transform.position = new Vector3(0, 0, -10);
cam.AddComponent<Camera>();
cam.AddComponent<ProCamera2D>();
cam.AddComponent<BlurBehind>();

// UI: pause panel (children 0 menu, 1 replay, 2 pause) and the on-screen buttons.
GameObject pause = Obj("Pause Panel", canvas);
pause.AddComponent<PausePanel>();
foreach (string b in new[] { "Menu", "Replay", "Pause" }) Obj(b, pause).AddComponent<Button>();
GameObject controls = Obj("UI Control Button", canvas);
controls.AddComponent<CanvasGroup>();
ArrowButton right = Obj("Right", controls).AddComponent<ArrowButton>();
right.direct = Direct.Right;
Obj("Left", controls).AddComponent<ArrowButton>().direct = Direct.Left;
JumpButton jump = Obj("Jump", controls).AddComponent<JumpButton>();

// The player prefab: child 0 the rig, "groundCheck" at the feet.
GameObject player = Host.NewPrefab("Player");
player.tag = "Player";
player.AddComponent<Rigidbody2D>();
Box(player, 0.8f, 1, false);
player.AddComponent<PlayerBehavior>();
player.AddComponent<PlayerController>();
player.AddComponent<PlayerHealth>();
GameObject rig = Obj("Rig", player);
rig.AddComponent<Animator>();
rig.AddComponent<Puppet2D_GlobalControl>();
Obj("groundCheck", player, 0, -0.6f);

LoadCharacter start = Obj("Start", null, 0, 1).AddComponent<LoadCharacter>();
start.loadOnStart = true;
start.player = player;
GameManager gm = Obj("GameManager", tag: "GameManager").AddComponent<GameManager>();
gm.loadCharacter = start;
gm.continuePanel = Host.NewPrefab("Continue Panel");
gm.coinLenght = 5;

// The level: ground, a spear, the +10 keys pickup and the end door.
GameObject ground = Obj("Ground", tag: "Ground");
ground.layer = LayerMask.NameToLayer("Ground");
Box(ground, 50, 1, false);
Box(Obj("Spear", null, 3, 1), 0.5f, 1, true).gameObject.AddComponent<FixSpear>();
GameObject key = Obj("Key", null, 6, 1);
Box(key, 1, 1, true);
key.AddComponent<SpriteRenderer>();
key.AddComponent<AudioSource>();
key.AddComponent<Add10Key>();
Obj("Glow", key);
Obj("Shine", key);
GameObject door = Obj("End Door", null, 20, 1.5f);
Box(door, 1, 2, true);
door.AddComponent<Animator>();
door.AddComponent<AudioSource>();
Obj("Particles", door).AddComponent<ParticleSystem>();
EndDoor endDoor = door.AddComponent<EndDoor>();

// The end panel prefab: child 0 holds the stars, then the texts and the Next button.
GameObject end = Host.NewPrefab("End Panel");
end.AddComponent<Animator>();
GameObject stars = Obj("Stars", end);
foreach (string s in new[] { "Star1", "Star2", "Star3" }) Obj(s, stars);
EndGamePanel panel = end.AddComponent<EndGamePanel>();
panel.titleTxt = Label(end, "Title");
panel.coinTxt = Label(end, "Coins");
panel.deadTxt = Label(end, "Kills");
Obj("Next Btn", end).AddComponent<Button>();
endDoor.endPanel = end;

// Play: hold the right arrow over the spear and the key, jump, walk into the door.
Host.Run(0.5f);
right.OnPointerEnter(new PointerEventData());
Host.Run(1f);
System.Console.WriteLine("health after the spear: " + GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>().currentHealth);
Host.Run(0.6f);
System.Console.WriteLine("keys after the pickup: " + PlayerPrefs.GetInt("key"));
jump.OnPointerDown(new PointerEventData());
Host.Run(3f);
right.OnPointerExit(new PointerEventData());
Host.Run(3.5f);
System.Console.WriteLine("end panel title: " + GameObject.FindObjectOfType<EndGamePanel>().titleTxt.text);
System.Console.WriteLine("stars saved: " + PlayerPrefs.GetInt("star_" + SceneManager.GetActiveScene().name));
foreach (System.Exception e in Host.exceptions) System.Console.WriteLine(e);

static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
{
    var g = new GameObject(name) { tag = tag };
    if (parent != null) g.transform.SetParent(parent.transform, false);
    g.transform.position = new Vector3(x, y, 0);
    return g;
}

static BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
{
    var b = g.AddComponent<BoxCollider2D>();
    b.size = new Vector2(w, h);
    b.isTrigger = trigger;
    return b;
}

static Text Label(GameObject parent, string name) { return Obj(name, parent).AddComponent<Text>(); }
