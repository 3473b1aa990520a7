using UnityEngine;

/// <summary>
/// The object's colour id, an index into OutskirtsColor.colors. Its SpriteRenderer and
/// LineRenderer, whichever it has, take the first colour of that group.
/// </summary>
public class ColorManager : MonoBehaviour {

    public int actualIdColor;

    // Use this for initialization
    void Start () {
        // Callers often set actualIdColor right after Instantiate, before this runs.
        SetColor(actualIdColor);
    }

    public void SetColor(int id)
    {
        actualIdColor = id;
        Color col = OutskirtsColor.colors[id][0];
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
            sr.color = col;
        LineRenderer lr = GetComponent<LineRenderer>();
        if (lr != null)
            lr.SetColors(col, col);
    }
}
