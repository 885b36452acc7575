/*
 * Plays a level built by Level.New and Level.Play against timed Host runs to check movement,
 * health, death and continue, level end, pickups, hazards, springs, crumbling platforms, camera
 * moments and part culling. Small helpers move the player, fake touches, and build trigger boxes
 * or the end panel in the child layout that EndGamePanel and ContinuePanel read. Each test places
 * objects, moves the player or sets its input, advances time by amounts picked to land just before
 * or after a timer, and then checks health, PlayerPrefs, the General routing fields or the camera
 * targets. Most tests close by asserting Host.exceptions is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpet;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Looked up on each access, so it follows whatever object Level.Player returns at that moment,
    /// for example after a continue.
    /// </summary>
    static PlayerHealth Hp { get { return Level.Player.GetComponent<PlayerHealth>(); } }
    /// <summary>
    /// Moves by writing the transform directly, with z pinned to 0.
    /// </summary>
    static void Put(float x, float y) { Level.Player.transform.position = new Vector3(x, y, 0); }
    /// <summary>
    /// Replaces all touches with a single touch, finger id 0, at the given screen point and phase.
    /// </summary>
    static void Swipe(TouchPhase phase, float x, float y) { Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } }; }

    /// <summary>
    /// The true flag makes the box a trigger, w by h around the point, 1 by 1 by default.
    /// </summary>
    static GameObject Trig(string name, float x, float y, float w = 1, float h = 1)
    {
        var g = Level.Obj(name, null, x, y);
        g.Box(w, h, true);
        return g;
    }

    /// <summary>The level end panel: child 0 holds the star images, "Next Btn" goes on a loss.</summary>
    static GameObject EndPanel()
    {
        var p = Level.Prefab("End Panel");
        p.With<Animator>();
        var stars = Level.Obj("Stars", p);
        // The two star objects only fill the layout; the number of stars shown is read from the
        // panel's Animator triggers.
        Level.Obj("Star 1", stars);
        Level.Obj("Star 2", stars);
        var ep = p.With<EndGamePanel>();
        ep.titleTxt = Level.Text(p, "Title");
        ep.coinTxt = Level.Text(p, "Coins");
        ep.deadTxt = Level.Text(p, "Kills");
        // Next Btn is named so the loss case can check that it is gone.
        Level.Button(p, "Next Btn");
        return p;
    }

    [Fact]
    public void J13_SwipesWalkAndClimbLadders()
    {
        Level.New();
        Level.Play();
        // The ladder trigger spans y 1 to 6 at x -5.3, and Ladder Top sits just above it at y 6.5.
        var ladder = Trig("Ladder", -5.3f, 3.5f, 1, 5);
        ladder.With<Ladder>();
        Trig("Ladder Top", -5.3f, 6.5f).With<LadderTop>();
        Host.Run(0.3f);
        var player = Level.Player;
        var body = player.GetComponent<Rigidbody2D>();
        var anim = player.GetComponentInChildren<Animator>();
        // The touch begins on a short frame that runs no fixed step.
        Swipe(TouchPhase.Began, 100, 100);
        Host.Frame(0.01f);
        // After a 60-pixel leftward drag the player stands at about x -5 beside the ladder,
        // flipped to face left.
        Swipe(TouchPhase.Moved, 40, 100);
        Host.Run(1f);
        Assert.Equal(-5f, player.transform.position.x, 1);
        Assert.True(player.GetComponentInChildren<Puppet2D_GlobalControl>().flip);
        // At 80 the drag is only 20 pixels from where it began, and the player neither moves nor
        // runs.
        Swipe(TouchPhase.Moved, 80, 100);
        Host.Run(0.2f);
        Assert.Equal(-5f, player.transform.position.x, 1);
        Assert.False(anim.GetBool("run"));

        // A second finger on a right-side button leaves the climb alone.
        Input.touches = new[] { new Touch { position = new Vector2(100, 200), phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = new Vector2(1000, 100), phase = TouchPhase.Stationary } };
        // The first finger is now 100 pixels above where it began: the body turns kinematic, the
        // ladder flag is set, x snaps to -5.3 and y reaches about 4 within 0.6 seconds.
        Host.Run(0.6f);
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Assert.True(anim.GetBool("ladder"));
        Assert.Equal(-5.3f, player.transform.position.x, 3);
        Assert.Equal(4f, player.transform.position.y, 1);
        // Dragging down instead brings the player back to about y 3 within 0.2 seconds.
        Swipe(TouchPhase.Moved, 100, 0);
        Host.Run(0.2f);
        Assert.Equal(3f, player.transform.position.y, 1);
        Swipe(TouchPhase.Moved, 100, 200);
        Host.Run(0.6f);
        Input.touches = new Touch[0];
        // Moving off the ladder with no touches ends the climb on the next frame: the body is
        // dynamic again and ladderClimbing is cleared.
        Put(-8, 6);
        Host.Frame();
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.False(player.GetComponent<PlayerBehavior>().ladderClimbing);
        Host.Run(1.5f);
        // A jump after landing sets vertical speed to 10.
        player.GetComponent<PlayerMovment>().Jump();
        Assert.Equal(10f, body.velocity.y, 1);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J14_DamageHealAndDeathOpensContinue()
    {
        Level.New();
        var gm = Level.Play();
        Host.Run(0.3f);
        var hp = Hp;
        // The second hit falls inside the damage cooldown and is ignored, so 100 less 30 leaves
        // 70.
        hp.TakeDamage(30);
        hp.TakeDamage(30);
        Assert.Equal(70f, hp.currentHealth);
        Host.Run(0.7f);
        hp.TakeDamage(30);
        // Health is capped: after the third hit 40 plus 100 gives 100, not 140.
        hp.AddHealth(100);
        Assert.Equal(100f, hp.currentHealth);
        Host.Run(0.7f);
        // A lethal hit after the cooldown counts one death, removes the player and opens the
        // Continue Panel clone under the Canvas.
        hp.TakeDamage(100);
        Host.Frame();
        Assert.Equal(1, gm.playerDeadCount);
        Assert.Null(Level.Player);
        Assert.NotNull(GameObject.Find("Canvas/Continue Panel(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J15_GroundSavesSpotKeysAndVideoContinueCountdownLoses()
    {
        Level.New();
        var gm = Level.Play();
        // coinLenght 10 is the total that the end panel prints as the denominator, as in 0/10.
        gm.coinLenght = 10;
        gm.continuePanel.GetComponent<ContinuePanel>().endPanel = EndPanel();
        // The extra ground reaches x 12, where the PlayerFlag ends up after the walk and where the
        // key continue respawns the player.
        Level.Ground(12, 0, 4);
        // Four keys are stored so that the first continue, priced at 1, leaves 3.
        PlayerPrefs.SetInt("key", 4);
        Host.Run(0.3f);
        Level.Player.GetComponent<PlayerController>().horizontal = 1;
        Host.Run(2.5f);
        Level.Player.GetComponent<PlayerController>().horizontal = 0;
        Assert.Equal(12f, GameObject.FindGameObjectWithTag("PlayerFlag").transform.position.x);

        Hp.TakeDamage(100);
        Host.Frame();
        // Paying with keys respawns the player at once at x 12, with activeDamage off, and removes
        // the Continue Panel.
        GameObject.FindObjectOfType<ContinuePanel>().KeyButtonClick();
        Host.Frame();
        Assert.Equal(3, PlayerPrefs.GetInt("key"));
        Assert.Equal(12f, Level.Player.transform.position.x);
        Assert.False(Hp.activeDamage);
        Assert.Null(GameObject.FindObjectOfType<ContinuePanel>());

        // After a 3.1-second wait a second death is answered with a video, which spends no keys,
        // keeps the player and logs a video-continue analytics event.
        Host.Run(3.1f);
        Hp.TakeDamage(100);
        Host.Frame();
        GameObject.FindObjectOfType<ContinuePanel>().VideoButtonClick();
        Host.Frame();
        Assert.Equal(3, PlayerPrefs.GetInt("key"));
        Assert.NotNull(Level.Player);
        Assert.Contains("OnPlayerDiedEvent/Continue Game/With Video/3", GameObject.FindObjectOfType<GoogleAnalyticsV4>().events);

        // With no answer the countdown runs out within 5.1 seconds and the end panel shows the
        // loss title without Next Btn.
        Host.Run(3.1f);
        gm.coinCount = 8;
        Hp.TakeDamage(100);
        Host.Run(5.1f);
        var end = GameObject.FindObjectOfType<EndGamePanel>();
        Assert.Equal(Fa.faConvert("باختی"), end.titleTxt.text);
        Assert.Null(GameObject.Find("Next Btn"));
        Host.Run(2f);
        // On a loss the coin text reads 0 out of 10, not the 8 set in coinCount.
        Assert.Equal("0/10", end.coinTxt.text);

        // In an arena scene the reload button opens the End Arena Panel instead of the level end
        // panel.
        SceneManager.SetActive("Arena1");
        gm.PlayerDead();
        Host.Frame();
        GameObject.FindObjectOfType<ContinuePanel>().ReloadButtonClick();
        Host.Frame();
        Assert.NotNull(GameObject.Find("Canvas/End Arena Panel(Clone)"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J15_ContinuePriceFollowsDeathsUpToCap()
    {
        Level.New();
        var gm = Level.Play();
        Host.Run(0.1f);
        var prices = new List<string>();
        // Each death in a row opens a new Continue Panel as the canvas's last child; its key price
        // climbs 1, 3, 5, 10, 15, 20 and then stays at 20.
        for (int i = 0; i < 7; i++)
        {
            gm.PlayerDead();
            Host.Frame();
            var canvas = Level.Canvas().transform;
            prices.Add(canvas.GetChild(canvas.childCount - 1).GetComponent<ContinuePanel>().keyTxt.text);
        }
        Assert.Equal(new[] { "1", "3", "5", "10", "15", "20", "20" }, prices);
    }

    [Fact]
    public void J15_TooFewKeysOpenStoreDialogAndStoreDecides()
    {
        Level.New();
        Level.Play();
        Host.Run(0.3f);
        Hp.TakeDamage(100);
        Host.Frame();
        var panel = GameObject.FindObjectOfType<ContinuePanel>();
        // With no keys stored the key button asks to buy keys; the panel still exists after six
        // seconds, longer than an unanswered countdown lasts, so it is held while the dialog is
        // open.
        panel.KeyButtonClick();
        Host.Run(6f);
        Assert.True(panel);
        var dialog = GameObject.FindGameObjectWithTag("Dialog").GetComponent<Dialog>();
        Assert.Equal(Fa.faConvert("کلید به اندازه کافی نداری\nمیخوای افزایش بدی؟"), dialog.messageTxt.text);
        dialog.possitiveBtn.onClick.Invoke();
        Host.Frame();
        GameObject.FindObjectOfType<Store>().CloseClick();
        Host.Run(2f);
        // Two seconds after the store closes the timer reads 3.
        Assert.Equal("3", panel.timerTxt.text);

        panel.KeyButtonClick();
        Host.Frame();
        GameObject.FindGameObjectsWithTag("Dialog").Last().GetComponent<Dialog>().possitiveBtn.onClick.Invoke();
        Host.Frame();
        // Keys gained while the store is open, 2 here, are spent as it closes: the first-death
        // price of 1 leaves 1, the player respawns and the panel is gone.
        PlayerPrefs.SetInt("key", 2);
        GameObject.FindObjectOfType<Store>().CloseClick();
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("key"));
        Assert.NotNull(Level.Player);
        Assert.False(panel);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J16_DoorEndsLevelWithStarsAndNext()
    {
        Level.New();
        var gm = Level.Play();
        // 19 of 20 coins and 4 of 5 kills earn three stars; since the stored best is only 2, the
        // best is raised to 3.
        gm.coinCount = 19; gm.coinLenght = 20; gm.enemyCount = 4; gm.enemyLenght = 5;
        PlayerPrefs.SetInt("star_Level1", 2);
        // The door is a 1 by 2 trigger at x 4; walking into it disables control and fires victory
        // on the player and end on the door.
        var door = Trig("End Door", 4, 1.5f, 1, 2);
        door.With<Animator>();
        door.With<AudioSource>();
        Level.Obj("Particles", door).With<ParticleSystem>();
        door.With<EndDoor>().endPanel = EndPanel();
        Host.Run(0.3f);
        var player = Level.Player;
        player.GetComponent<PlayerController>().horizontal = 1;
        Host.Run(1f);
        Assert.False(player.GetComponent<PlayerController>().enabled);
        Assert.Contains("victory", player.GetComponentInChildren<Animator>().triggers);
        Assert.Contains("end", door.GetComponent<Animator>().triggers);
        // By 1.5 seconds later the control buttons are faded out and the player stands at x 4.
        Host.Run(1.5f);
        Assert.Equal(0f, GameObject.Find("UI Control Button").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(4f, player.transform.position.x, 2);
        // After 3.5 seconds more the camera blur is 5 and the end panel shows the win title with
        // all three star triggers.
        Host.Run(3.5f);
        Assert.Equal(5f, Camera.main.GetComponent<BlurBehind>().radius);
        var end = GameObject.FindObjectOfType<EndGamePanel>();
        Assert.Equal(Fa.faConvert("تو بردی"), end.titleTxt.text);
        Assert.Equal(new[] { "star1", "star2", "star3" }, end.GetComponent<Animator>().triggers);
        Assert.Equal(3, PlayerPrefs.GetInt("star_Level1"));
        // Kills are stored as the text 4/5 under the level name, and an analytics win event naming
        // the level is logged.
        Assert.Equal("4/5", PlayerPrefs.GetString("enemy_Level1"));
        Assert.Contains("OnWinGameEvent/End Level/Level1/0", GameObject.FindObjectOfType<GoogleAnalyticsV4>().events);
        Assert.Empty(Host.exceptions);

        // NextClick opens End Book by name when that is the active scene; from Level1 it stores
        // build index 4 and goes through Loading.
        SceneManager.SetActive("End Book");
        end.NextClick();
        Assert.Equal("End Book", General.nextLvlName);
        SceneManager.SetActive("Level1");
        end.NextClick();
        Assert.Equal(4, General.nextLvlNameBuildIndex);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    /// <summary>Opens the win panel over the given counts; gives "stars shown, stars stored, coins stored".</summary>
    static string Stars(int coins, int coinLength, int kills, int enemies, int stored)
    {
        Level.New();
        var gm = Level.Play();
        gm.coinCount = coins; gm.coinLenght = coinLength; gm.enemyCount = kills; gm.enemyLenght = enemies;
        PlayerPrefs.SetInt("star_Level1", stored);
        Host.Run(0.1f);
        // The panel is created directly rather than through a door, and its start-up awards the
        // stars; two seconds later its trigger count is the number shown.
        var panel = Object.Instantiate(EndPanel());
        panel.transform.SetParent(Level.Canvas().transform, false);
        Host.Run(2f);
        // An empty coin string means the coin record was not written for that run.
        return panel.GetComponent<Animator>().triggers.Count + " " + PlayerPrefs.GetInt("star_Level1") + " " + PlayerPrefs.GetString("coin_Level1");
    }

    [Fact]
    public void J16_StarsTruncateCoinPercentAndKeepTheBest()
    {
        // 18 of 19 coins truncates to 94 percent, below the 95 that 19 of 20 reaches, and 3 of 5
        // kills earns nothing, so only one star shows and the stored 1 stays.
        Assert.Equal("1 1 18/19", Stars(18, 19, 3, 5, 1));
        // Two stars below a stored 3 keep the 3 and write no coin record, while the runs that
        // match or beat the stored stars write one.
        Assert.Equal("2 3 ", Stars(19, 20, 3, 5, 3));
        // A level without coins gives the coin star.
        Assert.Equal("2 2 0/0", Stars(0, 0, 3, 5, 1));
    }

    [Fact]
    public void J17_PickupsGiveKeysHealthAndSeeds()
    {
        Level.New();
        Level.Play();
        // Starting from 5 keys, the Key pickup adds 10, giving 15.
        PlayerPrefs.SetInt("key", 5);
        var key = Trig("Key", 2, 1);
        key.With<AudioSource>();
        key.With<SpriteRenderer>();
        Level.Obj("Glow", key);
        Level.Obj("Shine", key);
        key.With<Add10Key>();
        var glass = Trig("Glass", 4, 1);
        glass.With<AudioSource>();
        glass.With<SpriteRenderer>();
        glass.With<BloobGlass>();
        var hud = Level.Obj("HUD Canvas");
        var seed = Level.Prefab("Seed");
        for (int i = 0; i < 2; i++)
        {
            // Two wheat stalks with two ears each lie on the path, and only the first is tagged
            // Gandom; the walk leaves 6 children under HUD Canvas.
            var g = Level.Obj("Wheat", null, 6 + 2 * i, 1, i == 0 ? "Gandom" : "Untagged");
            g.With<CircleCollider2D>().isTrigger = true;
            g.With<Gandom>().SeedImage = seed;
            Level.Obj("Ear", g);
            Level.Obj("Ear", g);
        }
        Host.Run(0.3f);
        // Half the health goes first so the glass's heal shows: 100 less 50 is 50, and the glass
        // brings it to 80.
        Hp.TakeDamage(50);
        Level.Player.GetComponent<PlayerController>().horizontal = 1;
        Host.Run(2.5f);
        Assert.Equal(15, PlayerPrefs.GetInt("key"));
        Assert.Equal(80f, Hp.currentHealth);
        Assert.Equal(6, hud.transform.childCount);
        Assert.False(key);
        Assert.False(glass);
        // A key placed after one was collected is removed within a frame even though the player
        // never reaches it.
        var again = Trig("Key", 0, 4);
        again.With<Add10Key>();
        Host.Frame();
        Assert.False(again);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J18_HazardsBurnStabShootAndKill()
    {
        Level.New();
        var gm = Level.Play();
        // The loaded character is given 200 health so the run of hazards can be taken without
        // dying.
        gm.loadCharacter.player.GetComponent<PlayerHealth>().startingHealth = 200;
        var fire = Trig("Fire", 9, 1);
        fire.With<AudioSource>();
        Level.Obj("Flames", fire).With<ParticleSystem>();
        // startTime -2.5 shifts the fire cycle: no damage 0.1 seconds after arriving, 20 lost by
        // 0.4 seconds and another 20 by a further 1.6 seconds, 200 to 160.
        fire.With<FireManagment>().startTime = -2.5f;
        Trig("Spear", 3, 1).With<FixSpear>();
        var fall = Trig("Falling Spear", 6, 3.5f);
        fall.With<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        fall.With<Animator>();
        Level.Obj("Sprite", fall).With<SpriteRenderer>();
        fall.With<FallingSpear>();
        var cube = Level.Obj("Dead Cube", null, 12, 1);
        cube.Box();
        cube.With<DeadCube>();
        Host.Run(0.3f);
        Put(9, 1);
        Host.Run(0.1f);
        Assert.Equal(200f, Hp.currentHealth);
        Host.Run(0.3f);
        Assert.Equal(180f, Hp.currentHealth);
        Host.Run(1.6f);
        Assert.Equal(160f, Hp.currentHealth);
        // The fixed spear costs 34, 160 to 126, taken on the first frame at x 3.
        Put(0, 1);
        Host.Run(0.7f);
        Put(3, 1);
        Host.Frame();
        Assert.Equal(126f, Hp.currentHealth);
        Host.Run(0.7f);
        // The falling spear costs 20, 126 to 106, and is destroyed within the next 0.7 seconds.
        Put(6, 1);
        Host.Run(1f);
        Assert.Equal(106f, Hp.currentHealth);
        Host.Run(0.7f);
        Assert.False(fall);
        // With timeBetweenAttacks 1.5 the boss hits for 10 by 1.6 seconds, not again by 2.8, and
        // again by 3.2: 106, 96, 86.
        Trig("Boss Body", 15, 1).With<BossBody>().timeBetweenAttacks = 1.5f;
        Put(15, 1);
        Host.Run(1.6f);
        Assert.Equal(96f, Hp.currentHealth);
        Host.Run(1.2f);
        Assert.Equal(96f, Hp.currentHealth);
        Host.Run(0.4f);
        Assert.Equal(86f, Hp.currentHealth);
        Put(6, 1);
        Host.Run(0.4f);

        var bullet = Level.Prefab("Bullet");
        bullet.With<TrailRenderer>();
        bullet.With<SpriteRenderer>();
        var shape = bullet.With<CircleCollider2D>();
        shape.isTrigger = true;
        shape.radius = 0.2f;
        // The bullet is a 0.2-radius trigger moving at speed 10; the canon at x 2 fires from its
        // own transform and one hit within a second takes 10, leaving 76.
        bullet.With<CanonBullet>().speed = 10;
        var canon = Level.Obj("Canon", null, 2, 1);
        canon.With<Animator>();
        canon.With<AudioSource>();
        var c = canon.With<Canon>();
        c.bullet = bullet;
        c.bulletPos = canon.transform;
        Host.Run(1f);
        Assert.Equal(76f, Hp.currentHealth);

        // Touching the Dead Cube kills at once despite the 76 health left.
        Put(12, 2);
        Host.Frame();
        Assert.Equal(1, gm.playerDeadCount);
        Assert.Null(Level.Player);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J19_SpringLaunchesAndRearms()
    {
        Level.New();
        Level.Play();
        // The coil is a 1 by 0.5 trigger whose top is at y 1, where the player stands on it.
        var coil = Trig("Coil", 3, 0.75f, 1, 0.5f);
        coil.With<AudioSource>();
        var anim = coil.With<Animator>();
        coil.With<Coile>().clip = new[] { new AudioClip() };
        Host.Run(0.3f);
        var body = Level.Player.GetComponent<Rigidbody2D>();
        Put(3, 1);
        Host.Run(0.1f);
        // The first step launches the player upward at 8.5 to 10 and plays the coil's clip.
        Assert.InRange(body.velocity.y, 8.5f, 10f);
        Assert.True(coil.GetComponent<AudioSource>().isPlaying);
        // Stepping on it again at once gives no launch and no new trigger; a second trigger
        // appears within 2.5 seconds as it rearms.
        Put(3, 1);
        Host.Run(0.1f);
        Assert.Single(anim.triggers);
        Assert.True(body.velocity.y < 8.5f);
        Host.Run(2.5f);
        Assert.Equal(2, anim.triggers.Count);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Each platform is a solid 2 by 0.5 box at y 3, named after its component type and given a
    /// renderer and an animator before the component.
    /// </summary>
    static GameObject Platform<T>(float x) where T : Component
    {
        var g = Level.Obj(typeof(T).Name, null, x, 3);
        g.Box(2, 0.5f);
        g.With<SpriteRenderer>();
        g.With<Animator>();
        g.With<T>();
        return g;
    }

    [Fact]
    public void J20_CrumblingPlatformsGiveWayAndReturn()
    {
        Level.New();
        Level.Play();
        var bridge = Platform<DestructionBridge>(10);
        var plat = Platform<DestructionPlatform>(14);
        var once = Platform<DestructionPlatformOnce>(18);
        var stone = Platform<DestructionStone>(-10);
        Level.Obj("Rock", stone).With<SpriteRenderer>();
        Host.Run(0.3f);
        // Standing on the bridge for 2.2 seconds makes it give way: collider off, sprite fully
        // transparent, and the player drops to y 1.
        Put(10, 4);
        Host.Run(2.2f);
        Assert.False(bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0f, bridge.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1f, Level.Player.transform.position.y, 1);
        Put(14, 4);
        Host.Run(1f);
        // DestructionPlatform turns its collider into a trigger instead of switching it off.
        Assert.True(plat.GetComponent<BoxCollider2D>().isTrigger);
        Put(18, 4);
        Host.Run(1f);
        // The once platform and the stone are destroyed rather than restored.
        Assert.False(once);
        Put(-10, 4);
        Host.Run(1f);
        Assert.False(stone);
        // 2.6 seconds later the bridge and platform are back with a solid collider and alpha 1.
        Host.Run(2.6f);
        Assert.True(bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1f, bridge.GetComponent<SpriteRenderer>().color.a);
        Assert.False(plat.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(1f, plat.GetComponent<SpriteRenderer>().color.a);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J21_CameraMomentsShowTheirTargetThenReturn()
    {
        Level.New();
        Level.Play();
        var cam = Camera.main.GetComponent<ProCamera2D>();
        var focus = cam.gameObject.With<ProCamera2DForwardFocus>();
        // 0.3 is the forward focus the camera moments must put back after zeroing it.
        focus.RightFocus = 0.3f;
        Trig("Down Focus", -4, 1).With<DownFocusCamera>();
        var dust = Level.Obj("Dust", null, 3, 4).With<MovePartcleWithCamera>();
        var platform = Level.Obj("Platform", null, 13, 3).With<MovingPlatform>();
        var button = Level.Obj("Button", null, 5, 0.75f);
        button.Box(1, 0.5f);
        button.With<Animator>();
        button.With<PlatformMovingButton>().platformMoving = platform;
        var stone = Level.Obj("Stone", null, -12, 4).With<IxnenoMoving>();
        stone.target = Level.Obj("Stone End", null, -9, 4).transform;
        var push = Level.Obj("Push", null, -12, 0.75f);
        push.Box(1, 0.5f);
        push.With<Animator>();
        push.With<PushButton>().sm = stone;
        var gate = Level.Obj("Gate", null, -16, 4);
        var opener = Level.Obj("Opener", null, -16, 0.75f);
        opener.Box(1, 0.5f);
        opener.With<OpenDoor>().obj = gate;
        Host.Run(0.3f);
        Put(-4, 1);
        Host.Frame();
        // The down focus trigger shifts the camera 2 below the player.
        Assert.Equal(new Vector2(0, -2), cam.OverallOffset);
        // Standing on the button hands the camera to the platform, disables control and zeroes
        // forward focus, while the dust stays 3 to the right of the camera; about four seconds
        // later target, control and focus return.
        Put(5, 1.6f);
        Host.Run(0.5f);
        var player = Level.Player;
        Assert.Equal(Vector2.zero, cam.OverallOffset);
        Assert.Equal(platform.transform, cam.CameraTargets.Single().TargetTransform);
        Assert.False(player.GetComponent<PlayerController>().enabled);
        Assert.Equal(0f, focus.RightFocus);
        Assert.Equal(cam.transform.position.x + 3, dust.transform.position.x, 3);
        Host.Run(2f);
        Assert.True(platform.transform.position.x > 13.1f);
        Host.Run(2f);
        Assert.Equal(player.transform, cam.CameraTargets.Single().TargetTransform);
        Assert.True(player.GetComponent<PlayerController>().enabled);
        Assert.Equal(0.3f, focus.RightFocus);

        // The push button shows the stone until it reaches its target at x -9, then returns the
        // camera and control to the player.
        Put(-12, 1.6f);
        Host.Run(0.5f);
        Assert.Equal(stone.transform, cam.CameraTargets.Single().TargetTransform);
        Assert.False(player.GetComponent<PlayerController>().enabled);
        Host.Run(3f);
        Assert.Equal(-9f, stone.transform.position.x, 3);
        Assert.Equal(player.transform, cam.CameraTargets.Single().TargetTransform);
        Assert.True(player.GetComponent<PlayerController>().enabled);

        // The opener shows the gate, which is destroyed within 4 seconds; the target then returns
        // to the player with offset (0, 1).
        Put(-16, 1.6f);
        Host.Run(0.5f);
        Assert.Equal(gate.transform, cam.CameraTargets.Single().TargetTransform);
        Host.Run(4f);
        Assert.False(gate);
        Assert.Equal(new Vector2(0, 1), cam.CameraTargets.Single().TargetOffset);
        Assert.Equal(player.transform, cam.CameraTargets.Single().TargetTransform);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J22_PartsFollowThePlayerAndSkyWayToggles()
    {
        Level.New();
        Level.Play();
        // A part is on only near the player: at the start the one 10 to the left is on and the one
        // at 25 off, and after moving to x 12 it is the reverse.
        var near = Level.Obj("Part", null, -10, 0);
        near.With<ManageView>();
        var far = Level.Obj("Part", null, 25, 0);
        far.With<ManageView>();
        var sky = Level.Obj("Sky Way", null, 0, 10);
        var bottom = Trig("Bottom", 5, 1).With<ManageBottomSkyWay>();
        bottom.skyWay = sky;
        var tree = Level.Obj("Tree", null, 12, 1);
        var sprite = tree.With<SpriteRenderer>();
        tree.With<ActiveManagement>();
        Host.Run(1.2f);
        Assert.True(near.activeSelf);
        Assert.False(far.activeSelf);
        // The invisibility message is sent by hand so ActiveManagement hides the sprite; the later
        // run in view shows it again.
        tree.SendMessage("OnBecameInvisible");
        Host.Frame();
        Assert.False(sprite.enabled);
        // Entering the bottom trigger hides the Sky Way.
        Put(5, 1);
        Host.Frame();
        Assert.False(sky.activeSelf);
        Put(12, 1);
        Host.Run(1f);
        Assert.False(near.activeSelf);
        Assert.True(far.activeSelf);
        // Back in the camera's view, the tree shows again.
        Assert.True(sprite.enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J22_MapPartsStayOnNearTheCameraOrThePlayer()
    {
        Level.New();
        Level.Play();
        var map = Level.Obj("Map");
        var byCamera = Level.Obj("Part", map, 50, 0);
        var byPlayer = Level.Obj("Part", map, 0, 0);
        var neither = Level.Obj("Part", map, 100, 0);
        foreach (Transform part in map.transform) part.gameObject.With<PartMapManager>();
        map.With<MapsManager>();
        Host.Run(0.3f);
        var cam = Camera.main.GetComponent<ProCamera2D>();
        // With no targets the camera stops following, so it can sit at x 50 while the player stays
        // near x 0.
        cam.RemoveAllCameraTargets();
        cam.MoveCameraInstantlyToPosition(new Vector2(50, 0));
        Host.Run(0.1f);
        Assert.True(byCamera.activeSelf);
        Assert.True(byPlayer.activeSelf);
        // The part at 100 is near neither and turns off; moving the player to x 17 turns off the
        // part at 0 while the one at the camera stays on.
        Assert.False(neither.activeSelf);
        Put(17, 1);
        Host.Run(0.1f);
        Assert.False(byPlayer.activeSelf);
        Assert.True(byCamera.activeSelf);
    }
}
