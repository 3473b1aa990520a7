/*
 * Checks Space, which releases the bars as bombs. The tests cover bomb count, size and damage by
 * bar level, camera shake and glitch, sound events, and that each bomb colour hurts matching and
 * white targets. Unleash presses Space, asserts that no bomb exists before a frame runs, then runs
 * one frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnleashTests : SceneTest
{
    static RessourceManager Bars => Manager<RessourceManager>();
    static BombImpact[] Bombs => Object.FindObjectsOfType<BombImpact>();

    static void Unleash()
    {
        Host.Press(KeyCode.Space);
        Assert.Empty(Bombs);
        Host.Frame();
    }

    [Fact]
    public void Unleash_sizes_bombs_by_the_bars_shakes_and_glitches_the_camera_and_empties_the_bars()
    {
        QuietLevel();
        var cam = Camera.main;
        var glitch = cam.GetComponent<Kino.AnalogGlitch>();
        Vector3 rest = new Vector3(0, 0, -10);
        // With empty bars no bomb appears and the camera stays at rest.
        Unleash();
        Host.Run(0.05f);
        Assert.Empty(Bombs);
        Assert.Equal(rest, cam.transform.position);
        Bars.Add(0, 100);
        Bars.Add(1, 50);
        Unleash();
        float shake = Manager<CameraManager>().shake;
        var bombs = Bombs;
        Assert.Equal(6, bombs.Length);
        // Each filled bar gives three bombs of its colour. A full bar gives scale 4 and damage 33,
        // and a half bar gives 2.75 and 16.
        foreach (var (c, scale, dmg) in new[] { (0, 4f, 33f), (1, 2.75f, 16f) })
            Assert.Equal(3, bombs.Count(b => b.GetComponent<ColorManager>().actualIdColor == c && b.damage == dmg && b.GetComponent<DrawCircle>().endScale == scale));
        Assert.Contains("PostTrigger Unleash", AkSoundEngine.calls);
        Assert.Equal(0, Bars.ressource.Values.Sum());
        Assert.Equal(0, Find("Part Circle Green").GetComponent<GeneratePartCircle>().loading);
        // The camera leaves its rest position and the glitch rises. After 1.5 s the bombs are gone
        // and both return to rest.
        Host.Run(0.02f);
        Assert.NotEqual(rest, cam.transform.position);
        Assert.Equal(0.25f, glitch.scanLineJitter);
        Assert.Equal(0.1f, glitch.colorDrift);
        Host.Run(1.5f);
        Assert.Empty(Bombs);
        Assert.Equal(rest, cam.transform.position);
        Assert.Equal(0, glitch.scanLineJitter + glitch.colorDrift);
        Bars.Add(1, 5);
        Unleash();
        // 5 in one bar gives scale 1.625, so the shake is the earlier full-bar shake times 1.625 /
        // 4.
        Assert.Equal(shake * 1.625f / 4f, Manager<CameraManager>().shake, 4);
        Bars.Add(0, 100);
        Bars.Add(1, 100);
        Bars.Add(2, 95);
        // The bar that reaches 100 last posts the all-bars-full event.
        Bars.Add(2, 5);
        Assert.Equal("PostEvent Full_All_Bars", AkSoundEngine.calls.Last());
    }

    [Fact]
    public void A_bomb_hits_each_target_of_its_colour_or_white_once()
    {
        QuietLevel();
        Vector3 p = Find("Player Controller").transform.position;
        // Still targets of colours 0, 1 and white (3) stand 1.2 apart above the player, each with
        // 1000 life.
        var lives = new[] { 0, 1, 3 }.Select((c, i) =>
        {
            GameObject m = Object.Instantiate(LevelScene.enemy);
            m.transform.position = p + new Vector3(1.2f * i - 1.2f, 1.5f, 0);
            m.GetComponent<ColorManager>().actualIdColor = c;
            m.GetComponent<moveFoward>().speed = 0;
            var l = m.GetComponent<LifeManager>();
            l.maxLife = 1000;
            return l;
        }).ToArray();
        Bars.Add(0, 90);
        Unleash();
        Host.Run(1.5f);
        // The colour 0 and white targets each lose 90 in total, and the colour 1 target is
        // untouched.
        Assert.Equal(new[] { 910f, 1000f, 910f }, lives.Select(l => l.getCurrentLife()));
    }
}
