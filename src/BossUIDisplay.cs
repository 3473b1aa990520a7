/*
 * Shows or hides a boss UI panel. Show draws the given colour sequence on the panel's circle
 * displayer, passing the array itself rather than a copy.
 */
using UnityEngine;

public class BossUIDisplay : MonoBehaviour {

    public GameObject bossUI;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Show(int[] bossName)
    {
        // The panel is activated first, because GetComponentInChildren skips inactive objects by
        // default.
        bossUI.SetActive(true);
        bossUI.GetComponentInChildren<DisplayGameObjectOnCircle>().nbEntities = bossName.Length;
        bossUI.GetComponentInChildren<DisplayGameObjectOnCircle>().idColor = bossName;
        bossUI.GetComponentInChildren<DisplayGameObjectOnCircle>().Draw();
    }

    public void Hide()
    {
        bossUI.SetActive(false);
    }
}
