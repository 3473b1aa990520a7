/*
 * Plays a timed camera shake with Kino.AnalogGlitch effects. Other code sets shake to a duration.
 * While it is positive, each fixed step moves the main camera to a random point within shakeAmount
 * of the origin, applies the glitch values and runs the timer down. When it is done, position,
 * effects and settings are all reset.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

    public float shake;

    public bool isShaking = true;
    public bool isColorDrift = true;
    public bool isGlitchy = true;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    public float colorDrift = 0.1f;
    public float scanLineJitter = 0.25f;
    // Update is called once per frame
    void FixedUpdate ()
    {
        if (shake > 0)
        {
            if (isShaking)
            {
                Vector3 newPos = Random.insideUnitSphere * (shakeAmount);
                // The depth is pinned at -10 so only x and y jitter.
                newPos.z = -10;
                Camera.main.transform.localPosition = newPos;
            }

            // Example: shake 0.5 with decreaseFactor 1 lasts about 0.5 s of fixed steps.
            shake -= Time.fixedDeltaTime * decreaseFactor;

            if (isColorDrift)
            {
                Camera.main.GetComponent<Kino.AnalogGlitch>().colorDrift = colorDrift;
            }

            if (isGlitchy)
            {
                Camera.main.GetComponent<Kino.AnalogGlitch>().scanLineJitter = scanLineJitter;
            }
        }
        else
        {
            shake = 0f;
            Camera.main.transform.localPosition = new Vector3(0, 0, -10);
            Camera.main.GetComponent<Kino.AnalogGlitch>().scanLineJitter = 0f;
            Camera.main.GetComponent<Kino.AnalogGlitch>().colorDrift = 0f;

            //camera params
            shakeAmount = 0.2f;
            isShaking = true;
            isColorDrift = true;
            isGlitchy = true;
        }
    }
}
