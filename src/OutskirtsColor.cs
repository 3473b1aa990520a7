using UnityEngine;

/// <summary>
/// The game's palette. Groups 0 to 2 stand for purple, yellow and cyan and group 3 is white; the
/// first entry of a group is the colour in use. It starts as ComboBoxPopulateColor's Default
/// palette, which swaps in the others.
/// </summary>
public class OutskirtsColor {

    public static Color[][] colors = new Color[][] { new Color[] { GetColorByHex("#b302b5") }, new Color[] { GetColorByHex("#ffaa00") }, new Color[] { GetColorByHex("#10caff") }, new Color[] { GetColorByHex("#ffffff") } };

    /// <summary>
    /// Reads "#rrggbb" as an opaque colour: "#ffaa00" gives (1, 0.667, 0, 1).
    /// </summary>
    public static Color GetColorByHex(string hex)
    {
        float r = System.Convert.ToInt32(hex.Substring(1, 2), 16) / 255f;
        float g = System.Convert.ToInt32(hex.Substring(3, 2), 16) / 255f;
        float b = System.Convert.ToInt32(hex.Substring(5, 2), 16) / 255f;
        return new Color(r, g, b);
    }
}
