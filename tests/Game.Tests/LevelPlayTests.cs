/*
 * Checks the player's level controls through simulated input: movement bounded by the ring under
 * mouse, joypad and bound keys, colour changes, the two firing modes, pausing, and the slow-motion
 * colour wheel. Me, Pos and Shots read the live scene each time they are used, so a value stored
 * before a step keeps its old reading. Preferences are written before or during a test to switch
 * modes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelPlayTests : SceneTest
{
    static ColorManager Me => Find("Player Controller").GetComponent<ColorManager>();
    static Vector3 Pos => Find("Player").transform.position;
    /// <summary>
    /// A negative colour, the default, matches shots of any colour.
    /// </summary>
    static ColorManager[] Shots(int c = -1) => Object.FindObjectsOfType<ColorManager>().Where(m => m.name == "Player Bullet(Clone)" && (c < 0 || m.actualIdColor == c)).ToArray();
    static Color Line(string n) => Find(n).GetComponent<LineRenderer>().startColor;

    [Fact]
    public void Level_play_moves_in_the_ring_turns_colour_fires_and_pauses()
    {
        QuietLevel();
        // Holding fire leaves slow motion: the time scale is 1 and colour 0 shots appear within
        // 0.1 s.
        Host.Hold(KeyCode.Mouse0);
        Host.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.NotEmpty(Shots(0));
        Host.SetAxis("Mouse X", 5);
        // A large mouse step is clamped to the ring's 4.35 radius.
        Host.Frame();
        Assert.Equal(4.35f, Pos.magnitude, 3);
        Host.SetAxis("Mouse X", 0);
        Host.Press(KeyCode.W);
        Host.Run(0.2f);
        Color c = OutskirtsColor.colors[1][0];
        Assert.Equal(1, Me.actualIdColor);
        Assert.Equal(c, Me.GetComponent<SpriteRenderer>().color);
        Assert.NotEmpty(Shots(1));
        Assert.Equal(c, Line("Circle Outer"));
        // The inner circle takes half of each colour channel of the outer one.
        Assert.Equal(new Color(c.r / 2, c.g / 2, c.b / 2), Line("Circle Inner"));
        // Holding Escape does nothing. The pause menu opens on release and stops time, so the shot
        // list is unchanged after 0.2 s.
        Host.Hold(KeyCode.Escape);
        Host.Frame();
        Assert.Null(Find("Menu Panel"));
        Host.Release(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("Menu Panel"));
        var old = Shots();
        Host.Run(0.2f);
        Assert.Equal(old, Shots());
        // A second press closes the menu, restores time, and new shots appear.
        Host.Press(KeyCode.Escape);
        Host.Run(0.1f);
        Assert.Null(Find("Menu Panel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(Shots(), s => !old.Contains(s));
    }

    [Fact]
    public void The_ring_bounds_the_mouse_and_the_joypad_which_stops_in_slow_motion()
    {
        QuietLevel();
        Host.Hold(KeyCode.Mouse0);
        Host.Frame();
        Host.SetAxis("Mouse Y", 0.5f);
        for (int i = 0; i < 3; i++) Host.Frame();
        Assert.Equal(-1.25f, Pos.y, 4);
        Host.SetAxis("Mouse Y", 0);
        Host.SetAxis("Horizontal Joy", 6);
        // The stick moves the player to about x 1.8 in half a second.
        Host.Run(0.5f);
        Assert.Equal(1.8f, Pos.x, 1);
        // An extreme stick value is clamped to the ring radius, as the mouse was.
        Host.SetAxis("Vertical Joy", -1000);
        Host.Frame();
        Assert.Equal(4.35f, Pos.magnitude, 3);
        // Releasing fire returns to slow motion, where the joypad no longer moves the player.
        Host.Release(KeyCode.Mouse0);
        Host.Frame();
        Vector3 p = Pos;
        Host.Run(0.1f);
        Assert.Equal(p, Pos);
    }

    [Fact]
    public void The_slow_motion_wheel_picks_the_colour_by_the_pointer_sector()
    {
        QuietLevel();
        Assert.Equal(0.1f, Time.timeScale);
        Assert.NotNull(Find("Gui"));
        Vector3 p = Pos;
        // Each step points the wheel: a tiny rightward step gives colour 0, right gives 2, up
        // gives 1 and left gives 0.
        foreach (var (x, y, c) in new[] { (0.1f, 0f, 0), (10f, 0f, 2), (0f, 10f, 1), (-10f, 0f, 0) })
        {
            Host.SetAxis("Mouse X", x);
            Host.SetAxis("Mouse Y", y);
            Host.Frame();
            Assert.Equal(c, Me.actualIdColor);
        }
        // The wheel's pointer line ends 1.35 from its origin, and the player stays put while
        // choosing.
        Assert.Equal(1.35f, Find("GUI Mouse").GetComponent<LineRenderer>().GetPosition(1).magnitude, 3);
        Assert.Equal(p, Pos);
    }

    [Fact]
    public void Down_mode_fires_while_held_and_Release_mode_on_release()
    {
        QuietLevel();
        // In the default Down mode nothing fires without the button, and the first shot appears on
        // the second held frame.
        Host.Run(0.05f);
        Assert.Empty(Shots());
        Host.Hold(KeyCode.Mouse0);
        Host.Frame();
        Assert.Empty(Shots());
        Host.Frame();
        Assert.Single(Shots());
        // In Release mode, holding keeps slow motion and the wheel with no shots. Releasing fires
        // one shot and restores normal time.
        PlayerPrefs.SetString("MouseInputType", "Release");
        foreach (var s in Shots()) Object.Destroy(s.gameObject);
        Host.Run(0.2f);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.NotNull(Find("Gui"));
        Assert.Empty(Shots());
        Host.Release(KeyCode.Mouse0);
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("Gui"));
        Assert.Single(Shots());
    }

    [Fact]
    public void Bound_keys_move_the_player_polar_around_the_centre_or_straight()
    {
        PlayerPrefs.SetInt("RightKey", (int)KeyCode.D);
        PlayerPrefs.SetInt("UpKey", (int)KeyCode.UpArrow);
        PlayerPrefs.SetString("KeyboardInputType", "Polar");
        QuietLevel();
        // Under Polar the right key turns the player around the centre, ending at radius 3.5 on
        // the positive x side.
        Host.Hold(KeyCode.Mouse0);
        Host.Hold(KeyCode.D);
        Host.Run(1f);
        Assert.Equal(3.5f, Pos.magnitude, 3);
        Assert.True(Pos.x > 0.5f);
        Host.Release(KeyCode.D);
        // Under Rect the up key moves straight up about 0.3 in half a second, with x unchanged.
        PlayerPrefs.SetString("KeyboardInputType", "Rect");
        Vector3 p = Pos;
        Host.Hold(KeyCode.UpArrow);
        Host.Run(0.5f);
        Assert.Equal(p.x, Pos.x, 3);
        Assert.Equal(p.y + 0.3f, Pos.y, 1);
    }
}
