/*
 * Checks small game helpers, each built from bare GameObjects: menu switches and button sounds,
 * the aiming pointer during pause, the cursor and mouse rotation, video playback, stats, the boss
 * name UI, part-circle drawing, interpolation curves, and mob appearance sounds. Time advances
 * through Host.Frame and Host.Run. Results come from component state or from AkSoundEngine.calls,
 * the recorded list of sound calls.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class HelperTests : SceneTest
{
    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    [Fact]
    public void Switches_show_their_panels_and_a_button_sounds_only_while_interactable()
    {
        new GameObject("GameManager");
        var p = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        var b = Make<Button>("Options Button");
        var sound = b.gameObject.AddComponent<ButtonSound>();
        var two = b.gameObject.AddComponent<SwitchOnClick>();
        var multi = b.gameObject.AddComponent<SwitchOnClickMulti>();
        (two.gameObject1, two.gameObject2, multi.gameObjects) = (p[0], p[1], p);
        b.onClick.AddListener(sound.Click);
        b.onClick.AddListener(two.switchActi);
        p[1].SetActive(false);
        bool[] Shown() => p.Select(g => g.activeSelf).ToArray();
        // The click toggles A and B whether or not the button is interactable, because Invoke
        // calls the listeners directly. The two recorded sounds come from the first, interactable
        // round of Click then Overlap.
        b.onClick.Invoke();
        sound.Overlap();
        Assert.Equal(new[] { false, true, true }, Shown());
        b.interactable = false;
        b.onClick.Invoke();
        sound.Overlap();
        Assert.Equal(new[] { true, false, true }, Shown());
        Assert.Equal(new[] { "PostTrigger Menu_Validation", "PostTrigger Menu_Switch" }, AkSoundEngine.calls);
        // activateSecond shows B and hides A, and activateFirst does the reverse.
        two.activateSecond();
        Assert.Equal(new[] { false, true, true }, Shown());
        two.activateFirst();
        Assert.Equal(new[] { true, false, true }, Shown());
        // switchActi(n) shows only the panel at index n. An index past the end hides them all.
        multi.switchActi(2);
        Assert.Equal(new[] { false, false, true }, Shown());
        multi.switchActi(3);
        Assert.DoesNotContain(true, Shown());
    }

    [Fact]
    public void The_aiming_pointer_hides_while_the_pause_menu_is_open()
    {
        StartLevel();
        var sprite = Find("GUI Mouse").GetComponent<SpriteRenderer>();
        // Each Escape needs one frame to take effect before the pointer sprite is checked.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(sprite.enabled);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(sprite.enabled);
    }

    [Fact]
    public void The_cursor_is_set_and_the_mouse_turns_an_object_within_its_limits()
    {
        var tex = new Texture2D(8, 8);
        Make<CursorSet>("Cursor").cursorTexture = tex;
        var rot = Make<RotationWithMouse>("Logo");
        // Five frames with Mouse X at 12 turn the logo to 5 degrees. After another 0.2 s the
        // target angle is capped at 10, and the shown angle trails between 8.9 and 10.
        Host.SetAxis("Mouse X", 12);
        for (int i = 0; i < 5; i++) Host.Frame();
        Assert.Same(tex, Cursor.texture);
        Assert.Equal(5f, rot.transform.eulerAngles.z, 3);
        Host.Run(0.2f);
        Assert.Equal(10f, rot.currentAngle);
        Assert.InRange(rot.transform.eulerAngles.z, 8.9f, 9.99f);
    }

    [Fact]
    public void A_video_plays_for_its_duration_then_turns_white()
    {
        var img = Make<RawImage>("Intro");
        // With a duration of 2, the material is still black at 1.9 s and white by 2.1 s.
        img.texture = new MovieTexture { duration = 2 };
        img.material.color = Color.black;
        img.gameObject.AddComponent<PlayVideo>();
        Host.Run(1.9f);
        Assert.Equal(Color.black, img.material.color);
        Host.Run(0.2f);
        Assert.Equal(Color.white, img.material.color);
    }

    [Fact]
    public void Stats_add_up_print_and_restart_on_each_load()
    {
        Text text = null;
        Host.RegisterScene("Stats", () =>
        {
            // A GameManager is made only when none exists, so a GameManager carried over a reload
            // is reused.
            if (Find("GameManager") == null) Make<StatManager>("GameManager").gameObject.AddComponent<PersistGameobject>();
            text = Make<Text>("Stats");
            text.gameObject.AddComponent<StatTestPrint>();
        });
        Host.LoadScene("Stats");
        Host.Frame();
        var stats = Manager<StatManager>();
        stats.AddStat("kills", 2);
        stats.AddStat("bombs", 1);
        // The two kills entries sum to 5, and keys print in the order first added.
        stats.AddStat("kills", 3);
        Host.Frame();
        Assert.Equal("Stats:\nkills: 5\nbombs: 1", text.text);
        // After the reload only the header prints, so the stats restarted.
        Host.LoadScene("Stats");
        Host.Frame();
        Assert.Equal("Stats:", text.text);
    }

    [Fact]
    public void The_boss_UI_shows_the_name_runes_in_their_colours_and_hides()
    {
        var ui = new GameObject("Boss UI");
        var name = Make<DisplayGameObjectOnCircle>("Boss Name");
        name.transform.parent = ui.transform;
        (name.entity, name.stepAngle) = (LevelScene.mark, 90);
        ui.SetActive(false);
        var display = Make<BossUIDisplay>("Hud");
        display.bossUI = ui;
        // Show with runes 2 and 0 activates the UI and colours the marks under Boss Name with
        // colours 2 and then 0.
        display.Show(new[] { 2, 0 });
        Host.Frame();
        Assert.True(ui.activeSelf);
        Assert.Equal(new[] { OutskirtsColor.colors[2][0], OutskirtsColor.colors[0][0] }, name.GetComponentsInChildren<SpriteRenderer>().Select(s => s.color));
        display.Hide();
        Assert.False(ui.activeSelf);
    }

    [Fact]
    public void A_part_circle_draws_its_loaded_arc_background_and_closed_border()
    {
        var lr = Make<LineRenderer>("Arc");
        var bg = Make<LineRenderer>("Background");
        var border = Make<LineRenderer>("Border");
        lr.gameObject.AddComponent<PolygonCollider2D>();
        var arc = lr.gameObject.AddComponent<GeneratePartCircleByCenter>();
        (arc.endAngle, arc.radius, arc.thickness, arc.loading) = (90, 2, 0.2f, 0.5f);
        (arc.BackgroundLine, arc.BorderLine, arc.setPolygonCollider) = (bg.gameObject, border.gameObject, true);
        Host.Frame();
        float Deg(LineRenderer l, int i) => Mathf.Atan2(l.GetPosition(i).y, l.GetPosition(i).x) * Mathf.Rad2Deg;
        Assert.Equal((22.5f, 67.5f), ((float)Math.Round(Deg(lr, 0), 3), (float)Math.Round(Deg(lr, lr.positionCount - 1), 3)));
        Assert.All(Enumerable.Range(0, lr.positionCount), i => Assert.Equal(2f, ((Vector2)lr.GetPosition(i)).magnitude, 3));
        Assert.Equal((0f, 90f), (Deg(bg, 0), (float)Math.Round(Deg(bg, bg.positionCount - 1), 3)));
        // The collider has two points per background vertex. The border has one more than twice as
        // many, its last equal to its first, which closes the outline.
        Assert.Equal(2 * bg.positionCount, arc.GetComponent<PolygonCollider2D>().points.Length);
        Assert.Equal(2 * bg.positionCount + 1, border.positionCount);
        Assert.Equal(border.GetPosition(0), border.GetPosition(border.positionCount - 1));
        // Turning isDraw off disables all three lines on the next frame.
        arc.isDraw = false;
        Host.Frame();
        Assert.False(lr.enabled || bg.enabled || border.enabled);
    }

    [Fact]
    public void The_interpolate_curves_map_game_time_onto_their_range()
    {
        Interpolate[] curves = { new LinearInterpolate(), new SquareInterpolate(), new TanHInterpolate(), new FastThenSlowInterpolate() };
        // Each curve goes from 10 to 20 over 1 s. After 30 frames the values are linear 15, square
        // 12.5, tanh 19.17 and fast-then-slow 18.75, and all are still running. After 61 frames
        // every curve has stopped, with linear at exactly 20.
        foreach (var c in curves) c.Init(10, 20, 1);
        void Run(int frames) { for (int i = 0; i < frames; i++) { Host.Frame(); foreach (var c in curves) c.Update(); } }
        Run(30);
        Assert.Equal(new[] { 15f, 12.5f, 19.17f, 18.75f }, curves.Select(c => (float)Math.Round(c.Get(), 2)));
        Assert.All(curves, c => Assert.True(c.IsRunning()));
        Run(31);
        Assert.All(curves, c => Assert.False(c.IsRunning()));
        Assert.Equal(20f, curves[0].Get());
    }

    [Fact]
    public void Mobs_sound_their_colour_once_on_appearing_and_stop_their_sounds_when_destroyed()
    {
        // Each mob is a ColorManager with a colour, plus the mob event component named by T.
        GameObject Mob<T>(int colour) where T : Component
        {
            var m = Make<ColorManager>(typeof(T).Name);
            m.actualIdColor = colour;
            return m.gameObject.AddComponent<T>().gameObject;
        }
        var circle = Mob<CircleMobEvent>(1);
        Mob<LosangeMobEvent>(2);
        Mob<CircleMobEvent>(3);
        Mob<LosangeMobEvent>(0);
        // Colours 1, 2 and 0 post Yellow, Cyan and Purple appearance events named by shape, once
        // each. Colour 3 posts nothing. Destroying the circle posts StopAll with its object name.
        Host.Run(0.5f);
        Object.Destroy(circle);
        Host.Frame();
        Assert.Equal(new[] { "PostEvent Play_Enemy_Circle_Yellow_Appearance", "PostEvent Play_Enemy_Losange_Cyan_Appearance",
            "PostEvent Play_Enemy_Losange_Purple_Appearance", "StopAll CircleMobEvent" }, AkSoundEngine.calls);
    }
}
