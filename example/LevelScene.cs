/*
 * Builds in code every object a level needs. MakePrefabs must run first: GameManager, Common and
 * Level1 copy its static prefab fields into the components they add, and a field read before then
 * is null. Level1 calls Common, which creates the GameManager only when none is found by that
 * name. Common then adds the camera, fade, player, GUI, HUD and score panel, and Level1 adds the
 * enemy generator and the boss alarm.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the engine would load for a level: the persistent GameManager (once), the camera,
/// the player, the HUD, an enemy generator and a boss alarm. The engine's scene files are not
/// here, so this stands in for them; prefabs carry blank placeholder sprites.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Filled only by MakePrefabs. Later fields take earlier ones, so boss needs enemyBullet, and
    /// enemy needs debris, in the order MakePrefabs sets them.
    /// </summary>
    public static GameObject enemy, enemyBullet, playerBullet, bomb, debris, boss, pulse, letter, mark;

    /// <summary>
    /// With no parent the object stays at the scene root; layer 0 is the default layer.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// Without a sprite the renderer gets Host.BlankSprite(), so there is always something for
    /// ColorManager to tint.
    /// </summary>
    static void Sprite(GameObject go, Sprite sprite = null) => Add<SpriteRenderer>(go).sprite = sprite ?? Host.BlankSprite();

    static void Collider(GameObject go, float radius) => Add<CircleCollider2D>(go).radius = radius;

    /// <summary>The prefabs the level's scripts copy.</summary>
    public static void MakePrefabs()
    {
        // NameToLayer gives a layer index for the layer field, while GetMask below gives a bit
        // mask for collision masks; the two are not interchangeable.
        int ennemyLayer = LayerMask.NameToLayer("Ennemy");
        debris = Host.MakePrefab("Debris");
        // When an enemy dies, LifeManager.ApplyDamage calls Generate on its copy of this prefab
        // with the dead object's colour id.
        var split = Add<SplitSpriteInTriangle>(debris);
        split.sprite = Host.BlankSprite(48);
        split.divideBy = 4;
        Add<ExploseBody>(debris);

        enemy = Host.MakePrefab("Circle Mob");
        enemy.layer = ennemyLayer;
        enemy.tag = "Ennemy";
        Sprite(enemy);
        Add<ColorManager>(enemy);
        Add<moveFoward>(enemy).speed = 0.8f;
        // Ten life, and DeadBody leaves debris behind on death.
        var life = Add<LifeManager>(enemy);
        life.maxLife = 10;
        life.DeadBody = debris;
        Collider(enemy, 0.5f);
        Add<CircleMobEvent>(enemy);

        enemyBullet = Host.MakePrefab("Bullet");
        enemyBullet.layer = ennemyLayer;
        Sprite(enemyBullet);
        Add<ColorManager>(enemyBullet);
        Add<moveFoward>(enemyBullet);
        // One life, so any damage of 1 or more kills the bullet.
        Add<LifeManager>(enemyBullet).maxLife = 1;
        Collider(enemyBullet, 0.1f);

        playerBullet = Host.MakePrefab("Player Bullet");
        Sprite(playerBullet);
        Add<ColorManager>(playerBullet);
        Add<moveFoward>(playerBullet).speed = 8;
        // The 0.1 radius is scaled by the bullet's localScale.x and tested only against the Ennemy
        // layer.
        Add<CollideDetection>(playerBullet).points = new[] { new PointForOverLap { point = Vector2.zero, radius = 0.1f } };
        playerBullet.GetComponent<CollideDetection>().layerMask = LayerMask.GetMask("Ennemy");
        Add<damageApply>(playerBullet);

        bomb = Host.MakePrefab("Bomb");
        bomb.layer = LayerMask.NameToLayer("Bomb");
        bomb.transform.localScale = Vector3.one * 0.1f;
        Add<LineRenderer>(bomb);
        Add<ColorManager>(bomb);
        Add<DrawCircle>(bomb).stepScale = 4;
        Add<BombImpact>(bomb).ennemyLayer = LayerMask.GetMask("Ennemy");

        pulse = Host.MakePrefab("Pulse");
        Add<LineRenderer>(pulse);
        Add<DrawCircle>(pulse);

        mark = Host.MakePrefab("Letter Mark");
        Sprite(mark);
        Add<ColorManager>(mark);

        letter = Host.MakePrefab("Letter");
        Add<Text>(letter);

        boss = Host.MakePrefab("Boss 1");
        boss.layer = ennemyLayer;
        Sprite(boss);
        // Id 3 is the white group of OutskirtsColor, which ColorManager applies at Start.
        Add<ColorManager>(boss).actualIdColor = 3;
        Add<LifeManager>(boss).maxLife = 1000;
        // Having a BossName is what makes LifeManager bank the score and show the cleared panel
        // when this dies.
        Add<BossName>(boss).bossName = new[] { 0, 1, 2 };
        Collider(boss, 0.6f);
        Add<Boss1AI>(boss).bullet = enemyBullet;
    }

    /// <summary>
    /// Loading starts at 0, so the arc shows empty until GeneratePartCircle.ChangeLoadding raises
    /// it after Start.
    /// </summary>
    static GameObject PartCircle(string name, Transform parent, float start, float end, float radius)
    {
        GameObject go = Make(name, parent);
        Add<LineRenderer>(go);
        var circle = Add<GeneratePartCircle>(go);
        circle.startAngle = start;
        circle.endAngle = end;
        circle.radius = radius;
        circle.thickness = 0.1f;
        circle.loading = 0;
        return go;
    }

    /// <summary>The managers that live on the GameManager and survive each load.</summary>
    public static GameObject GameManager(string[] levels)
    {
        // Common, LifeManager and Program.Status all look this object up by this exact name.
        GameObject gm = Make("GameManager");
        Add<LevelManager>(gm).levelArray = levels;
        Add<ScoreManager>(gm).nbScoreByCircle = 1000;
        Add<RessourceManager>(gm);
        Add<InputManager>(gm);
        var cinematic = Add<CinematicManager>(gm);
        Add<LeaderboardManager>(gm);
        Add<StatManager>(gm);
        Add<CameraManager>(gm);
        // Reads enemyBullet, so MakePrefabs must have run first.
        Add<BulletManager>(gm).bulletType = new[] { enemyBullet };
        Add<MusicManager>(gm);
        Add<TranslationManager>(gm);
        Add<ComboManager>(gm);
        Add<PersistGameobject>(gm);
        cinematic.SecondPlayer = Host.MakePrefab("Second Player");
        cinematic.AlarmBoss = Host.MakePrefab("BossAlarm");
        Add<BossAlarm>(cinematic.AlarmBoss).pulse = pulse;
        Add<DisplayGameObjectOnCircle>(cinematic.AlarmBoss).entity = mark;
        // Twelve pulses for the cinematic alarm against ten for the level's own alarm.
        cinematic.AlarmBoss.GetComponent<BossAlarm>().nbPulse = 12;
        cinematic.BossDisplay = Host.MakePrefab("Boss 6");
        Add<BossName>(cinematic.BossDisplay).bossName = new[] { 2 };
        return gm;
    }

    /// <summary>The camera, fade, player and HUD every playable level holds.</summary>
    public static void Common(string[] levels)
    {
        // A second call finds the existing manager, so its components are not added twice.
        if (GameObject.Find("GameManager") == null) GameManager(levels);

        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        // At z -10 the camera sits in front of everything placed at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        Add<Kino.AnalogGlitch>(cam);

        GameObject fade = Make("Fade Image");
        // Fully transparent until FadeToBlack.StartFade ramps alpha from 0 to 1; mustFade is
        // false, so Start does not fade.
        Add<Image>(fade).color = new Color(0, 0, 0, 0);
        Add<FadeToBlack>(fade);

        GameObject player = Make("Player");
        Add<Animator>(player);
        // Program.Status finds the player by this name. Its CreditManager makes LifeManager show
        // the Game Over panel when it dies.
        GameObject controller = Make("Player Controller", player.transform, LayerMask.NameToLayer("Player"));
        controller.tag = "Player";
        Sprite(controller);
        Add<ColorManager>(controller);
        Add<shoot>(controller).bullet = playerBullet;
        Add<CreditManager>(controller);
        Add<BombManager>(controller).bomb = bomb;
        Add<LifeManager>(controller).maxLife = 300;
        Collider(controller, 0.3f);
        var detection = Add<CollideDetection>(controller);
        detection.points = new[] { new PointForOverLap { point = Vector2.zero, radius = 0.3f } };
        detection.layerMask = LayerMask.GetMask("Ennemy");
        Add<damageApply>(controller);

        GameObject gui = Make("Gui");
        Add<LineRenderer>(Make("GUI Mouse", gui.transform));
        // GUI Mouse is Gui's only child at this point, so GetChild(0) is that object.
        Add<GuiMouse>(gui.transform.GetChild(0).gameObject);
        Sprite(gui.transform.GetChild(0).gameObject);
        // The outer ring at 4.35 is the one Move's limitRadius of 10 is meant to clear.
        foreach (var (name, radius) in new[] { ("Circle Inner", 1.25f), ("Circle Outer", 4.35f) })
        {
            GameObject circle = Make(name);
            Add<LineRenderer>(circle);
            Add<DrawCircle>(circle).radCircle = radius;
        }
        Add<Text>(Make("Info Text"));
        Make("Menu Panel");

        GameObject hud = Make("Hud");
        // Three 110 degree arcs with 10 degree gaps (0-110, 120-230, 240-350) at 4.6, just outside
        // the outer ring; the fourth is a full circle of 0.9.
        PartCircle("Part Circle Red", hud.transform, 0, 110, 4.6f);
        PartCircle("Part Circle Green", hud.transform, 120, 230, 4.6f);
        PartCircle("Part Circle Cyan", hud.transform, 240, 350, 4.6f);
        PartCircle("Part Circle Score", hud.transform, 0, 360, 0.9f);
        Add<DisplayTextOnCircle>(Make("Score Display", hud.transform)).letter = letter;
        Add<Text>(Make("Multiplicator Text", hud.transform));

        GameObject panel = Make("ScorePanel");
        Add<ScorePanelClickEvent>(panel);
        Add<Text>(Make("LevelClearedText", panel.transform)).text = "Level Cleared";
        // Program.Status tells Game Over from Level Cleared by whether GameOverText can be found.
        Add<Text>(Make("GameOverText", panel.transform)).text = "Game Over";
        Add<Text>(Make("TotalScore", panel.transform));
    }

    /// <summary>Level "1": waves from near the centre, then the alarm brings Boss 1.</summary>
    public static void Level1(string[] levels, float alarmTime)
    {
        Common(levels);
        GameObject generator = Make("Ennemy Generator");
        // About 2.92 from the centre: sqrt(1.5² + 2.5²) = sqrt(8.5).
        generator.transform.position = new Vector3(1.5f, -2.5f, 0);
        var gen = Add<InfinityEnnemyGenerator>(generator);
        gen.timeBetweenSpawn = 0.6f;
        gen.nbByWave = 2;
        // The only entry, with its full weight of 100 out of 100.
        gen.ennemies = new[] { new GeneratedGameObject { part = enemy, percent = 100 } };

        GameObject alarm = Make("BossAlarm");
        var bossAlarm = Add<BossAlarm>(alarm);
        bossAlarm.boss = boss;
        // Program passes 11 seconds.
        bossAlarm.alarmTime = alarmTime;
        bossAlarm.pulse = pulse;
        bossAlarm.nbPulse = 10;
        // Copies of mark are laid on a circle, each tinted by its ColorManager from the colour id
        // it is given.
        Add<DisplayGameObjectOnCircle>(alarm).entity = mark;
    }
}
