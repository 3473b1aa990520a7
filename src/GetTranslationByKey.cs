/*
 * Sets this object's UI Text to the TranslationManager entry for key, found on the object named
 * GameManager, in Start and again on each applyChange call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GetTranslationByKey : MonoBehaviour {
	public string key;
	private GameObject gm;

	// Use this for initialization
	void Start () {
		gm = GameObject.Find ("GameManager");
        gameObject.GetComponent<Text>().text = gm.GetComponent<TranslationManager>().translation[key];


	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void applyChange()
    {
        gm = GameObject.Find("GameManager");
        gameObject.GetComponent<Text>().text = gm.GetComponent<TranslationManager>().translation[key];
        // When present, SetCursorPositionFromString's Start is run again after the text changes.
        if (GetComponent<SetCursorPositionFromString>())
        {
            GetComponent<SetCursorPositionFromString>().Start();
        }
    }
}
