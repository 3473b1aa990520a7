/*
 * Checks what hits what in a running level: enemy waves from the generator, player shots against
 * enemies by colour, the debris a kill breaks into, and enemy bullets against the player. Every
 * test starts from QuietLevel, builds its targets with Spawn and advances time through Host.Run or
 * Host.Frame. It then finds results in the scene by component type or object name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HitTests : SceneTest
{
    static GameObject Player => Find("Player Controller");
    static CircleMobEvent[] Mobs => Object.FindObjectsOfType<CircleMobEvent>();

    /// <summary>
    /// Enemy bullets are picked out by their instantiated name, because player shots carry a
    /// ColorManager too.
    /// </summary>
    static ColorManager[] Wave() => Object.FindObjectsOfType<ColorManager>().Where(c => c.name == "Bullet(Clone)").ToArray();

    /// <summary>
    /// Puts a copy of the prefab on the vertical axis with the given colour index and zero speed,
    /// so it stays where the test placed it.
    /// </summary>
    static GameObject Spawn(GameObject prefab, int colour, float y)
    {
        GameObject g = Object.Instantiate(prefab);
        g.transform.position = new Vector3(0, y, 0);
        g.GetComponent<ColorManager>().actualIdColor = colour;
        g.GetComponent<moveFoward>().speed = 0;
        return g;
    }

    [Fact]
    public void A_wave_is_picked_by_percent_weights()
    {
        QuietLevel();
        var gen = new GameObject("Gen").AddComponent<InfinityEnnemyGenerator>();
        gen.transform.position = new Vector3(0, -6, 0);
        gen.timeBetweenSpawn = 0.6f;
        gen.nbByWave = 20;
        // The enemy weight is 0 and the bullet weight 50, so the wave holds only bullets and no
        // mob appears.
        gen.ennemies = new[] { new GeneratedGameObject { part = LevelScene.enemy, percent = 0 }, new GeneratedGameObject { part = LevelScene.enemyBullet, percent = 50 } };
        // With 0.6 s between spawns, nothing exists at 0.55 s, and a partial wave of colours 0 to
        // 2 at scale 2 exists by 0.7 s.
        Host.Run(0.55f);
        Assert.Empty(Wave());
        Host.Run(0.15f);
        var wave = Wave();
        Assert.InRange(wave.Length, 1, 19);
        Assert.Empty(Mobs);
        Assert.All(wave, b => { Assert.InRange(b.actualIdColor, 0, 2); Assert.Equal(2, b.transform.localScale.x, 4); });
    }

    [Fact]
    public void Shots_kill_their_colour_or_white_and_the_kill_flies_apart()
    {
        QuietLevel();
        // The white target (colour 3) sits nearer the player at y -0.9, so the player's colour 0
        // shots reach it before the colour 1 mob at y -2.
        var mob = Spawn(LevelScene.enemy, 1, -2f);
        var white = Spawn(LevelScene.enemy, 3, -0.9f);
        Host.Hold(KeyCode.Mouse0);
        Host.Run(1f);
        Assert.True(white == null);
        Assert.True(mob != null);
        // W switches the player to colour 1, after which the same fire kills the mob.
        Host.Press(KeyCode.W);
        Host.Run(0.3f);
        Assert.True(mob == null);
        // The latest explosion holds 16 pieces that keep the dead mob's colour 1, and one frame
        // later the first piece is further from the centre.
        var pieces = Object.FindObjectsOfType<ExploseBody>().Last().GetComponentsInChildren<ColorManager>();
        Assert.Equal(16, pieces.Length);
        Assert.All(pieces, p => Assert.Equal(1, p.actualIdColor));
        float d = pieces[0].transform.localPosition.magnitude;
        Host.Frame();
        Assert.True(pieces[0].transform.localPosition.magnitude > d);
        var wide = new Texture2D(48, 24);
        wide.SetPixels(Enumerable.Repeat(Color.white, 48 * 24).ToArray());
        var split = Object.Instantiate(LevelScene.debris).GetComponent<SplitSpriteInTriangle>();
        split.sprite = Sprite.Create(wide, new Rect(0, 0, 48, 24), new Vector2(0.5f, 0.5f), 100);
        split.Generate(1);
        Assert.Equal(8, split.GetComponentsInChildren<ColorManager>().Length);
    }

    [Fact]
    public void Enemy_fire_of_the_player_colour_fills_its_bar_other_colours_hurt_down_to_Game_Over()
    {
        QuietLevel();
        var life = Player.GetComponent<LifeManager>();
        float y = Player.transform.position.y;
        var bars = Manager<RessourceManager>().ressource;
        // A bullet of the player's own colour 0 is absorbed: bar 0 gains 5, the green circle loads
        // to 0.05 and life stays at 300.
        var b = Spawn(LevelScene.enemyBullet, 0, y);
        Host.Frame();
        Assert.True(b == null);
        Assert.Equal(5, bars[OutskirtsColor.colors[0][0]]);
        Assert.Equal(0.05f, Find("Part Circle Green").GetComponent<GeneratePartCircle>().loading, 4);
        Assert.Equal(300, life.getCurrentLife());
        b = Spawn(LevelScene.enemyBullet, 1, y);
        Host.Frame();
        Assert.True(b == null);
        Assert.Equal(290, life.getCurrentLife());
        Assert.Equal(0, bars[OutskirtsColor.colors[1][0]]);
        Assert.Null(Find("ScorePanel"));
        // Each colour 2 hit costs 10, so 29 hits take the remaining 290 life to 0 and remove the
        // player.
        for (int i = 0; i < 29; i++) { Spawn(LevelScene.enemyBullet, 2, y); Host.Frame(); }
        Assert.Null(Find("Player Controller"));
        // One frame later the score panel shows the game-over text at normal time scale.
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find("ScorePanel"));
        Assert.NotNull(Find("GameOverText"));
        Assert.Null(Find("LevelClearedText"));
    }
}
