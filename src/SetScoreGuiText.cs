using UnityEngine;
using UnityEngine.UI;

public class SetScoreGuiText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Reads the total once at Start. Needs a "GameManager" with a ScoreManager.
		this.GetComponent<Text> ().text = GameObject.Find ("GameManager").GetComponent<ScoreManager>().GetTotalScoreFormat ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
