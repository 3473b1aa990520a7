/*
 * Checks the menu's option widgets: audio sliders, key rebinding, gameplay and input toggles,
 * video settings and the colour palette. Each test writes preferences first, then calls Menu,
 * whose build callback adds the widgets before the scene's first frame. The asserts compare what
 * the widgets restored with what a change writes back to the preferences, the engine settings or
 * the running managers. W puts a UI widget and its settings component on one new object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
    // The menu with its options: the GameManager, the EventSystem, a camera, the menu buttons and the widgets build makes.
    static void Menu(System.Action build)
    {
        Host.RegisterScene("Menu", () =>
        {
            LevelScene.GameManager(Levels);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<Kino.AnalogGlitch>();
            foreach (string b in new[] { "Challenge", "Credit", "Classic", "Play", "Exit" }) new GameObject(b + " Button").AddComponent<Button>();
            build();
        });
        // Restored values must already show after this one frame.
        Host.LoadScene("Menu");
        Host.Frame();
    }

    /// <summary>
    /// Adds the widget type, then the settings type, and returns the settings component; callers
    /// reach the widget through GetComponent.
    /// </summary>
    static S W<C, S>(string name) where C : Component where S : Component
    {
        var go = new GameObject(name);
        go.AddComponent<C>();
        return go.AddComponent<S>();
    }

    [Fact]
    public void Audio_sliders_restore_and_save_levels_and_the_music_level_is_applied()
    {
        PlayerPrefs.SetFloat("MusicLevel", 0.3f);
        Slider music = null, effect = null;
        Menu(() =>
        {
            var m = W<Slider, ChangeAudioSettings>("Music"); m.isMusicSlider = true;
            // The tests wire each widget's change listener to its settings method themselves.
            music = m.GetComponent<Slider>(); music.onValueChanged.AddListener(m.ChangeMusicLevel);
            var e = W<Slider, ChangeAudioSettings>("Effects"); e.isEffectSlider = true;
            effect = e.GetComponent<Slider>(); effect.value = 0.9f; effect.onValueChanged.AddListener(e.ChangeEffectLevel);
        });
        // The music slider takes the saved 0.3, while the effect slider keeps the 0.9 set during
        // build. The saved music level is also sent to the sound engine.
        Assert.Equal((0.3f, 0.9f), (music.value, effect.value));
        Assert.Contains("SetRTPCValue Music_Volume 0.3", AkSoundEngine.calls);
        music.value = 0.8f;
        effect.value = 0.2f;
        // Moving the sliders saves both levels and sends the new music volume.
        Assert.Equal((0.8f, 0.2f), (PlayerPrefs.GetFloat("MusicLevel"), PlayerPrefs.GetFloat("EffectLevel")));
        Assert.Equal("SetRTPCValue Music_Volume 0.8", AkSoundEngine.calls.Last());
    }

    [Fact]
    public void A_rebind_takes_the_next_key_Escape_clears_a_taken_key_leaves_None_and_the_game_uses_it()
    {
        var k = new ChangeControlKey[3];
        Menu(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                k[i] = W<Button, ChangeControlKey>("Color" + i);
                // Each button edits the preference named by Key, and the three start with Q, W and
                // E.
                k[i].Key = "Color" + i + "Key";
                new GameObject("Text").AddComponent<Text>().transform.parent = k[i].transform;
                k[i].GetComponent<Button>().onClick.AddListener(k[i].ChangeKey);
            }
            // Each button knows the other two so it can disable them while waiting and clear a key
            // one of them holds.
            foreach (var c in k) c.AnotherControlsButton = k.Where(o => o != c).Select(o => o.gameObject).ToArray();
        });
        string Labels() => string.Join(" ", k.Select(c => c.GetComponentInChildren<Text>().text));
        var es = Find("EventSystem").GetComponent<EventSystem>();
        Assert.Equal("Q W E", Labels());
        // Escape during a rebind leaves None, and the InputManager sees it at once.
        k[1].ChangeKey();
        Host.Press(KeyCode.Escape);
        Assert.Equal("Q None E", Labels());
        Assert.Equal(KeyCode.None, Manager<InputManager>().configInput["Color1"]);
        k[2].GetComponent<Button>().onClick.Invoke();
        // While the prompt shows, the other buttons and the EventSystem are disabled.
        Host.Frame();
        Assert.Equal("Q None Press new key ...", Labels());
        Assert.False(k[0].GetComponent<Button>().interactable || es.enabled);
        // Q belonged to the first button, so taking it clears that binding. KeyCode.None is stored
        // as 0.
        Host.Press(KeyCode.Q);
        Assert.Equal("None None Q", Labels());
        Assert.Equal((0, 0, (int)KeyCode.Q), (PlayerPrefs.GetInt("Color0Key"), PlayerPrefs.GetInt("Color1Key"), PlayerPrefs.GetInt("Color2Key")));
        Assert.True(es.enabled);
        // In the level, E and W no longer change colour, while Q selects colour 2.
        StartLevel();
        var colour = Find("Player Controller").GetComponent<ColorManager>();
        Host.Press(KeyCode.E);
        Host.Press(KeyCode.W);
        Assert.Equal(0, colour.actualIdColor);
        Host.Press(KeyCode.Q);
        Assert.Equal(2, colour.actualIdColor);
    }

    [Fact]
    public void Gameplay_and_input_toggles_restore_and_save_their_opposite_meanings()
    {
        PlayerPrefs.SetString("MouseInputType", "Down");
        PlayerPrefs.SetInt("SkipTuto", 1);
        PlayerPrefs.SetString("KeyboardInputType", "Polar");
        ChangeGameplaySetting release = null, tuto = null, mouse = null;
        ChangeInputSettings down = null, polar = null;
        Menu(() =>
        {
            release = W<Toggle, ChangeGameplaySetting>("Release"); release.isGameplayChange = true;
            tuto = W<Toggle, ChangeGameplaySetting>("Tuto"); tuto.isTutorialSkip = true;
            mouse = W<Slider, ChangeGameplaySetting>("Mouse"); mouse.isMouseSlider = true;
            mouse.GetComponent<Slider>().onValueChanged.AddListener(mouse.ChangeMouseSensitivity);
            down = W<Toggle, ChangeInputSettings>("Down"); down.isMouseMode = true;
            polar = W<Toggle, ChangeInputSettings>("Polar"); polar.isKeyboardMode = true;
        });
        Toggle T(Component c) => c.GetComponent<Toggle>();
        // The saved mode is Down, so Release shows off and Down on; Polar and the tutorial skip
        // also show on.
        Assert.Equal((false, true, true, true), (T(release).isOn, T(down).isOn, T(polar).isOn, T(tuto).isOn));
        Assert.Equal(0.17f, Manager<InputManager>().speed);
        mouse.GetComponent<Slider>().value = 0.5f;
        // The sensitivity slider sets the InputManager speed and saves it.
        Assert.Equal((0.5f, 0.5f), (Manager<InputManager>().speed, PlayerPrefs.GetFloat("MouseSensitivity")));
        // Turning Down off saves Release and turning Release off saves Down, so the two toggles
        // store opposite values.
        down.ChangeMouseMode(false);
        Assert.Equal("Release", PlayerPrefs.GetString("MouseInputType"));
        release.ChangeMouseMode(false);
        Assert.Equal("Down", PlayerPrefs.GetString("MouseInputType"));
        polar.ChangeKeyboardMode(false);
        tuto.ChangeTutoSkip(false);
        // Polar off saves Rect, and the tutorial toggle off saves 0.
        Assert.Equal(("Rect", 0), (PlayerPrefs.GetString("KeyboardInputType"), PlayerPrefs.GetInt("SkipTuto")));
    }

    [Fact]
    public void Video_settings_restore_vsync_and_apply_the_resolution_and_fullscreen()
    {
        PlayerPrefs.SetInt("VSync", 0);
        Dropdown res = null;
        Toggle full = null, vsync = null;
        Menu(() =>
        {
            res = W<Dropdown, ComboBoxPopulateResolution>("Resolution").GetComponent<Dropdown>();
            res.GetComponent<ComboBoxPopulateResolution>().j = 2;
            var f = W<Toggle, ChangeVideoSettings>("Fullscreen"); f.isFullscreen = true;
            full = f.GetComponent<Toggle>(); full.onValueChanged.AddListener(f.SetFullscreen);
            var v = W<Toggle, ChangeVideoSettings>("VSync"); v.isVSync = true;
            vsync = v.GetComponent<Toggle>(); vsync.onValueChanged.AddListener(v.SetVSync);
        });
        // Four resolutions are listed with the last selected, fullscreen on, and vertical sync off
        // as saved.
        Assert.Equal(new[] { "1280 x 720", "1366 x 768", "1600 x 900", "1920 x 1080" }, res.options.Select(o => o.text));
        Assert.Equal((3, true, false, 0), (res.value, full.isOn, vsync.isOn, QualitySettings.vSyncCount));
        // Index 1 applies 1366 by 768 at the current fullscreen state, and turning fullscreen off
        // keeps that size.
        res.value = 1;
        Assert.Equal((1366, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
        full.isOn = false;
        Assert.Equal((1366, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
        vsync.isOn = true;
        // Turning vertical sync on saves 1 and sets the sync count to 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("VSync"), QualitySettings.vSyncCount));
    }

    [Fact]
    public void A_palette_is_restored_from_prefs_tints_the_runes_and_a_new_one_is_saved_and_played()
    {
        PlayerPrefs.SetInt("CurrentColor", 2);
        Dropdown dd = null;
        Text rune = null;
        Menu(() =>
        {
            dd = W<Dropdown, ComboBoxPopulateColor>("Colors").GetComponent<Dropdown>();
            rune = W<Text, ChangeRuneCodeByCharactere>("Runes").GetComponent<Text>();
            // Each rune placeholder becomes a dot tinted from the saved palette 2.
            rune.text = "{RUNE_PURPLE}-{RUNE_YELLOW}-{RUNE_CYAN}";
        });
        Assert.Equal("<color=#AF0505>•</color>-<color=#00FF36>•</color>-<color=#646464>•</color>", rune.text);
        dd.value = 1;
        // Choosing entry 1 saves it, and the next level shows the player in red.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentColor"));
        StartLevel();
        Assert.Equal(Color.red, Find("Player Controller").GetComponent<SpriteRenderer>().color);
    }
}
