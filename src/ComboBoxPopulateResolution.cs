using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Fills the Dropdown with Screen.resolutions from index j on, so option i is resolutions[i + j],
/// and applies the one picked.
/// </summary>
public class ComboBoxPopulateResolution : MonoBehaviour {

    public int j;

    private Dropdown dd;

    // Use this for initialization
    void Start () {
        List<Dropdown.OptionData> s = new List<Dropdown.OptionData>();
        int current = 0;
        for (int i = j; i < Screen.resolutions.Length; i++)
        {
            s.Add(new Dropdown.OptionData(Screen.resolutions[i].width + " x " + Screen.resolutions[i].height));
            if (Screen.resolutions[i].width == Screen.width && Screen.resolutions[i].height == Screen.height)
                current = i - j;
        }

        dd = GetComponent<Dropdown>();
        dd.options = s;
        // The current resolution is selected before the listener is added, so Start applies
        // nothing.
        dd.value = current;
        dd.onValueChanged.AddListener((int value) => { ChangeValue(dd); });
    }

    void ChangeValue(Dropdown target)
    {
        Resolution res = Screen.resolutions[target.value + j];
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
    }
}
