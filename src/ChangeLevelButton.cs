/*
 * Button callbacks that pass a scene name to the LevelManager on GameManager through LoadLevel or
 * LoadLevelReset. Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeLevelButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeLevel(string level)
    {
        GameObject go = GameObject.Find("GameManager");
        go.GetComponent<LevelManager>().LoadLevel(level);
    }

    public void ChangeLevelReset(string level)
    {
        GameObject go = GameObject.Find("GameManager");
        go.GetComponent<LevelManager>().LoadLevelReset(level);
    }
}
