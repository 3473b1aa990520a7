/*
 * Gathers questionnaire answers through setter methods wired to UI controls and posts them as a
 * form. Send hides the retry button, shows a waiting status and starts SendForm. SendForm builds
 * the fields, shows the response object and waits for the request. It then shows either the error,
 * with retry enabled, or a success message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SendFeedback : MonoBehaviour
{

	public GameObject ReponseObject;
	public GameObject RetryButton;

	public Text EmailInput;
	public Dropdown AgeInput;

	/// <summary>
	/// Level1, Level2 and Challenge work as flags: only the value 1 sends that section's answers,
	/// and any other value sends its fields as empty strings.
	/// </summary>
	public int Level1;
	public int Level1Difficulty = 1;
	public int Level1Fun = 1;
	public int Level1BossDead;
	public int Level1BossDifficulty = 1;
	public int Level2;
	public int Level2Difficulty = 1;
	public int Level2Fun = 1;
	public int Level2BossDead;
	public int Level2BossDifficulty = 1;
	public int Challenge;
	public int ChallengeUseful = 1;
	public int ChallengeFun = 1;

	public int GameReview = 1;
	public int GameBuy = 1;
	public int GamePrice = 1;

	public Text CommentaryInput;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void ChangeDidLevel1 (int val)
	{
		Level1 = val;
	}

	public void ChangeDidLevel2 (int val)
	{
		Level2 = val;
	}

	public void ChangeDidChallenge (int val)
	{
		Challenge = val;
	}

	/// <summary>
	/// The float setters take slider values and truncate toward zero, so 3.7 becomes 3.
	/// </summary>
	public void ChangeLevel1Difficulty (float val)
	{
		Level1Difficulty = (int)val;
	}

	public void ChangeLevel1Fun (float val)
	{
		Level1Fun = (int)val;
	}
	public void ChangeLevel1BossDead (int val)
	{
		Level1BossDead = val;
	}
	public void ChangeLevel1BossDifficulty (float val)
	{
		Level1BossDifficulty = (int)val;
	}

	public void ChangeLevel2Difficulty (float val)
	{
		Level2Difficulty = (int)val;
	}
	
	public void ChangeLevel2Fun (float val)
	{
		Level2Fun = (int)val;
	}
	public void ChangeLevel2BossDead (int val)
	{
		Level2BossDead = val;
	}
	public void ChangeLevel2BossDifficulty (float val)
	{
		Level2BossDifficulty = (int)val;
	}
	public void ChangeChallengeUseful (float val)
	{
		ChallengeUseful = (int)val;
	}
	public void ChangeChallengeFun (float val)
	{
		ChallengeFun = (int)val;
	}
	public void ChangeGameReview (float val)
	{
		GameReview = (int)val;
	}
	public void ChangeGameBuy (int val)
	{
		GameBuy = val;
	}
	public void ChangeGamePrice (int val)
	{
		GamePrice = val;
	}

	/// <summary>
	/// Can run again from the retry button, and each call starts a new request coroutine.
	/// </summary>
	public void Send ()
	{
		RetryButton.SetActive (false);
		// The status text is optional here, but SendForm looks it up without a null check after
		// the request.
		if (GameObject.Find ("Status Text") != null)
			GameObject.Find ("Status Text").GetComponent<Text> ().text = "Waiting Answer ...";
		StartCoroutine (SendForm ());
	}

	IEnumerator SendForm ()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("email", EmailInput.text);
		// Sends the text of the selected dropdown option, not its index.
		form.AddField ("ageRange", AgeInput.options [AgeInput.value].text);

		string record = string.Empty;

		// With Level1 at 0, level1Difficulty and the other three Level1 fields go out empty.
		if (Level1 == 1)
			record = Level1Difficulty.ToString ();
		else
			record = string.Empty;
		form.AddField ("level1Difficulty", record);

		if (Level1 == 1)
			record = Level1Fun.ToString ();
		else
			record = string.Empty;
		form.AddField ("level1Fun", record);

		if (Level1 == 1)
			record = Level1BossDead.ToString ();
		else
			record = string.Empty;
		form.AddField ("level1BossDead", record);

		if (Level1 == 1)
			record = Level1BossDifficulty.ToString ();
		else
			record = string.Empty;
		form.AddField ("level1BossDifficulty", record);

		if (Level2 == 1)
			record = Level2Difficulty.ToString ();
		else
			record = string.Empty;
		form.AddField ("level2Difficulty", record); 

		if (Level2 == 1)
			record = Level2Fun.ToString ();
		else
			record = string.Empty;
		form.AddField ("level2Fun", record);

		if (Level2 == 1)
			record = Level2BossDead.ToString ();
		else
			record = string.Empty;
		form.AddField ("level2BossDead", record);

		if (Level2 == 1)
			record = Level2BossDifficulty.ToString ();
		else
			record = string.Empty;
		form.AddField ("level2BossDifficulty", record);

		if (Challenge == 1)
			record = ChallengeUseful.ToString ();
		else
			record = string.Empty;
		// The challengeReview field carries the ChallengeUseful answer.
		form.AddField ("challengeReview", record);

		if (Challenge == 1)
			record = ChallengeFun.ToString ();
		else
			record = string.Empty;
		form.AddField ("challengeFun", record);

		// The game-wide answers are sent whatever the section flags hold.
		record = GameReview.ToString();
		form.AddField ("gameReview", record);

		record = GameBuy.ToString();
		form.AddField ("willYouBuy", record);

		record = GamePrice.ToString();
		form.AddField ("howIsThePrice", record);
		form.AddField ("otherThing", CommentaryInput.text);

		ReponseObject.SetActive (true);
		// Posts the form to a fixed endpoint, and yielding the WWW object suspends the coroutine
		// until the request finishes.
		WWW w = new WWW ("http://127.0.0.1:8080/feedback", form);

		yield return w;
		// A non-empty error string means failure, and enabling the retry button lets the user call
		// Send again.
		if (!string.IsNullOrEmpty (w.error)) {
			GameObject.Find ("Status Text").GetComponent<Text> ().text = w.error;
			RetryButton.SetActive (true);
		} else {
			GameObject.Find ("Status Text").GetComponent<Text> ().text = "Finished Uploading Feedback";
			RetryButton.SetActive (false);
		}
		
	}
}
