/*
 * One component serves four settings widgets, and its flags choose which. Start loads a saved
 * value into the attached Slider or Toggle, and the Change methods take the widget's value and
 * write it to PlayerPrefs. Sensitivity changes are also pushed straight into the InputManager on
 * GameManager, so they apply at once; mouse mode and tutorial skip are only stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeGameplaySetting : MonoBehaviour {

    public bool isMouseSlider;
    public bool isJoystickSlider;
    public bool isGameplayChange;
    public bool isTutorialSkip;
	// Use this for initialization
	void Start () {
        if (isMouseSlider)
        {
            // Sliders fall back to fixed defaults when nothing is saved, while the toggles below
            // keep their scene state in that case.
            if (PlayerPrefs.HasKey("MouseSensitivity"))
            {
                GetComponent<Slider>().value = PlayerPrefs.GetFloat("MouseSensitivity");
            }
            else
            {
                GetComponent<Slider>().value = 0.17f;
            }
        }
        if (isJoystickSlider)
        {
            if (PlayerPrefs.HasKey("JoystickSensitivity"))
            {
                GetComponent<Slider>().value = PlayerPrefs.GetFloat("JoystickSensitivity");
            }
            else
            {
                GetComponent<Slider>().value = 4f;
            }
        }
        if (isGameplayChange)
        {
            if (PlayerPrefs.HasKey("MouseInputType"))
            {
                // Any saved MouseInputType other than Down, such as Release, turns this toggle on;
                // ChangeMouseMode writes back the same mapping.
                if (PlayerPrefs.GetString("MouseInputType") == "Down")
                {
                    GetComponent<Toggle>().isOn = false;
                }
                else
                {
                    GetComponent<Toggle>().isOn = true;
                }

            }
        }
        if (isTutorialSkip)
        {
            if (PlayerPrefs.HasKey("SkipTuto"))
            {
                // Only a saved 1 turns the toggle on; 0 or any other number turns it off.
                if (PlayerPrefs.GetInt("SkipTuto") == 1)
                {
                    GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    GetComponent<Toggle>().isOn = false;
                }
            }
        }
	}

    public void ChangeMouseSensitivity(float val)
    {
        PlayerPrefs.SetFloat("MouseSensitivity", val);
        GameObject.Find("GameManager").GetComponent<InputManager>().speed = val;
    }

    public void ChangeJoystickSensitivity(float val)
    {
        PlayerPrefs.SetFloat("JoystickSensitivity", val);
        GameObject.Find("GameManager").GetComponent<InputManager>().speedKeyBoard = val;
    }

    public void ChangeMouseMode(bool val)
    {
        if (val == true)
        {
            PlayerPrefs.SetString("MouseInputType", "Release");

        }
        else
        {
            PlayerPrefs.SetString("MouseInputType", "Down");
        }
    }

    public void ChangeTutoSkip(bool val)
    {
        if (val == false)
        {
            PlayerPrefs.SetInt("SkipTuto", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SkipTuto", 1);
        }
    }
}
