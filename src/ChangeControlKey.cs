/*
 * Lets one UI button rebind the action whose PlayerPrefs name is in Key. Start shows the saved key
 * code, or writes a default first if none is saved. ChangeKey puts the button into capture mode.
 * Update then waits for the next key down, saves it, clears any other action in the fixed name
 * list that held the same key, and tells the InputManager on GameManager to reload. While one
 * button is capturing, its siblings in AnotherControlsButton make themselves non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class ChangeControlKey : MonoBehaviour {

    public string Key;
    public GameObject[] AnotherControlsButton;
    public bool isFocus = false;
    EventSystem es;

    /// <summary>
    /// The full set of action names checked for clashes; a clash is cleared only for a name that is
    /// in this list.
    /// </summary>
    string[] allControlKeyString = new string[] { "UpKey", "DownKey", "LeftKey", "RightKey", "Color0Key", "Color1Key", "Color2Key", "BombKey", "ShootKey" };
	// Use this for initialization
	void Start () {
        es = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        KeyCode key = KeyCode.None;
        // -1 is only the fallback for a missing entry. A cleared binding is saved as KeyCode.None
        // (0), so it stays cleared instead of getting its default back.
        if (PlayerPrefs.GetInt(Key, -1) == -1)
        {
            // Only Color0, Color1, Color2, Bomb and Shoot get defaults, and Color0 and Color1
            // depend on whether CurrentTranslation is French. Any other name, such as a direction
            // key, is saved as KeyCode.None.
            if (Key == "Color0Key")
            {
                if (PlayerPrefs.GetString("CurrentTranslation") == "French")
                    key = KeyCode.A;
                else
                    key = KeyCode.Q;
            }
            if (Key == "Color1Key")
            {
                if (PlayerPrefs.GetString("CurrentTranslation") == "French")
                    key = KeyCode.Z;
                else
                    key = KeyCode.W;
            }
            if (Key == "Color2Key")
                key = KeyCode.E;
            if (Key == "BombKey")
                key = KeyCode.Space;
            if (Key == "ShootKey")
                key = KeyCode.Mouse0;

            PlayerPrefs.SetInt(Key, (int)key);
        }
        else
        {
            key = (KeyCode)PlayerPrefs.GetInt(Key, -1);
        }
        
        GetComponentInChildren<Text>().text = key.ToString();
	}
	
	// Update is called once per frame
	void Update () {
        if (isFocus)
        {
            foreach (KeyCode kcode in Enum.GetValues(typeof(KeyCode)))
            {
                // Escape never binds: it saves KeyCode.None for this action and ends capture. Both
                // Windows keys are skipped, so they neither bind nor end capture.
                if (kcode == KeyCode.Escape)
                {
                    if (Input.GetKeyDown(kcode))
                    {
                        GetComponentInChildren<Text>().text = KeyCode.None.ToString();
                        PlayerPrefs.SetInt(Key, (int)KeyCode.None);
                        GameObject.Find("GameManager").GetComponent<InputManager>().UpdateKeys();
                        isFocus = false;
                        es.enabled = true;
                    }
                }
                else if (kcode != KeyCode.LeftWindows && kcode != KeyCode.RightWindows)
                {
                    if (Input.GetKeyDown(kcode))
                    {
                        GetComponentInChildren<Text>().text = kcode.ToString();

                        // A clash is found by reading each other action's saved code. With Shoot
                        // on Mouse0, binding Mouse0 here saves Shoot as None and, if Shoot's
                        // button is in AnotherControlsButton, relabels it None.
                        foreach (string key in allControlKeyString)
                        {
                            if (key != Key)
                            {
                                int keycode = PlayerPrefs.GetInt(key, -1);
                                if (keycode != -1 && keycode == (int)kcode)
                                {
                                    PlayerPrefs.SetInt(key, (int)KeyCode.None);
                                    foreach (GameObject go in AnotherControlsButton)
                                    {
                                        if (go.GetComponent<ChangeControlKey>().Key == key)
                                        {
                                            go.GetComponentInChildren<Text>().text = KeyCode.None.ToString();
                                        }
                                    }
                                }
                            }
                        }

                        PlayerPrefs.SetInt(Key, (int)kcode);
                        // InputManager reloads after the PlayerPrefs writes, so it sees the
                        // cleared clash as well as the new key.
                        GameObject.Find("GameManager").GetComponent<InputManager>().UpdateKeys();
                        isFocus = false;
                        es.enabled = true;
                    }
                }
            }
        }
        else
        {
            // When not capturing, this button stays locked while any listed sibling is capturing,
            // so only one button waits for a key at a time.
            bool isFocusOnOtherButton = false;
            foreach(GameObject go in AnotherControlsButton)
            {
                if (go.GetComponent<ChangeControlKey>().isFocus)
                    isFocusOnOtherButton = true;
            }

            if (isFocusOnOtherButton)
                GetComponent<Button>().interactable = false;
            else
                GetComponent<Button>().interactable = true;

        }
		
	}

    public void ChangeKey()
    {
        isFocus = true;
        GetComponent<Button>().interactable = false;
        // The EventSystem is off during capture so the pressed key does not also navigate or
        // submit in the menu. Both exit paths in Update turn it back on.
        es.enabled = false;
        GetComponentInChildren<Text>().text = "Press new key ...";
    }
}
