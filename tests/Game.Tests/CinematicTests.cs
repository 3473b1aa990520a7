/*
 * Checks the scripted entrances frame by frame: scene 0's intro with two players, the alarm and
 * Boss 6, the switch to level 1, and a level reloaded during slow motion. Near checks that a named
 * object is within 0.05 of a point and reports the actual position on failure. The GameManager's
 * InputManager.isGameStarted marks the end of an entrance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CinematicTests : SceneTest
{
    static void Near(float x, float y, string name) =>
        Assert.True((Find(name).transform.position - new Vector3(x, y, 0)).magnitude < 0.05f, name + " at " + Find(name).transform.position);

    [Fact]
    public void The_intro_of_scene_0_leads_to_level_1_whose_entrance_starts_the_game()
    {
        Host.RegisterScene("0", () =>
        {
            LevelScene.Common(Levels);
            var boss = new GameObject("Boss 6");
            boss.transform.position = new Vector3(0, 2, 0);
            boss.AddComponent<FollowPlayerRotation>();
            boss.AddComponent<MoveInCircle>();
        });
        Host.RegisterScene("1", () => LevelScene.Level1(Levels, 1000));
        Host.LoadScene("0");
        // At 4.1 s the players stand side by side at y -2, the alarm is up, and Boss 6 is at
        // radius 2 on the left.
        Host.Run(4.1f);
        Near(0.5f, -2, "Player");
        Near(-0.5f, -2, "Second Player(Clone)");
        Assert.NotNull(Find("BossAlarm(Clone)"));
        Transform boss = Find("Boss 6").transform;
        Assert.Equal(2, boss.position.magnitude, 3);
        Assert.True(boss.position.x < -1);
        // One second later the players are split vertically and a Boss 6 clone has replaced the
        // alarm with the Cyan combo sound. The scene's Boss 6 now faces 180 degrees.
        Host.Run(1f);
        Near(0, -3.5f, "Player");
        Near(0, -2, "Second Player(Clone)");
        Assert.Null(Find("BossAlarm(Clone)"));
        Assert.NotNull(Find("Boss 6(Clone)"));
        Assert.Contains("PostTrigger Combo_Cyan", AkSoundEngine.calls);
        Assert.Equal(180, boss.eulerAngles.z, 1);
        // By now the second player is gone. The scene's Boss 6 has stopped moving and is centred
        // and shrunk, and the game has still not started.
        Host.Run(2.1f);
        Assert.Null(Find("Second Player(Clone)"));
        Assert.False(boss.GetComponent<MoveInCircle>().enabled || boss.GetComponent<FollowPlayerRotation>().enabled);
        Assert.Equal(Vector3.zero, boss.position);
        Assert.InRange(boss.localScale.x, 0.01f, 1.4f);
        Assert.False(Manager<InputManager>().isGameStarted);
        while (SceneManager.GetActiveScene().name == "0") Host.Frame();
        Host.Frame();
        Assert.True(Find("Player").transform.position.x < -9);
        Host.Run(1.1f);
        Near(0, -3.5f, "Player");
        Assert.False(Manager<InputManager>().isGameStarted);
        Host.Run(0.2f);
        Assert.True(Manager<InputManager>().isGameStarted);
    }

    [Fact]
    public void A_reload_left_in_slow_motion_replays_the_entrance_at_normal_speed()
    {
        StartLevel();
        Assert.True(Manager<InputManager>().isGameStarted);
        Assert.Equal(0.1f, Time.timeScale);
        // The level is reloaded while timeScale is 0.1. The loop waits up to 2000 frames for the
        // old Player to disappear, then expects timeScale 1 and a replayed entrance.
        Manager<LevelManager>().ReloadLevel();
        GameObject old = Find("Player");
        for (int i = 0; i < 2000 && old != null; i++) Host.Frame();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Manager<InputManager>().isGameStarted);
        Assert.True(Find("Player").transform.position.x < -9);
        Host.Run(1.3f);
        Assert.True(Manager<InputManager>().isGameStarted);
    }
}
