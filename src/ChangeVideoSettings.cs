/*
 * Backs the fullscreen and VSync toggles, chosen by flags. Fullscreen mirrors Screen.fullScreen.
 * VSync is read from PlayerPrefs, on by default, and applied in Start, so the stored choice takes
 * effect when this toggle loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVideoSettings : MonoBehaviour {

    public bool isFullscreen;
    public bool isVSync;

	// Use this for initialization
	void Start () {
	    if (isFullscreen)
        {
            GetComponent<Toggle>().isOn = Screen.fullScreen;
        }
        if (isVSync)
        {
            int val = PlayerPrefs.GetInt("VSync", 1);
            if (val == 1)
            {
                GetComponent<Toggle>().isOn = true;
                QualitySettings.vSyncCount = 1;
            }
            else
            {
                GetComponent<Toggle>().isOn = false;
                QualitySettings.vSyncCount = 0;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetFullscreen(bool val)
    {
        if (val == Screen.fullScreen)
            return;

        Screen.fullScreen = val;
        GameObject go = GameObject.Find("Resolution");
        // The Screen.resolutions index is the dropdown choice plus the offset j from
        // ComboBoxPopulateResolution; dropdown entry 2 with j of 3 uses resolutions[5].
        int res = go.GetComponentInChildren<Dropdown>().value;
        int j = go.GetComponentInChildren<ComboBoxPopulateResolution>().j;
        Screen.SetResolution(Screen.resolutions[res + j].width, Screen.resolutions[res + j].height, val);
    }

    public void SetVSync(bool val)
    {
        if (val == true)
        {
            PlayerPrefs.SetInt("VSync", 1);
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            PlayerPrefs.SetInt("VSync", 0);
            QualitySettings.vSyncCount = 0;
        }   
    }
}
