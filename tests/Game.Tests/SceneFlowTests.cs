/*
 * Registers builders for the menus, the score scene and the levels, then checks how buttons, fades
 * and the level manager move between them. Scenes.Register must run before any of these scenes
 * loads, which SceneFlowTests does in its constructor. Click fires a button's listeners directly.
 * Next waits for the fade to hand over to the new scene. The tests also check that one GameManager
 * object survives loads and which of its values carry over or reset.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus, the score scene and the levels the flow goes through, as the engine would load them.</summary>
public static class Scenes
{
    /// <summary>
    /// Level names handed to every GameManager the builders create.
    /// </summary>
    static readonly string[] L = { "0", "1", "2", "Score" };
    public static string Active => SceneManager.GetActiveScene().name;
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Each menu-like scene gets a camera with the glitch effect, the fade image and one button per
    /// name. Score also gets the name input panel, ten name and score rows, and the total text. A
    /// scene other than Menu makes a GameManager only when none survived from an earlier scene.
    /// </summary>
    static void Menu(string name, params string[] buttons) => Host.RegisterScene(name, () =>
    {
        // The Menu scene holds its own GameManager copy.
        if (name == "Menu" || GameObject.Find("GameManager") == null) LevelScene.GameManager(L);
        Add<Camera>("Main Camera").gameObject.AddComponent<Kino.AnalogGlitch>().tag = "MainCamera";
        Add<Image>("Fade Image").gameObject.AddComponent<FadeToBlack>();
        foreach (string b in buttons) Add<Button>(b);
        if (name != "Score") return;
        Transform panel = new GameObject("NameInputPanel").transform;
        Add<Button>("Button", panel);
        Add<InputField>("Input", panel);
        for (int i = 1; i <= 10; i++)
        {
            Transform row = new GameObject("Score " + i).transform;
            Add<Text>("Name Text", row);
            Add<Text>("Score Text", row);
        }
        Add<Text>("Total").gameObject.AddComponent<SetScoreGuiText>();
    });

    public static void Register()
    {
        Menu("Menu", "Challenge Button", "Credit Button", "Classic Button", "Play Button", "Exit Button");
        Menu("SecretMenu", "Level 2 Button", "Level 1 Button", "Boss 1 Button", "Boss 2 Button", "Boss 3 Button", "Menu Button");
        Menu("Challenge", "C1 Button", "Return Button");
        Menu("Score", "Menu Button", "Restart Button");
        Menu("Tuto");
        Menu("Credit");
        // Level scenes get the common level set-up, and level "1" is built through Level1 with
        // 1000.
        foreach (string s in new[] { "0", "2", "Boss1", "Boss2", "Boss3", "C1" }) Host.RegisterScene(s, () => LevelScene.Common(L));
        Host.RegisterScene("1", () => LevelScene.Level1(L, 1000));
    }

    public static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    /// <summary>Frames until another scene is loaded (at most 1.5 s), and its first frame.</summary>
    public static string Next()
    {
        GameObject fade = GameObject.Find("Fade Image");
        // Loading a scene replaces the fade image object, which ends the wait. The extra frame
        // runs the new scene once before its name is returned.
        for (int i = 0; i < 90 && GameObject.Find("Fade Image") == fade; i++) Host.Frame();
        Host.Frame();
        return Active;
    }
}

public class SceneFlowTests : SceneTest
{
    public SceneFlowTests() => Scenes.Register();

    /// <summary>
    /// Loads a scene, gives it one frame before clicking, then returns the scene Next ends on.
    /// </summary>
    static string Via(string scene, string button)
    {
        Host.LoadScene(scene);
        Host.Frame();
        Scenes.Click(button);
        return Scenes.Next();
    }

    [Fact]
    public void Menu_buttons_fade_to_black_then_load_their_scene()
    {
        Host.LoadScene("Menu");
        Host.Frame();
        Scenes.Click("Play Button");
        // Half a second into the fade the menu is still active and the fade image is about half
        // opaque. By 1.05 s the tutorial has loaded.
        Host.Run(0.5f);
        Assert.Equal("Menu", Scenes.Active);
        Assert.InRange(Find("Fade Image").GetComponent<Image>().color.a, 0.4f, 0.6f);
        Host.Run(0.55f);
        Assert.Equal("Tuto", Scenes.Active);
        Assert.Equal("Tuto", Via("Menu", "Classic Button"));
        Assert.Equal("Credit", Via("Menu", "Credit Button"));
        Assert.Equal("Challenge", Via("Menu", "Challenge Button"));
        // Exit only marks the application as quitting, and the menu stays active.
        Assert.False(Application.isQuitting);
        Assert.Equal("Menu", Via("Menu", "Exit Button"));
        Assert.True(Application.isQuitting);
        // With SkipTuto at 1, Classic goes straight to level "0".
        PlayerPrefs.SetInt("SkipTuto", 1);
        Assert.Equal("0", Via("Menu", "Classic Button"));
    }

    [Theory]
    [InlineData("SecretMenu", "Level 1 Button", "1")]
    [InlineData("SecretMenu", "Level 2 Button", "2")]
    [InlineData("SecretMenu", "Boss 1 Button", "Boss1")]
    [InlineData("SecretMenu", "Boss 2 Button", "Boss2")]
    [InlineData("SecretMenu", "Boss 3 Button", "Boss3")]
    [InlineData("SecretMenu", "Menu Button", "Menu")]
    [InlineData("Challenge", "C1 Button", "C1")]
    [InlineData("Challenge", "Return Button", "Menu")]
    [InlineData("Score", "Menu Button", "Menu")]
    [InlineData("Score", "Restart Button", "1")]
    public void Menu_scene_buttons_lead_to_their_scene(string scene, string button, string to)
    {
        Assert.Equal(to, Via(scene, button));
        // The first music event posted is the menu music, except when coming from the Challenge
        // scene.
        if (scene != "Challenge")
            Assert.Equal("PostEvent Play_Music_Menu", AkSoundEngine.calls.First(c => c.StartsWith("PostEvent Play_Music")));
    }

    [Fact]
    public void A_reload_keeps_the_score_while_the_managers_reset_and_a_reset_load_restarts_it()
    {
        StartLevel();
        Host.Hold(KeyCode.Mouse0);
        GameObject gm = Find("GameManager");
        var sm = Manager<ScoreManager>();
        sm.AddMultiplicator(2);
        sm.AddScore(100);
        long score = sm.playerScore;
        Manager<RessourceManager>().Add(0, 50);
        Manager<StatManager>().AddStat("Kill", 1);
        // A reload keeps the same GameManager and the score but resets the multiplicator to 1, the
        // bars, the stats and the started flag. The flag turns true again within 1.5 s.
        Manager<LevelManager>().ReloadLevel();
        Assert.Equal("1", Scenes.Next());
        Assert.Same(gm, Find("GameManager"));
        Assert.Equal((1L, score), (sm.multiplicator, sm.playerScore));
        Assert.All(Manager<RessourceManager>().ressource.Values, v => Assert.Equal(0, v));
        Assert.Empty(Manager<StatManager>().GetStat());
        Assert.False(Manager<InputManager>().isGameStarted);
        Host.Run(1.5f);
        Assert.True(Manager<InputManager>().isGameStarted);
        Manager<LevelManager>().LoadNextLevel();
        Assert.Equal("2", Scenes.Next());
        var change = Scenes.Add<ChangeLevelButton>("Change");
        // Moving to the score scene keeps the total, and its Restart button loads level "1" with
        // the total back at 0.
        change.ChangeLevel("Score");
        Assert.Equal("Score", Scenes.Next());
        Assert.Equal(score, sm.GetTotalScore());
        Scenes.Click("Restart Button");
        Assert.Equal("1", Scenes.Next());
        Assert.Equal(0, sm.GetTotalScore());
        sm.AddScore(100);
        // ChangeLevelReset zeroes the total even after new points.
        Scenes.Add<ChangeLevelButton>("Change").ChangeLevelReset("2");
        Assert.Equal("2", Scenes.Next());
        Assert.Equal(0, sm.GetTotalScore());
        Manager<LevelManager>().LoadMenuStart();
        Assert.Equal("Menu", Scenes.Next());
        // From the menu, the next level is "1".
        Manager<LevelManager>().LoadNextLevel();
        Assert.Equal("1", Scenes.Next());
    }

    [Fact]
    public void A_timed_change_fades_to_a_scene_whose_own_GameManager_copy_gives_way_to_the_persistent_one()
    {
        // The Menu builder always adds its own GameManager, so this first one is the one that must
        // be kept.
        Host.LoadScene("Menu");
        Host.Frame();
        GameObject gm = Find("GameManager");
        Host.LoadScene("Credit");
        // No GameManager of Credit's own was made, since one already survived.
        var timed = Scenes.Add<ChangeLevelAfterTime>("Timed");
        timed.timeBeforeFade = 1;
        timed.levelToLoad = "Menu";
        // With timeBeforeFade at 1, the scene is still Credit at 1.9 s and Menu by 2.1 s.
        Host.Run(1.9f);
        Assert.Equal("Credit", Scenes.Active);
        Host.Run(0.2f);
        Assert.Equal("Menu", Scenes.Active);
        // After Menu loads its own copy, only one LevelManager remains, and it sits on the
        // original GameManager.
        Assert.Same(gm, Assert.Single(Object.FindObjectsOfType<LevelManager>()).gameObject);
    }
}
