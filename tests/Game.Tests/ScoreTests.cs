using UnityEngine;
using Xunit;

public class ScoreTests : SceneTest
{
    [Fact]
    public void A_player_shot_of_the_enemy_colour_kills_it_and_scores()
    {
        StartLevel();
        Object.Destroy(Find("Ennemy Generator"));
        GameObject enemy = Object.Instantiate(LevelScene.enemy);
        enemy.transform.position = new Vector3(0, -2f, 0);
        enemy.GetComponent<moveFoward>().speed = 0;
        Host.Hold(KeyCode.Mouse0);
        Host.Run(1f);
        Assert.True(enemy == null);
        Assert.InRange(Manager<ScoreManager>().GetTotalScore(), 100, 150);
    }
}
