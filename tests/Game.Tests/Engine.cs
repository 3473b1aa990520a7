using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine with the example's prefabs made.</summary>
public abstract class SceneTest
{
    protected static readonly string[] Levels = { "0", "1", "2", "Score" };

    protected SceneTest()
    {
        Host.Reset();
        OutskirtsColor.colors = new Color[][] { new[] { OutskirtsColor.GetColorByHex("#b302b5") }, new[] { OutskirtsColor.GetColorByHex("#ffaa00") }, new[] { OutskirtsColor.GetColorByHex("#10caff") }, new[] { OutskirtsColor.GetColorByHex("#ffffff") } };
        LevelScene.MakePrefabs();
    }

    /// <summary>Level "1" loaded and its entrance played, so the game has started.</summary>
    protected static void StartLevel(float alarmTime = 1000f)
    {
        Host.RegisterScene("1", () => LevelScene.Level1(Levels, alarmTime));
        Host.LoadScene("1");
        Host.Run(1.5f);
    }

    /// <summary>Level "1" started with no waves and no enemies left.</summary>
    protected static void QuietLevel()
    {
        StartLevel();
        Object.Destroy(Find("Ennemy Generator"));
        foreach (var e in Object.FindObjectsOfType<CircleMobEvent>()) Object.Destroy(e.gameObject);
        Host.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Manager<T>() => GameObject.Find("GameManager").GetComponent<T>();
}
