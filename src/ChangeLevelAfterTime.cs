/*
 * Counts down timeBeforeFade seconds from Start, then asks the LevelManager on GameManager to load
 * levelToLoad once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChangeLevelAfterTime : MonoBehaviour {

    public float timeBeforeFade = 1.0f;
    public string levelToLoad = string.Empty;

    float t;
    bool isDone = false;
    // Use this for initialization
    void Start () {
        t = timeBeforeFade;
	}
	
	// Update is called once per frame
	void Update () {
        if (!isDone)
        {
            // The check comes before the decrement, so with 0 the load happens on the second
            // frame; isDone stops any further loads.
            if (t < 0)
            {
                GameObject go = GameObject.Find("GameManager");
                go.GetComponent<LevelManager>().LoadLevel(levelToLoad);
                isDone = true;
            }
            t -= Time.deltaTime;
        }
	}
}
