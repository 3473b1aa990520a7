/*
 * Plays menu sounds on the GameManager object for button clicks and hovers, but only while the
 * attached Button is interactable, so disabled buttons stay silent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ButtonSound : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Click()
    {
        if (GetComponent<Button>().interactable)
        {
            AkSoundEngine.PostTrigger("Menu_Validation", GameObject.Find("GameManager"));
        }
    }

    public void Overlap()
    {
        if (GetComponent<Button>().interactable)
        {
            AkSoundEngine.PostTrigger("Menu_Switch", GameObject.Find("GameManager"));
        }
    }
}
