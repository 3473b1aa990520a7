/*
 * Plays a circle enemy's appearance sound once, on the first Update, choosing the event by colour
 * id 0, 1 or 2, and stops all sounds on the object when it is destroyed.
 */
using UnityEngine;

public class CircleMobEvent : MonoBehaviour {
    private bool isPlayed;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (!isPlayed)
        {
            int color = GetComponent<ColorManager>().actualIdColor;
            if(color == 0)
            {
                AkSoundEngine.PostEvent("Play_Enemy_Circle_Purple_Appearance", gameObject);
            }
            else if (color == 1)
            {
                AkSoundEngine.PostEvent("Play_Enemy_Circle_Yellow_Appearance", gameObject);
            }
            else if (color == 2)
            {
                AkSoundEngine.PostEvent("Play_Enemy_Circle_Cyan_Appearance", gameObject);
            }
            // Set for any id, so an id outside 0–2 stays silent for good.
            isPlayed = true;
        }
    }

    void OnDestroy()
    {
        AkSoundEngine.StopAll(gameObject);
    }
}
