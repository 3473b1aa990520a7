// The start: plays level "1" as the engine would, with the player's input read from standard input,
// one command a line: hold KEY, release KEY, press KEY, axis NAME VALUE, wait SECONDS.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    static readonly string[] levels = { "0", "1", "2", "Score" };

    public static void Main()
    {
        Host.Reset();
        LevelScene.MakePrefabs();
        Host.RegisterScene("1", () => LevelScene.Level1(levels, 11f));
        // The run ends where the level hands on to a scene this example does not build.
        foreach (string other in new[] { "0", "2", "Score" })
            Host.RegisterScene(other, () =>
            {
                Console.WriteLine($"t={Time.time:F2} the level is over: the game now loads scene \"{other}\", which this example does not build");
                Environment.Exit(0);
            });
        Host.LoadScene("1");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                switch (words[0])
                {
                    case "hold": Host.Hold(Key(words[1])); break;
                    case "release": Host.Release(Key(words[1])); break;
                    case "press": Host.Press(Key(words[1])); break;
                    case "axis":
                        // The value is the last word; the name, which may hold spaces ("Mouse X"), is all between.
                        if (words.Length < 3) throw new FormatException();
                        Host.SetAxis(string.Join(" ", words, 1, words.Length - 2), float.Parse(words[^1], CultureInfo.InvariantCulture));
                        break;
                    case "wait":
                        // A frame in which time stands still (the pause menu) counts as frameStep.
                        float end = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture), still = 0;
                        while (Time.time + still < end - 1e-4f) { Host.Frame(); if (Time.deltaTime == 0) still += Host.frameStep; }
                        Status();
                        break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine($"cannot read \"{line}\": hold KEY, release KEY, press KEY, axis NAME VALUE or wait SECONDS");
            }
        }
        Status();
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    static void Status()
    {
        var score = GameObject.Find("GameManager").GetComponent<ScoreManager>();
        var bars = GameObject.Find("GameManager").GetComponent<RessourceManager>().ressource;
        GameObject player = GameObject.Find("Player Controller");
        GameObject boss = GameObject.Find("Boss 1(Clone)");
        GameObject panel = GameObject.Find("ScorePanel");
        GameObject menu = GameObject.Find("GameManager").GetComponent<InputManager>().escMenu;
        string shown = panel == null ? "none" : GameObject.Find("GameOverText") != null ? "Game Over" : "Level Cleared";
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} score={1} x{2} bars={3} colour={4} player={5} enemies={6} boss={7} panel={8} pause={9}",
            Time.time, score.GetTotalScore(), score.multiplicator,
            bars == null ? "-" : string.Join("/", Enumerable.Range(0, 3).Select(i => bars[OutskirtsColor.colors[i][0]])),
            player == null ? "dead" : player.GetComponent<ColorManager>().actualIdColor.ToString(),
            player == null ? "-" : player.transform.position.ToString(),
            UnityEngine.Object.FindObjectsOfType<CircleMobEvent>().Length,
            boss == null ? "none" : boss.GetComponent<LifeManager>().getCurrentLife().ToString(CultureInfo.InvariantCulture),
            shown,
            menu != null && menu.activeSelf ? "open" : "closed"));
    }
}
