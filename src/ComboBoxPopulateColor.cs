/*
 * Fills a dropdown with four palette names and restores the saved choice from PlayerPrefs. On each
 * change it replaces the shared OutskirtsColor.colors palette and saves the index. Other scripts
 * read colours by index from that array, so every palette keeps the same four-entry shape.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ComboBoxPopulateColor : MonoBehaviour {
    private List<Dropdown.OptionData> s;

    private Dropdown dd;

    // Use this for initialization
    void Start () {
        s = new List<Dropdown.OptionData>();
        s.Add(new Dropdown.OptionData("Default"));
        s.Add(new Dropdown.OptionData("RGB"));
        s.Add(new Dropdown.OptionData("Tritanopia"));
        s.Add(new Dropdown.OptionData("Deuteranopia"));

        dd = GetComponent<Dropdown>();
        dd.options = s;
        // The listener is added before the saved value is assigned, so that assignment can apply
        // the palette through ChangeValue.
        dd.onValueChanged.AddListener((int value) => { ChangeValue(dd); });
        dd.value = PlayerPrefs.GetInt("CurrentColor",0);
	}

    void ChangeValue(Dropdown target)
    {
        // Indices follow the order of the options list: 3 is Deuteranopia, 2 is Tritanopia, 1 is
        // RGB, and any other value falls back to Default.
        if (target.value == 3)
        {
            // Entry 3 is the same in every palette; BombImpact treats colour id 3 as matching any
            // bomb.
            OutskirtsColor.colors = new Color[][] { new Color[] { OutskirtsColor.GetColorByHex("#0D04B2") }, new Color[] { OutskirtsColor.GetColorByHex("#32FF00") }, new Color[] { OutskirtsColor.GetColorByHex("#646464") }, new Color[] { OutskirtsColor.GetColorByHex("#ffffff") } };
        }
        else if (target.value == 2)
        {
            OutskirtsColor.colors = new Color[][] { new Color[] { OutskirtsColor.GetColorByHex("#AF0505") }, new Color[] { OutskirtsColor.GetColorByHex("#00FF36") }, new Color[] { OutskirtsColor.GetColorByHex("#646464") }, new Color[] { OutskirtsColor.GetColorByHex("#ffffff") } };
        }
        else if (target.value == 1)
        {
            OutskirtsColor.colors = new Color[][] { new Color[] { OutskirtsColor.GetColorByHex("#FF0000") }, new Color[] { OutskirtsColor.GetColorByHex("#00FF00") }, new Color[] { OutskirtsColor.GetColorByHex("#0000FF") }, new Color[] { OutskirtsColor.GetColorByHex("#ffffff") } };
        }
        else
        {
            OutskirtsColor.colors = new Color[][] { new Color[] { OutskirtsColor.GetColorByHex("#b302b5") }, new Color[] { OutskirtsColor.GetColorByHex("#ffaa00") }, new Color[] { OutskirtsColor.GetColorByHex("#10caff") }, new Color[] { OutskirtsColor.GetColorByHex("#ffffff") } };
        }
        PlayerPrefs.SetInt("CurrentColor", target.value);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
