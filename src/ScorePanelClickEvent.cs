/*
 * On a left click, picks the next scene. If GameOverText is found active, it treats the event as a
 * death; otherwise as a cleared level. Scenes whose names start with 'C' return to Challenge.
 * Otherwise a death loads Score, and a clear loads Score after the last level or the next level,
 * through the LevelManager on GameManager.
 */
using UnityEngine;

public class ScorePanelClickEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			if (GameObject.Find("GameOverText") != null) // player is dead
				this.playerDead();
			else
				this.bossDead();
		}
	}

	public void bossDead()
	{
		GameObject gameManager = GameObject.Find("GameManager");
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name[0] == 'C')
			gameManager.GetComponent<LevelManager> ().LoadLevel ("Challenge");
		else if (gameManager.GetComponent<LevelManager> ().isLastLevel ())
			gameManager.GetComponent<LevelManager> ().LoadLevel ("Score");
		else
			gameManager.GetComponent<LevelManager> ().LoadNextLevel ();
	}

	public void playerDead()
	{
		GameObject gameManager = GameObject.Find("GameManager");
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name[0] == 'C')
			gameManager.GetComponent<LevelManager> ().LoadLevel ("Challenge");
		else
			gameManager.GetComponent<LevelManager> ().LoadLevel ("Score");
	}
}
