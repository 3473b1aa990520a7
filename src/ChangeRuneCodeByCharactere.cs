/*
 * Replaces the three rune placeholders in this Text with a bullet coloured by palette entries 0, 1
 * and 2. It runs once in Start, so a later palette change is not reflected.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

public class ChangeRuneCodeByCharactere : MonoBehaviour {
    // Use this for initialization
    void Start () {
        GetComponent<Text>().text = GetComponent<Text>().text.Replace("{RUNE_PURPLE}", "<color=#"+ColorUtility.ToHtmlStringRGB(OutskirtsColor.colors[0][0])+">•</color>");
        GetComponent<Text>().text = GetComponent<Text>().text.Replace("{RUNE_YELLOW}", "<color=#" + ColorUtility.ToHtmlStringRGB(OutskirtsColor.colors[1][0]) + ">•</color>");
        GetComponent<Text>().text = GetComponent<Text>().text.Replace("{RUNE_CYAN}", "<color=#" + ColorUtility.ToHtmlStringRGB(OutskirtsColor.colors[2][0]) + ">•</color>");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
