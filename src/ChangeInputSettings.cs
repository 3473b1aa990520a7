/*
 * Keeps two input-mode toggles in step with PlayerPrefs strings. Start sets the attached Toggle
 * from the saved string, and the Change methods store the toggle state back. The mouse toggle is
 * on for Down or when nothing is saved; the keyboard toggle is on only for Polar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeInputSettings : MonoBehaviour {

    public bool isMouseMode;
    public bool isKeyboardMode;
	// Use this for initialization
	void Start () {
	    if (isMouseMode)
        {
            if (PlayerPrefs.HasKey("MouseInputType"))
            {
                if (PlayerPrefs.GetString("MouseInputType") == "Down")
                {
                    GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    GetComponent<Toggle>().isOn = false;
                }
            }
            else
            {
                GetComponent<Toggle>().isOn = true;
            }
        }
        if (isKeyboardMode)
        {
            if (PlayerPrefs.HasKey("KeyboardInputType"))
            {
                if (PlayerPrefs.GetString("KeyboardInputType") == "Polar")
                {
                    GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    GetComponent<Toggle>().isOn = false;
                }
            }
            else
            {
                GetComponent<Toggle>().isOn = false;
            }
        }
	}

    public void ChangeMouseMode(bool val)
    {
        // Here off stores Release and on stores Down, matching how Start reads the toggle.
        if (val == false)
        {
            PlayerPrefs.SetString("MouseInputType", "Release");
        }
        else
        {
            PlayerPrefs.SetString("MouseInputType", "Down");
        }
    }

    public void ChangeKeyboardMode(bool val)
    {
        if (val == false)
        {
            // Off stores Rect; Start treats any string other than Polar as off.
            PlayerPrefs.SetString("KeyboardInputType", "Rect");
        }
        else
        {
            PlayerPrefs.SetString("KeyboardInputType", "Polar");
        }
    }
}
