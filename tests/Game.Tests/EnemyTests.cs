/*
 * Exercises the enemy, boss, tutorial-help and UI scripts against scenes built by Level. Each test
 * calls Level.New to reset the engine, usually Level.Play to add a level whose player stands at
 * (0, 1), then adds the objects under test. It advances simulated time with Host.Run or Host.Frame
 * and asserts on positions, animator flags, child counts and player health. Foe, Boss and Coin
 * assemble the components and named children that the enemy scripts look up. Every test ends by
 * checking that Host.exceptions stayed empty, so a script error during the simulated frames fails
 * it even when the other assertions pass.
 */
using System.Reflection;
using Carpet;
using Com.LuisPedroFonseca.ProCamera2D;
using Enemy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EnemyTests
{
    /// <summary>An enemy standing on the ground at (x, 1): animator, health, patrol, the AI, "groundCheck" and "center".</summary>
    static GameObject Foe<T>(float x, GameObject g = null) where T : Component
    {
        // When a parent object is passed, as the soldier test does, the parts are added to it
        // instead of to a new object named after T.
        g = g ?? Level.Obj(typeof(T).Name);
        g.transform.position = new Vector3(x, 1, 0);
        g.With<Animator>();
        g.With<EnemyHealth>();
        var m = g.With<EnemyMoving>();
        // Patrol ends lie one unit either side of the start, so a foe placed at 14 walks between
        // 13 and 15.
        m.pointA = new Vector3(x - 1, 1, 0);
        m.pointB = new Vector3(x + 1, 1, 0);
        // groundCheck sits 0.6 below the body at y 1, inside the ground box from Level.Ground(0,
        // 0), whose top is at 0.5.
        Level.Obj("groundCheck", g, x, 0.4f);
        Level.Obj("center", g, x, 1);
        // The AI component comes last, once the animator, health, patrol and both children already
        // exist.
        g.With<T>();
        return g;
    }

    static GameObject Boss(string name, float x)
    {
        // Built as a tagged prefab because BossManager.AddBus puts a copy in the arena, and the
        // tests then look up the "(Clone)" object.
        var b = Level.Prefab(name, "BusEnemy");
        b.transform.position = new Vector3(x, 1, 0);
        // Zero gravity keeps the boss from falling off its y of 1.
        b.With<Rigidbody2D>().gravityScale = 0;
        b.With<Animator>();
        return b;
    }

    /// <summary>
    /// Tagged Coin so the death tests can count drops with FindGameObjectsWithTag; both bosses are
    /// expected to leave 20.
    /// </summary>
    static GameObject Coin() { var c = Level.Prefab("Coin", "Coin"); c.With<Rigidbody2D>(); return c; }

    /// <summary>
    /// Looks the player up by tag on each read; with no player present the GetComponent call is
    /// made on null and throws.
    /// </summary>
    static float PlayerHp { get { return Level.Player.GetComponent<PlayerHealth>().currentHealth; } }

    [Fact]
    public void J23_PackSpawnsNearPlayerPatrolsAndKeepsIds()
    {
        Level.New();
        Level.Play();
        // The pack sits at x 4, four units right of the player spawned at (0, 1).
        var pack = Level.Obj("Pack", null, 4, 1).With<EnemyPackageManager>();
        pack.enemy = new[] { Level.Prefab("Gorgi"), Level.Prefab("Gorgi Sword") };
        foreach (var p in pack.enemy) { p.With<Animator>(); p.With<EnemyMoving>(); }
        // Children A and B at 2 and 6 serve as patrol ends, and the children named after the
        // prefabs at 3 and 5 mark where those prefabs spawn.
        Level.Obj("A", pack.gameObject, 2, 1);
        Level.Obj("B", pack.gameObject, 6, 1);
        Level.Obj("Gorgi Sword", pack.gameObject, 3, 1);
        Level.Obj("Gorgi", pack.gameObject, 5, 1);
        Host.Run(0.1f);
        var t = pack.transform;
        // Four placed children plus two clones, which follow in the order of their marker
        // children: Sword before Gorgi.
        Assert.Equal(6, t.childCount);
        Assert.Equal("Gorgi Sword(Clone)", t.GetChild(4).name);
        Assert.Equal("Gorgi(Clone)", t.GetChild(5).name);
        string swordId = t.GetChild(4).GetComponent<EnemyIdentify>().id, gorgiId = t.GetChild(5).GetComponent<EnemyIdentify>().id;
        // Each spawned enemy is expected to get a distinct id 10 characters long.
        Assert.Equal(10, swordId.Length);
        Assert.NotEqual(swordId, gorgiId);
        var walker = t.GetChild(4).GetComponent<EnemyMoving>();
        // The sword clone's pointB is the B marker at 6, which shows the clones take their patrol
        // ends from the markers.
        Assert.Equal(new Vector3(6, 1, 0), walker.pointB);
        Host.Run(3f);
        // From 3 to point A at 2, turned there and walking back right.
        Assert.InRange(walker.transform.position.x, 2.3f, 2.7f);
        Assert.True(walker.transform.localScale.x < 0);

        // Fourteen units from the pack is expected to be far enough to remove both clones and
        // leave the four markers.
        Level.Player.transform.position = new Vector3(-10, 1, 0);
        Host.Run(0.1f);
        Assert.Equal(4, t.childCount);
        // The sword is reported dead by id while despawned, so the next respawn is expected to
        // skip it.
        pack.OnEnemyDead(swordId);
        Level.Player.transform.position = new Vector3(0, 1, 0);
        Host.Run(0.1f);
        // The killed sword stays dead.
        Assert.Equal(5, t.childCount);
        // Child 4 is now the Gorgi clone, and it carries the same id it had before the despawn.
        Assert.Equal(gorgiId, t.GetChild(4).GetComponent<EnemyIdentify>().id);
        // Without a player (dead) the pack clears too.
        Object.Destroy(Level.Player);
        Host.Run(0.1f);
        Assert.Equal(4, t.childCount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J24_MinionsPatrolThenChaseAndAttackInReach()
    {
        Level.New();
        Level.Play();
        // Three ground minions share x 14, far enough from the player at 0 that they are expected
        // to keep patrolling at first.
        var minions = new[] { Foe<Ninion1AI>(14), Foe<Ninion2AI>(14), Foe<NinionPluseAI>(14) };
        // A fourth minion is lifted to y 4, off the ground, to check that it does not walk.
        var flying = Foe<Ninion1AI>(14);
        flying.transform.position = new Vector3(14, 4, 0);
        Host.Run(1f);
        // Its x after one second is kept to compare with its x once the player has come near.
        float x = flying.transform.position.x;
        foreach (var m in minions)
        {
            Assert.True(m.GetComponent<EnemyMoving>().enabled);
            // In one second each has walked from 14 toward pointA at 13 and ended between 13.4 and
            // 13.7.
            Assert.InRange(m.transform.position.x, 13.4f, 13.7f);
        }
        // Bringing the player to x 6 is expected to switch off patrol for every minion and start
        // the chase.
        Level.Player.transform.position = new Vector3(6, 1, 0);
        Host.Run(3f);
        foreach (var m in minions) Assert.False(m.GetComponent<EnemyMoving>().enabled);
        // Each kind stops at its own distance: the first reaches the player's x, the second stops
        // about 1.4 short with the attack bool set, and the third stops about 0.75 short with its
        // attack field set.
        Assert.InRange(minions[0].transform.position.x, 5.9f, 6.1f);
        Assert.InRange(minions[1].transform.position.x, 7.4f, 7.48f);
        Assert.True(minions[1].GetComponent<Animator>().GetBool("attack"));
        Assert.InRange(minions[2].transform.position.x, 6.7f, 6.85f);
        Assert.True(minions[2].GetComponent<NinionPluseAI>().attack);
        // Off the ground it turns to the player but does not walk.
        Assert.Equal(x, flying.transform.position.x, 1);
        Assert.Empty(Host.exceptions);
    }

    [Theory]
    [InlineData("Neyze", 1.2f)]
    [InlineData("Shamshir", 1.2f)]
    [InlineData("Bow", 3f)]
    [InlineData("Halmet", 2.2f)]
    [InlineData("Swishert", 3.5f)]
    public void J25_SoldierApproachesAndAttacksInReach(string kind, float reach)
    {
        Level.New();
        Level.Play();
        // The soldier starts half a unit beyond its reach, so it must walk 0.5 toward the player
        // at 0 before it stops.
        float x = reach + 0.5f;
        // The object name carries the kind, and Foe adds its parts to this object because s is
        // passed in.
        var s = Level.Obj("Gorgi " + kind);
        var left = Quaternion.Euler(0, 0, 90);
        switch (kind)
        {
            case "Bow": Foe<GorgiBow>(x, s); break;
            case "Halmet":
                Foe<GorgiHalmet>(x, s);
                // The halmet soldier shoots: a Gun child holds a bullet prefab with a 0.2 radius
                // trigger circle, and its Muzzle child sits half a unit nearer the player.
                var gun = Level.Obj("Gun", s, x, 1);
                var bullet = Level.Prefab("Bullet");
                bullet.With<GunBullet>();
                bullet.With<SpriteRenderer>();
                var c = bullet.With<CircleCollider2D>();
                c.radius = 0.2f;
                c.isTrigger = true;
                gun.With<GunAttack>().bullet = bullet;
                Level.Obj("Muzzle", gun, x - 0.5f, 1).transform.rotation = left;
                break;
            case "Swishert":
                Foe<GorgiSwishert>(x, s);
                // The spear soldier throws from a Hand child half a unit above the body; the spear
                // prefab has a rigidbody and a 0.2 trigger box.
                var hand = Level.Obj("Hand", s, x, 1.5f);
                hand.transform.rotation = left;
                var spear = Level.Prefab("Spear");
                spear.With<Rigidbody2D>();
                spear.Box(0.2f, 0.2f, true);
                spear.With<Spear>();
                hand.With<GorgiThrowSpear>().spear = spear;
                break;
            default:
                Foe<GorgiAI>(x, s);
                // Melee kinds get a weapon child named after the kind, carrying the matching
                // weapon script.
                var weapon = Level.Obj(kind, s, x, 1);
                if (kind == "Neyze") weapon.With<GorgiNeyze>(); else weapon.With<GorgiShamshir>();
                break;
        }
        Host.Run(3f);
        // The soldier must stop within 0.05 of its reach and no closer; a Bow soldier starting at
        // 3.5 ends between 2.95 and 3.
        Assert.InRange(s.transform.position.x, reach - 0.05f, reach);
        Assert.False(s.GetComponent<Animator>().GetBool("walking"));
        // The bow soldier is checked only for its attack trigger; every other kind must have
        // brought the player's health to 90 or below.
        if (kind == "Bow") Assert.Contains("bowAttack", s.GetComponent<Animator>().triggers);
        else Assert.True(PlayerHp <= 90);
        // With the player gone, the soldier waits for the next one.
        Object.Destroy(Level.Player);
        Host.Run(0.2f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J29_OstrichRunsTurnsHitsAndDies()
    {
        // Arena1 is one of the arena names in the build list, and it becomes the active scene.
        Level.New("Arena1");
        Level.Play();
        var o = Boss("Ostrich", 4.05f);
        o.With<EnemyHealth>();
        o.With<OstrichHealth>().coin = Coin();
        o.With<OstrichAI>().moveSpeed = 4;
        o.With<OstrichAttack>();
        Level.Obj("Rig", o).With<Puppet2D_GlobalControl>();
        Level.Obj("groundCheck", o, 4, 0.4f);
        Level.Obj("center", o, 4, 1);
        // The arena manager at x 0 gets a single wall, which the boss's death is expected to
        // switch off.
        var m = Level.BossArena(o, 0, Level.Obj("Wall"));
        Host.Frame();
        m.AddBus();
        // AddBus places a copy under the manager, so from here on the test follows that clone
        // rather than the prefab.
        o = m.transform.Find("Ostrich(Clone)").gameObject;
        var anim = o.GetComponent<Animator>();
        // Canvas is the health bar child created by BossArena.
        var bar = m.transform.Find("Canvas");
        Host.Run(2.5f);
        // Runs left at the player from 2 s on; the health bar rides one unit above it.
        Assert.InRange(o.transform.position.x, 1.5f, 2.5f);
        Assert.True(anim.GetBool("running"));
        Assert.Equal(o.transform.position.y + 1, bar.position.y, 3);
        Host.Run(1f);
        // At 3.5 s the ostrich is expected to be turning, with running switched off.
        Assert.True(o.GetComponent<OstrichAI>().changeFace);
        Assert.False(anim.GetBool("running"));
        Host.Run(2f);
        // Two seconds later the rig's flip shows that the turn is done, and the player has taken
        // damage by then.
        Assert.True(o.GetComponentInChildren<Puppet2D_GlobalControl>().flip);
        Assert.True(PlayerHp < 100);

        var h = o.GetComponent<OstrichHealth>();
        // Two hits of 60 leave 40 on the bar, and the third hit kills.
        h.TakeDamage(60, Vector3.zero);
        h.TakeDamage(60, Vector3.zero);
        Assert.Equal(40f, bar.GetComponentInChildren<Slider>().value);
        Assert.Contains("hit", anim.triggers);
        // The pause of 0.3 s separates the hit animation from the fatal third hit.
        Host.Run(0.3f);
        h.TakeDamage(60, Vector3.zero);
        // Death is expected to hide the bar, deactivate the wall and drop 20 coins.
        Assert.True(h.isDead);
        Assert.False(bar.gameObject.activeSelf);
        Assert.False(m.walls[0].activeSelf);
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("Coin").Length);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the clone
        // is gone within 1.1 s.
        Host.Run(1.1f);
        Assert.True(o == null);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J29_AligatorBitesOnlyWhilePlayerOnPlatformAndDies()
    {
        Level.New();
        Level.Play();
        var a = Boss("Aligator", 6);
        a.With<AligatorHealth>().coin = Coin();
        a.With<Aligator>();
        var m = Level.BossArena(a, 0, Level.Obj("Wall"));
        // The platform is a child of the arena at x 5 with a 2 by 1 box; a player at (5, 1) stands
        // on it.
        var platform = Level.Obj("Platform", m.gameObject, 5, 0);
        platform.Box(2, 1);
        platform.With<AligatorPlatform>();
        Host.Frame();
        // The player touches the platform before the alligator comes.
        Level.Player.transform.position = new Vector3(5, 1, 0);
        Host.Run(0.2f);
        Level.Player.transform.position = new Vector3(-5, 1, 0);
        Host.Run(0.1f);
        // The boss arrives while the player is away from the platform at -5.
        m.AddBus();
        Level.Player.transform.position = new Vector3(5, 1, 0);
        Host.Run(1.5f);
        // One bite of 10 damage lands during 1.5 s on the platform.
        Assert.Equal(90f, PlayerHp);
        Level.Player.transform.position = new Vector3(-5, 1, 0);
        Host.Run(2f);
        // Two seconds off the platform cost nothing, so health stays at 90.
        Assert.Equal(90f, PlayerHp);

        var h = m.GetComponentInChildren<AligatorHealth>();
        // A single hit of 100 is enough to kill the alligator.
        h.TakeDamage(100, Vector3.zero);
        Assert.True(h.isDead);
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("Coin").Length);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J31_WaterPlatformFreezesWithHintsUntilControlButton()
    {
        Level.New();
        Level.Play();
        // The test expects the second and fourth of the four hand hints to show.
        var help = Level.Obj("Hand ui").With<StartHelp>();
        help.handItems = new GameObject[4];
        for (int i = 0; i < 4; i++) help.handItems[i] = Level.Obj("Hand " + i, help.gameObject);
        // The wood platform at the origin lies under the player's spawn point.
        Level.Obj("Wood", null, 0, 0).Box(2, 1).gameObject.With<PlatformOnWaterStartHelp>();
        var second = Level.Obj("Enemy Pack").With<EnemySecondHelp>();
        var keyHelp = Level.Obj("Key Help").With<KeyArenaHelp>();
        Host.Run(0.1f);
        // The water help is expected to pause the game by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { false, true, false, true }, System.Array.ConvertAll(help.handItems, h => h.activeSelf));
        // Pressing the Control 3 button that Level.Play builds is expected to restore time and
        // hide the hints.
        GameObject.Find("Control 3").GetComponent<Button>().onClick.Invoke();
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(help.handItems[1].activeSelf || help.handItems[3].activeSelf);

        // An object named like a spawned Gorgi clone is placed under the enemy pack.
        var enemy = Level.Obj("Gorgi(Clone)", second.gameObject);
        // Ending the key help is expected to destroy it and make EnemySecondHelp take that child,
        // which the test reads through reflection from the private enemy field.
        keyHelp.SendMessage("End");
        Host.Frame();
        Assert.Same(enemy, typeof(EnemySecondHelp).GetField("enemy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(second));
        Assert.True(keyHelp == null);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void J32_UiEffectsAndHelpers()
    {
        // Level.Play is not called here; only a canvas, a button, a scroll view and the services
        // are built.
        Level.New();
        var button = Level.Button(Level.Canvas());
        button.gameObject.AddComponent<RectTransform>();
        var effect = button.gameObject.With<ButtonEffect>();
        var scroll = Level.Obj("Scroll").With<ScrollRect>();
        scroll.verticalScrollbar = Level.Obj("Bar", scroll.gameObject).With<Scrollbar>();
        var bar = scroll.verticalScrollbar.gameObject.With<CanvasGroup>();
        var autoHide = scroll.gameObject.With<AutoHideUIScrollbar>();
        var cam = Level.Services();
        Host.Run(2f);
        // Pressing shrinks the button to a scale of 0.9 and releasing restores 1; a button that is
        // not interactable stays at 1.
        effect.OnPointerDown(new PointerEventData());
        Assert.Equal(0.9f, button.transform.localScale.x);
        effect.OnPointerUp(new PointerEventData());
        Assert.Equal(1f, button.transform.localScale.x);
        button.interactable = false;
        effect.OnPointerDown(new PointerEventData());
        Assert.Equal(1f, button.transform.localScale.x);

        // After two idle seconds the scrollbar has faded out; a drag brings it back within half a
        // second, and it fades again after three more.
        Assert.True(bar.alpha < 0.01f);
        autoHide.OnDrag(new PointerEventData());
        Host.Run(0.5f);
        Assert.True(bar.alpha > 0.9f);
        Host.Run(3f);
        Assert.True(bar.alpha < 0.1f);

        // The camera sits at z -10. A 2 by 2 rect at the origin is expected to be fully in view,
        // at x 8.5 only partly, and at x 20 not at all.
        var rect = Level.Obj("Rect").AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(2, 2);
        Assert.True(rect.IsFullyVisibleFrom(cam));
        rect.position = new Vector3(8.5f, 0, 0);
        Assert.True(rect.IsVisibleFrom(cam) && !rect.IsFullyVisibleFrom(cam));
        rect.position = new Vector3(20, 0, 0);
        Assert.False(rect.IsVisibleFrom(cam));

        Assert.Equal("IR", IPInfo.CreateFromJSON("{\"country\":\"IR\"}").country);
        var doomed = Level.Obj("Doomed").With<DestroyObject>();
        // The destruction shows only after the next frame.
        doomed.Destroy();
        Host.Frame();
        Assert.True(doomed.gameObject == null);
        Assert.Empty(Host.exceptions);
    }
}
