/*
 * Releases the stored resources as a ring of bombs. BombLaunch spawns one bomb per slot whose
 * colour resource is non-zero, and sizes and arms it from that resource. It then drives camera and
 * sound effects from the largest bomb and resets the resources. The shake field is only a running
 * maximum within one call.
 */
using UnityEngine;

public class BombManager : MonoBehaviour {
    private RessourceManager rm;
    public GameObject bomb;
    private float shake;
    public float endMaxScale = 4.0f;
    public float endMinScale = 1.5f;

    // Use this for initialization
    void Start () {
        rm = GameObject.Find("GameManager").GetComponent<RessourceManager>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void BombLaunch()
    {
        int j = 0;
        shake = 0;
        // The angle advances by 2π/9, so the loop runs nine times (j = 0..8) and each of the three
        // colours gets three slots. Rounding to five places keeps float error at 2π from allowing
        // a tenth pass.
        for (float i = 0; System.Math.Round(i, 5) < System.Math.Round(Mathf.PI * 2, 5); i += Mathf.PI / 4.5f)
        {
            if (rm.ressource[OutskirtsColor.colors[j % 3][0]] != 0)
            {
                GameObject newBomb = Instantiate(bomb);
                float shakeCandidate = 0;
                newBomb.GetComponent<ColorManager>().actualIdColor = j % 3;
                // endScale interpolates between endMinScale and endMaxScale by the fill ratio;
                // with the defaults and a resource of 50 out of 100, 1.5 + 2.5 × 0.5 = 2.75.
                newBomb.GetComponent<DrawCircle>().endScale = endMinScale + ((endMaxScale - endMinScale) * (float)rm.ressource[OutskirtsColor.colors[j % 3][0]] / (float)rm.maxResource);
                Vector3 position = transform.position;
                // Bombs sit 0.5 units from the centre, with the cosine added to y and the sine
                // added to x.
                float x1 = 0.5f * Mathf.Cos(i);
                float y1 = 0.5f * Mathf.Sin(i);
                position.y = position.y + x1;
                position.x = position.x + y1;
                newBomb.transform.position = position;
                newBomb.GetComponent<BombImpact>().damage = rm.ressource[OutskirtsColor.colors[j % 3][0]]/3;
                // The shake candidate is endScale / stepScale × 0.2; only this launch's largest is kept.
                shakeCandidate = (newBomb.GetComponent<DrawCircle>().endScale / newBomb.GetComponent<DrawCircle>().stepScale) * 0.2f;
                if (shakeCandidate > shake)
                {
                    shake = shakeCandidate;
                }
                // Each colour reports its fill, scaled to 0–100, to its own sound parameter.
                if (j % 3 == 0)
                {
                    AkSoundEngine.SetRTPCValue("Unleash_Bar_Purple", (float)rm.ressource[OutskirtsColor.colors[j % 3][0]] / (float)rm.maxResource * 100);
                }
                else if (j % 3 == 1)
                {
                    AkSoundEngine.SetRTPCValue("Unleash_Bar_Yellow", (float)rm.ressource[OutskirtsColor.colors[j % 3][0]] / (float)rm.maxResource * 100);
                }
                else
                {
                    AkSoundEngine.SetRTPCValue("Unleash_Bar_Cyan", (float)rm.ressource[OutskirtsColor.colors[j % 3][0]] / (float)rm.maxResource * 100);
                }
            }
            j++;
        }
        // Screen effects and the unleash trigger fire only if at least one colour had resources;
        // the reset, the bar-off event and the redraw run regardless.
        if (rm.ressource[OutskirtsColor.colors[0][0]] != 0 || rm.ressource[OutskirtsColor.colors[1][0]] != 0 || rm.ressource[OutskirtsColor.colors[2][0]] != 0)
        {
            GameObject.Find("GameManager").GetComponent<CameraManager>().shake = shake / 3;
            GameObject.Find("GameManager").GetComponent<CameraManager>().scanLineJitter = 0.25f;
            GameObject.Find("GameManager").GetComponent<CameraManager>().colorDrift = 0.1f;
            GameObject.Find("GameManager").GetComponent<CameraManager>().isShaking = true;
            GameObject.Find("GameManager").GetComponent<CameraManager>().isColorDrift = true;
            GameObject.Find("GameManager").GetComponent<CameraManager>().isGlitchy = true;
            // Any colour above half full selects the Unleash trigger instead of Unleash_Low.
            if (((float)rm.ressource[OutskirtsColor.colors[0][0]] / (float)rm.maxResource > 0.5f) || ((float)rm.ressource[OutskirtsColor.colors[1][0]] / (float)rm.maxResource > 0.5f) || ((float)rm.ressource[OutskirtsColor.colors[2][0]] / (float)rm.maxResource > 0.5f))
            {
                AkSoundEngine.PostTrigger("Unleash", GameObject.Find("GameManager"));
            }
            else
            {
                AkSoundEngine.PostTrigger("Unleash_Low", GameObject.Find("GameManager"));
            }
        }
        rm.Reset();
        AkSoundEngine.PostEvent("Full_All_Bars_OFF", gameObject);
        rm.SendMessage("Draw", SendMessageOptions.DontRequireReceiver);
    }
}
