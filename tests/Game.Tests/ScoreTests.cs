/*
 * Checks how kills become points, how the multiplicator and the bonus factor scale them, and how
 * scores are formatted. It also checks how the level total is banked, carried into the next level
 * and placed in the high-score table. Shoot is the shared set-up and returns the ScoreManager only
 * after its target has died, so callers change prefabs before calling it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : SceneTest
{
    public ScoreTests() => Scenes.Register();

    // Level "1" started, no waves; a still target in the line of fire, shot for a second.
    static ScoreManager Shoot(GameObject prefab)
    {
        StartLevel();
        // Removing the generator keeps waves from adding points.
        Object.Destroy(Find("Ennemy Generator"));
        GameObject target = Object.Instantiate(prefab);
        target.transform.position = new Vector3(0, -2f, 0);
        Host.Hold(KeyCode.Mouse0);
        Host.Run(1f);
        Assert.True(target == null);
        return Manager<ScoreManager>();
    }

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void A_player_shot_of_the_enemy_colour_kills_it_and_scores()
    {
        // The speed is set on the prefab, so the copy Shoot makes stays still.
        LevelScene.enemy.GetComponent<moveFoward>().speed = 0;
        // One enemy kill scores between 100 and 150.
        Assert.InRange(Shoot(LevelScene.enemy).GetTotalScore(), 100, 150);
    }

    [Fact]
    public void Points_are_scaled_by_the_multiplicator_and_a_bonus_that_grows_in_normal_time_and_drains_in_slow_motion()
    {
        StartLevel();
        var sm = Manager<ScoreManager>();
        Host.Hold(KeyCode.Mouse0);
        Host.Run(6f);
        // Six seconds of fire in normal time raise the bonus factor to 1.5.
        Assert.Equal(1.5f, sm.secretMulticator);
        sm.AddMultiplicator(2);
        Assert.Equal("×3", Text("Multiplicator Text"));
        long score = sm.playerScore;
        // 100 points times the ×3 multiplicator times 1.5 adds 450.
        sm.AddScore(100);
        Assert.Equal(score + 450, sm.playerScore);
        // Slow motion drains the bonus to 1 within 0.2 s, so the next 100 points add 300, for 750
        // in all.
        Host.Release(KeyCode.Mouse0);
        Host.Run(0.2f);
        Assert.Equal(1f, sm.secretMulticator);
        sm.AddScore(100);
        Assert.Equal(score + 750, sm.playerScore);
    }

    [Theory]
    [InlineData(1234567, "1 234 567")]
    [InlineData(1000000, "1 000 000")]
    [InlineData(1005, "1 005")]
    [InlineData(999, "999")]
    [InlineData(0, "0")]
    [InlineData(-5, "0")]
    public void FormatScore_groups_the_digits_by_three(long score, string text) => Assert.Equal(text, ScoreManager.FormatScore(score));

    [Fact]
    public void A_boss_down_banks_the_level_score_and_the_total_carries_on_in_the_next_level()
    {
        LevelScene.boss.GetComponent<LifeManager>().maxLife = 10;
        var sm = Shoot(LevelScene.boss);
        long total = sm.GetTotalScore();
        Assert.InRange(total, 100, 150);
        // The boss kill copies the total into the saved score and the total text.
        Assert.Equal(total, sm.playerSavedScore);
        Assert.Equal(ScoreManager.FormatScore(total), Text("TotalScore"));
        Manager<LevelManager>().LoadNextLevel();
        Assert.Equal("2", Scenes.Next());
        Assert.Equal(total, sm.GetTotalScore());
        // Play starts about 1.5 s into the level, and a kill there adds to the carried total.
        Host.Run(1.5f);
        GameObject enemy = Object.Instantiate(LevelScene.enemy);
        enemy.transform.position = new Vector3(0, -2f, 0);
        enemy.GetComponent<moveFoward>().speed = 0;
        Host.Run(1f);
        Assert.InRange(sm.GetTotalScore() - total, 100, 150);
    }

    /// <summary>
    /// Joins each row's name and score texts into one string.
    /// </summary>
    static string[] Rows() => Enumerable.Range(1, 10).Select(i => string.Join(" ", Find("Score " + i).GetComponentsInChildren<Text>().Select(t => t.text))).ToArray();

    [Fact]
    public void A_total_that_beats_a_row_is_named_and_inserted_in_order_and_the_table_is_kept_for_the_next_run()
    {
        LevelScene.boss.GetComponent<LifeManager>().maxLife = 10;
        LevelScene.boss.GetComponent<LifeManager>().scoreReward = 1500000;
        long total = Shoot(LevelScene.boss).GetTotalScore();
        Manager<LevelManager>().LoadLevel("Score");
        Assert.Equal("Score", Scenes.Next());
        Assert.Equal(ScoreManager.FormatScore(total), Text("Total"));
        // The initial table has ten names scored from 2 000 000 down in steps of 200 000.
        var table = "Nova,Blaze,Comet,Ember,Quasar,Pixel,Vortex,Zephyr,Dr Spark,Nebula".Split(',').Select((n, i) => n + " " + ScoreManager.FormatScore(2000000 - 200000 * i)).ToList();
        Assert.Equal(table, Rows());
        // The total goes before the first row it beats. For example, just above 1 500 000 beats 1
        // 400 000 at index 3, and the last row drops off.
        int row = Enumerable.Range(0, 10).First(i => total > 2000000 - 200000 * i);
        Assert.InRange(row, 1, 8);
        table.Insert(row, "Ann " + ScoreManager.FormatScore(total));
        table.RemoveAt(10);
        var button = Find("Button").GetComponent<Button>();
        Find("Input").GetComponent<InputField>().text = "Ann";
        Find("Input").GetComponent<InputField>().onEndEdit.Invoke("Ann");
        // Entering a name and confirming removes the input panel and writes the updated table.
        button.onClick.Invoke();
        Host.Frame();
        Assert.Null(Find("NameInputPanel"));
        Assert.Equal(table, Rows());
        // A new run: a fresh GameManager reads the table back; a total of 0 beats no row.
        Object.Destroy(Find("GameManager"));
        Host.Frame();
        Host.LoadScene("Score");
        Host.Frame();
        // A total of 0 shows no name panel, yet the table saved in the earlier run is the same.
        Assert.Equal("0", Text("Total"));
        Assert.Null(Find("NameInputPanel"));
        Assert.Equal(table, Rows());
    }
}
