using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of its Image from startAlpha to endAlpha over duration seconds of game time;
/// mustFade is true while the fade runs. Set mustFade in the inspector to fade from the start.
/// </summary>
public class FadeToBlack : MonoBehaviour {

    public bool mustFade;
    public float startAlpha;
    public float endAlpha = 1f;
    public float duration = 1f;

    private LinearInterpolate li;

    // Use this for initialization
    void Start () {
        if (mustFade)
            StartFade();
    }

    // Update is called once per frame
    void Update () {
        if (mustFade)
        {
            li.Update();
            Color color = GetComponent<Image>().color;
            // Once the fade has ended, the end value is set exactly.
            color.a = li.IsRunning() ? li.Get() : endAlpha;
            GetComponent<Image>().color = color;
            mustFade = li.IsRunning();
        }
    }

    public void StartFade()
    {
        li = new LinearInterpolate();
        li.Init(startAlpha, endAlpha, duration);
        mustFade = true;
    }
}
