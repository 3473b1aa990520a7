/*
 * Plays each challenge type in a scene built by Load and checks the countdown, the pass or fail
 * text, the total score text, and that play freezes afterwards. Load names the scene "C" plus the
 * type name's last character and builds it from the common level pieces, a Timer text and the
 * challenge component. Score challenges get TimeLimite and ScoreWanted; survival ones get
 * timeWanted and a boss prefab. ChallengeCondition4 uses a Boss 2 built on the spot. Fire is held
 * from load onwards, so the player shoots unless the challenge stops it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ChallengeTests : SceneTest
{
    // Scene "C<n>": a level's pieces, a timer text and the challenge object, set as in the inspector.
    static void Load(Type t, float time, long wanted = 0, float life = 300)
    {
        // [^1] is the last character, so ChallengeCondition3 gives scene "C3".
        string scene = "C" + t.Name[^1];
        Host.RegisterScene(scene, () =>
        {
            LevelScene.Common(Levels);
            Find("Player Controller").GetComponent<LifeManager>().maxLife = life;
            new GameObject("Timer").AddComponent<Text>();
            // dynamic lets one code path set same-named fields on whichever challenge type is
            // passed. A wrong field name fails only at run time, when the scene is built.
            dynamic c = new GameObject("Challenge").AddComponent(t);
            c.ScorePanel = Find("ScorePanel");
            c.Timer = Find("Timer");
            // A positive wanted score marks a score challenge, which needs no boss, so setup ends
            // here.
            if (wanted > 0) { c.TimeLimite = time; c.ScoreWanted = wanted; return; }
            c.timeWanted = time;
            GameObject b = LevelScene.boss;
            if (t == typeof(ChallengeCondition4))
            {
                b = Host.MakePrefab("Boss 2");
                b.layer = LevelScene.boss.layer;
                b.AddComponent<SpriteRenderer>().sprite = Host.BlankSprite();
                b.AddComponent<ColorManager>();
                b.AddComponent<LifeManager>().maxLife = 1000;
                var ai = b.AddComponent<Boss2AI>();
                var spawn = new GameObject("Spawn");
                spawn.transform.parent = b.transform;
                spawn.transform.position = -Vector3.up;
                ai.bullet = LevelScene.enemyBullet;
                ai.ennemies = LevelScene.enemy;
                // One spawn object, one unit below the world origin, serves as both the rear spawn
                // and the gun.
                ai.spawnBack = ai.spawnBullet = new[] { spawn };
            }
            c.boss = b;
        });
        Host.LoadScene(scene);
        Host.Hold(KeyCode.Mouse0);
    }

    /// <summary>
    /// Returns null once the object is gone, so a removed Timer reads as null.
    /// </summary>
    static string Text(string name) => Find(name)?.GetComponent<Text>().text;

    // Fire held, mouse moved and a foe of another colour on the player: nothing moves, fires or hurts.
    static void AssertFrozen()
    {
        GameObject p = Find("Player Controller");
        Vector3 pos = p.transform.position;
        float life = p.GetComponent<LifeManager>().getCurrentLife();
        GameObject foe = Object.Instantiate(LevelScene.enemy);
        foe.transform.position = pos;
        foe.GetComponent<ColorManager>().actualIdColor = 1;
        Host.SetAxis("Mouse X", 1);
        // Half a second with fire held and the mouse moving must leave the player's position,
        // bullets and life unchanged.
        Host.Run(0.5f);
        Assert.Equal(pos, p.transform.position);
        Assert.Null(Find("Player Bullet(Clone)"));
        Assert.Equal(life, p.GetComponent<LifeManager>().getCurrentLife());
    }

    [Theory]
    [InlineData(typeof(ChallengeCondition1), 100L, true)]
    [InlineData(typeof(ChallengeCondition1), 100000L, false)]
    [InlineData(typeof(ChallengeCondition3), 100L, true)]
    [InlineData(typeof(ChallengeCondition3), 100000L, false)]
    public void A_score_challenge_counts_down_then_passes_or_fails_by_the_score(Type t, long wanted, bool pass)
    {
        // With a 4 s limit, 1.5 s in leaves 2.5 s, which shows as 00:00:02.
        Load(t, 4, wanted);
        Host.Run(1.5f);
        Assert.Equal("Time:\n00:00:02", Text("Timer"));
        // A stationary enemy at (0, -2) is shot down by the held fire, giving a score that passes
        // the 100 target but not the 100000 one.
        GameObject enemy = Object.Instantiate(LevelScene.enemy);
        enemy.transform.position = new Vector3(0, -2f, 0);
        enemy.GetComponent<moveFoward>().speed = 0;
        Host.Run(3f);
        Assert.True(enemy == null);
        Assert.Null(Text("Timer"));
        Assert.Equal(pass, Find("LevelClearedText") != null);
        Assert.Equal(!pass, Find("GameOverText") != null);
        Assert.Equal(Manager<ScoreManager>().GetTotalScoreFormat(), Text("TotalScore"));
        AssertFrozen();
    }

    [Theory]
    [InlineData(typeof(ChallengeCondition2), 300f)]
    [InlineData(typeof(ChallengeCondition2), 50f)]
    [InlineData(typeof(ChallengeCondition4), 300f)]
    [InlineData(typeof(ChallengeCondition4), 50f)]
    public void A_survival_challenge_hides_the_boss_then_passes_by_lasting_or_fails_by_dying(Type t, float life)
    {
        // The boss is present but hidden. Set to 50 percent, it is back at 100 percent later, and
        // no player bullet exists although fire is held.
        Load(t, 3, life: life);
        Host.Frame();
        GameObject boss = Find(t == typeof(ChallengeCondition2) ? "Boss 1(Clone)" : "Boss 2(Clone)");
        Assert.False(boss.GetComponent<SpriteRenderer>().enabled);
        boss.GetComponent<LifeManager>().SetLifePercentage(50);
        Host.Run(1.5f);
        Assert.Equal(100, boss.GetComponent<LifeManager>().getPercentLife());
        Assert.Equal("Time:\n00:00:01", Text("Timer"));
        Assert.Null(Find("Player Bullet(Clone)"));
        Host.Run(1.6f);
        Assert.Null(Text("Timer"));
        // With 300 life the player lasts the 3 s and the total reads 00:00:03. With 50 life the
        // player is destroyed and the total is a time of 0 to 3 s.
        bool dead = life < 300;
        Assert.Equal(dead, Find("Player Controller") == null);
        Assert.Equal(!dead, Find("LevelClearedText") != null);
        Assert.Equal(dead, Find("GameOverText") != null);
        if (dead) { Assert.Matches("^00:00:0[0-3]$", Text("TotalScore")); return; }
        Assert.Equal("00:00:03", Text("TotalScore"));
        AssertFrozen();
    }
}
