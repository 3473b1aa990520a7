/*
 * Runs boss fights frame by frame and checks each boss's volleys, phase changes, spawned mobs and
 * shield, plus the whole alarm, boss, level-cleared and next-scene sequence. Prefab and Boss build
 * boss prefabs in code: they attach the chosen AI component and, for Boss2AI, add its spawn points
 * and a shield with rings. Fight starts a level, removes the wave generator, turns off slow time
 * and makes the player invulnerable, and only then instantiates the boss. Volley and Count measure
 * behaviour by counting scene objects by name, so every assertion depends on clone names such as
 * "Bullet(Clone)" and "Mob(Clone)".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests : SceneTest
{
    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    /// <summary>
    /// Counts live objects whose name matches exactly. Instantiated prefabs carry the "(Clone)"
    /// suffix, so callers pass names like "Mob(Clone)".
    /// </summary>
    static int Count(string n) => Object.FindObjectsOfType<Transform>().Count(t => t.name == n);
    /// <summary>
    /// Makes a child object at a local offset from its parent. It is used for Boss2AI's spawn
    /// points, its guns and the shield's ring parents.
    /// </summary>
    static GameObject Part(string n, GameObject p, float x = 0, float y = 0)
    {
        var g = new GameObject(n);
        g.transform.parent = p.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
    // A prefab on the enemy layer with a blank sprite, a colour, a life and a collider; mobs also move.
    static GameObject Prefab(string n, float r, bool moves = true)
    {
        var g = Host.MakePrefab(n);
        // NameToLayer returns -1 for an unknown name, so this string must match the project's
        // layer list exactly as spelled.
        g.layer = LayerMask.NameToLayer("Ennemy");
        Add<SpriteRenderer>(g).sprite = Host.BlankSprite();
        Add<ColorManager>(g).actualIdColor = 3;
        Add<LifeManager>(g).maxLife = moves ? 10 : 1000;
        Add<CircleCollider2D>(g).radius = r;
        // Only bosses (moves false) get a BossName, which holds the single rune index 0. Mobs get
        // movement instead.
        if (moves) Add<moveFoward>(g);
        else Add<BossName>(g).bossName = new[] { 0 };
        return g;
    }
    /// <summary>
    /// Builds a boss prefab with a 0.6 collider and attaches AI T, then wires the AI by its actual
    /// type. Boss3AI and Boss6AI take the bullet and a one-element mob array. Boss2AI takes the
    /// single mob, spawn points and a shield.
    /// </summary>
    static GameObject Boss<T>(string n, GameObject bullet) where T : Component
    {
        var b = Prefab(n, 0.6f, false);
        var ai = Add<T>(b);
        // One small mob prefab is shared by whichever AI is wired below. The Boss3 and Boss6 test
        // later counts its clones as "Mob(Clone)".
        var mob = new[] { Prefab("Mob", 0.1f) };
        if (ai is Boss3AI a3) { a3.bullet = bullet; a3.Ennemies = mob; }
        if (ai is Boss6AI a6) { a6.bullet = bullet; a6.Ennemies = mob; }
        if (ai is Boss2AI a2)
        {
            a2.bullet = bullet;
            a2.ennemies = mob[0];
            // Three rear spawn points: one at (0, 6) and two at (-6, 0) and (6, 0).
            a2.spawnBack = new[] { Part("Back", b, 0, 6), Part("Back", b, -6), Part("Back", b, 6) };
            // Two guns sit at 0.7 above and below the centre. The Boss2 test places its frozen
            // hitter at (0, 0.7), on the upper gun.
            a2.spawnBullet = new[] { Part("Gun", b, 0, 0.7f), Part("Gun", b, 0, -0.7f) };
            // The shield is a child with its own 0.3 collider and a pulse component. ShieldManager
            // takes three Ring parents and a ring prefab that draws with a LineRenderer.
            var s = Part("Shield", b);
            Add<CircleCollider2D>(s).radius = 0.3f;
            Add<PulseGameObject>(s);
            var sm = Add<ShieldManager>(s);
            sm.shieldParents = new[] { Part("Ring", s), Part("Ring", s), Part("Ring", s) };
            sm.shield = Host.MakePrefab("Shield Ring");
            Add<LineRenderer>(sm.shield);
            Add<DrawCircle>(sm.shield);
            Add<ColorManager>(sm.shield);
        }
        return b;
    }
    // The boss brought into a started level: no waves, no slow motion, an invulnerable player.
    static GameObject Fight(GameObject boss, string scene = "1")
    {
        Host.RegisterScene("0", () => LevelScene.Common(Levels));
        Host.RegisterScene("1", () => LevelScene.Level1(Levels, 1000));
        Host.LoadScene(scene);
        // Waiting 1.5 s lets the level's entrance finish, so the game has started. An alarm time
        // of 1000 keeps level 1's scripted boss away for the whole test.
        Host.Run(1.5f);
        // With the generator gone no new waves come, so bullet and mob counts reflect the boss
        // alone.
        Object.Destroy(Find("Ennemy Generator"));
        Manager<InputManager>().canSlowTime = false;
        Find("Player Controller").GetComponent<CreditManager>().isInvunerable = true;
        // The boss is instantiated last, so its AI starts in a level that is already set up, and
        // its name ends in "(Clone)".
        return Object.Instantiate(boss);
    }
    /// <summary>
    /// Waits up to 60 frames for the "Bullet(Clone)" count to change and returns the difference,
    /// which is the size of the next volley. For example, 20 alive before and 35 after gives 15. If
    /// nothing changes within 60 frames, it returns 0.
    /// </summary>
    static int Volley()
    {
        int n = Count("Bullet(Clone)");
        for (int i = 0; i < 60 && Count("Bullet(Clone)") == n; i++) Host.Frame();
        return Count("Bullet(Clone)") - n;
    }

    [Fact]
    public void The_alarm_spells_the_name_brings_the_boss_and_its_fall_leads_to_the_next_level_then_Score()
    {
        string[] levels = { "0", "1", "2" };
        Host.RegisterScene("1", () => LevelScene.Level1(levels, 3f));
        Host.RegisterScene("2", () => LevelScene.Common(levels));
        Host.RegisterScene("Score", () =>
        {
            foreach (string n in new[] { "Button", "Menu Button", "Restart Button" }) Add<Button>(new GameObject(n));
            Add<InputField>(new GameObject("Input"));
            new GameObject("NameInputPanel");
            for (int i = 1; i <= 10; i++) new GameObject("Score " + i);
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            Add<Camera>(cam);
            Add<Kino.AnalogGlitch>(cam);
        });
        Host.LoadScene("1");
        Host.Run(2.5f);
        var marks = Find("BossAlarm").GetComponentsInChildren<ColorManager>();
        Assert.Equal(new[] { 0, 1, 2 }, marks.Select(m => m.actualIdColor));
        Assert.Equal(OutskirtsColor.colors[1][0], marks[1].GetComponent<SpriteRenderer>().color);
        Assert.Null(Find("Boss 1(Clone)"));
        Host.Run(1f);
        Assert.Null(Find("BossAlarm"));
        GameObject boss = Find("Boss 1(Clone)");
        Assert.NotNull(boss);
        // Substring(18) strips the 18-character prefix "PostTrigger Combo_", leaving only the
        // colour. The expected list is two passes of Purple, Yellow, Cyan.
        var triggers = AkSoundEngine.calls.Where(c => c.StartsWith("PostTrigger")).Select(c => c.Substring(18));
        Assert.Equal(new[] { "Purple", "Yellow", "Cyan", "Purple", "Yellow", "Cyan" }, triggers);

        // Runs twice. Killing the boss in level 1 leads to scene "2", and killing the boss
        // instantiated there leads to "Score". Each pass sets the boss to 1 percent life and holds
        // fire for a second so player bullets finish it.
        foreach (string next in new[] { "2", "Score" })
        {
            Host.Frame();
            // After a scene change the Player Controller is a new object, so invulnerability has
            // to be set again.
            Find("Player Controller").GetComponent<CreditManager>().isInvunerable = true;
            boss.GetComponent<LifeManager>().SetLifePercentage(1);
            Host.Hold(KeyCode.Mouse0);
            Host.Run(1f);
            Host.Release(KeyCode.Mouse0);
            Host.Frame();
            // Unity's overloaded == makes a destroyed object equal null. Assert.Null checks the
            // plain reference and would not see this.
            Assert.True(boss == null);
            Assert.NotNull(Find("LevelClearedText"));
            Assert.Null(Find("GameOverText"));
            Host.Press(KeyCode.Mouse0);
            Host.Run(2.5f);
            Assert.Equal(next, SceneManager.GetActiveScene().name);
            // Scene "2" is built only from Common, so its boss is instantiated by hand.
            if (next == "2") boss = Object.Instantiate(LevelScene.boss);
        }
    }

    [Fact]
    public void Boss1_changes_its_rings_below_75_50_and_25_percent_of_life()
    {
        GameObject boss = Fight(LevelScene.boss);
        Assert.Equal(15, Volley());
        foreach (var (life, phase, bullets) in new[] { (60f, 1, 30), (40f, 2, 12), (20f, 1, 30) })
        {
            boss.GetComponent<LifeManager>().SetLifePercentage(life);
            Assert.Equal(bullets, Volley());
            Assert.Equal(phase, boss.GetComponent<Boss1AI>().phase);
        }
        Object.Destroy(boss);
        boss = Object.Instantiate(LevelScene.boss);
        // The new instance gets one frame to start before its life is set.
        Host.Frame();
        boss.GetComponent<LifeManager>().SetLifePercentage(40);
        Assert.Equal(12, Volley());
    }

    [Fact]
    public void Boss2_raises_a_shield_for_each_20_percent_lost_which_destroys_hitters_and_pulses_as_it_fades()
    {
        // The hitter is a level enemy frozen at the upper gun (0, 0.7). It survives the first 0.7
        // s because the shield is off.
        GameObject boss = Fight(Boss<Boss2AI>("Boss 2", LevelScene.enemyBullet));
        var life = boss.GetComponent<LifeManager>();
        var shield = boss.GetComponentInChildren<ShieldManager>();
        GameObject hitter = Object.Instantiate(LevelScene.enemy);
        hitter.transform.position = new Vector3(0, 0.7f, 0);
        hitter.GetComponent<moveFoward>().speed = 0;
        Host.Run(0.7f);
        // Passing true includes inactive children, so rings are found even while disabled.
        var rings = shield.GetComponentsInChildren<LineRenderer>(true);
        Assert.Equal(0, boss.GetComponent<Boss2AI>().phase);
        Assert.True(Count("Bullet(Clone)") > 6 && Count("Mob(Clone)") > 0);
        Assert.Equal(6, rings.Length);
        Assert.True(hitter != null && !shield.isOn && rings.All(r => !r.enabled));
        // At 79 percent the boss enters phase 1. The shield and every ring turn on, the hitter is
        // destroyed leaving one Debris, and twelve mobs appear between 0.5 and 1 from the origin.
        life.SetLifePercentage(79);
        Host.Run(0.1f);
        Assert.Equal(1, boss.GetComponent<Boss2AI>().phase);
        Assert.True(shield.isOn && rings.All(r => r.enabled));
        Assert.True(hitter == null);
        Assert.Equal(1, Count("Debris(Clone)"));
        Assert.Equal(12, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mob(Clone)" && t.position.magnitude is > 0.5f and < 1f));
        // After 1.2 s the shield pulses and rings shrink below 0.9 scale. A second later the
        // shield is off and the rings are back at scale 1.
        Host.Run(1.2f);
        Assert.True(shield.GetComponent<PulseGameObject>().isOn);
        Assert.True(rings[0].transform.localScale.x < 0.9f);
        Host.Run(1f);
        Assert.True(!shield.isOn && rings.All(r => !r.enabled) && rings[0].transform.localScale.x == 1);
        // Dropping straight to 30 percent moves the phase to 3.
        life.SetLifePercentage(30);
        Host.Run(0.1f);
        Assert.Equal(3, boss.GetComponent<Boss2AI>().phase);
    }

    [Fact]
    public void Boss3_and_Boss6_fire_rings_then_add_mobs_below_30_percent()
    {
        // Fight reloads the scene, so each boss starts in a fresh level.
        foreach (GameObject prefab in new[] { Boss<Boss3AI>("Boss 3", LevelScene.enemyBullet), Boss<Boss6AI>("Boss 6", LevelScene.enemyBullet) })
        {
            GameObject boss = Fight(prefab);
            // Reads Boss3AI's phase, or Boss6AI's phase when the boss has no Boss3AI.
            int Phase() => boss.GetComponent<Boss3AI>()?.phase ?? boss.GetComponent<Boss6AI>().phase;
            // The opening volleys are 80 bullets, then 5.
            Assert.Equal(80, Volley());
            Assert.Equal(5, Volley());
            Assert.Equal(0, Phase());
            // At 74 percent the phase is 1 with no mobs, and at 29 percent it is 2 with five mobs.
            // Healing back to 100 percent keeps phase 2 and the same five mobs.
            foreach (var (life, phase, mobs) in new[] { (74f, 1, 0), (29f, 2, 5), (100f, 2, 5) })
            {
                boss.GetComponent<LifeManager>().SetLifePercentage(life);
                Host.Frame();
                Assert.Equal(phase, Phase());
                Assert.Equal(mobs, Count("Mob(Clone)"));
            }
        }
    }

    [Fact]
    public void In_scene_0_Boss6_fires_one_white_bullet_that_bursts_at_its_distance()
    {
        // Burst is a moving shot that carries BulletExplosionAfterDistance, set to release 5 enemy
        // bullets.
        GameObject burst = Prefab("Burst", 0.1f);
        var explosion = Add<BulletExplosionAfterDistance>(burst);
        explosion.bullet = LevelScene.enemyBullet;
        explosion.nbPop = 5;
        Fight(Boss<Boss6AI>("Boss 6", burst), "0");
        Host.Frame();
        GameObject shot = Find("Burst(Clone)");
        Assert.Equal(3, shot.GetComponent<ColorManager>().actualIdColor);
        // The shot still exists at 0.9 s with no bullets out. By 1.1 s it is gone and its bullets
        // exist.
        Host.Run(0.9f);
        Assert.NotNull(shot);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Host.Run(0.2f);
        Assert.True(shot == null);
        var bullets = Object.FindObjectsOfType<moveFoward>().Where(m => m.name == "Bullet(Clone)").ToList();
        // Five bullets at 72-degree steps starting from 36. Angles are rounded and sorted, so only
        // the set of directions matters, not the spawn order.
        Assert.Equal(new[] { 36, 108, 180, 252, 324 }, bullets.Select(b => (int)System.Math.Round(b.transform.eulerAngles.z)).OrderBy(a => a));
        Assert.All(bullets, b => Assert.Equal(3, b.GetComponent<ColorManager>().actualIdColor));
        Assert.All(bullets, b => Assert.InRange(b.transform.position.magnitude, 2.4f, 2.8f));
        Host.Run(1f);
        // No new Burst is fired during the following second.
        Assert.Equal(0, Count("Burst(Clone)"));
    }
}
