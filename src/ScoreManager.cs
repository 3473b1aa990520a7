/*
 * Keeps a score that lives across scenes, made of a banked total plus the current scene's score.
 * Each reward is scaled by an integer multiplier and by a bonus factor that changes with
 * Time.timeScale. The score is drawn to a text, a multiplier label and a progress circle, all
 * found by name. Start and OnLevelWasLoaded sort scenes by name: menu-style scenes wipe
 * everything, while gameplay scenes set FirstLoad so the next Update finds the UI, hides the score
 * panel and draws. SaveScore banks the current score once per load, guarded by notSave.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public long playerSavedScore;
	public long playerScore;
	public long multiplicator = 1;
	private bool FirstLoad = false;
	public int nbScoreByCircle;
	public GameObject scoreText = null;
	public GameObject multiplicatorText = null;
	public GameObject scoreCircle = null;

	public GameObject scorePanel = null;
	
	public bool mustResetAtLoad = false;
	public bool notSave = false;

	public float speedSecretUp = 0.1f;
	public float secretMulticator = 1f;
	public float maxSecretMultiplicator = 1.5f;

	// Use this for initialization
	void Start () {
		string currentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (currentSceneName == "Credit" || currentSceneName == "Menu" || currentSceneName == "SecretMenu" || currentSceneName == "Challenge" || currentSceneName == "Feedback")
		{
			HardResetScore();
		}
		else if (currentSceneName != "Credit" && currentSceneName != "Menu" && currentSceneName != "SecretMenu" && currentSceneName != "Score" && currentSceneName != "Splash" && currentSceneName != "Challenge" && currentSceneName != "Feedback" && currentSceneName != "Tuto")
			FirstLoad = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (FirstLoad) {
			scoreText = GameObject.Find("Score Display");
			multiplicatorText = GameObject.Find("Multiplicator Text");
			scoreCircle = GameObject.Find("Part Circle Score");
			scorePanel  = GameObject.Find("ScorePanel");
			scorePanel.SetActive(false);
			SetScore();
			FirstLoad = false;
		}

		// At a time scale other than 0 or 1 the factor decays four times as fast as it grows,
		// divided by timeScale. At exactly 1 it grows, and at 0 it is frozen. With speedSecretUp
		// 0.1 at scale 1, it climbs from 1 to 1.5 in 5 seconds. The clamp applies on the frame
		// after the limit is crossed.
		if (Time.timeScale != 1f && Time.timeScale != 0f) {
			if (secretMulticator <= 1f)
				secretMulticator = 1f;
			else
				secretMulticator -= Time.deltaTime * speedSecretUp * 4f / Time.timeScale;
		}
		else if (Time.timeScale != 0f) {
			if (secretMulticator >= maxSecretMultiplicator)
				secretMulticator = maxSecretMultiplicator;
			else
				secretMulticator += Time.deltaTime * speedSecretUp / Time.timeScale;
		}

		// Maps the factor from 1 to the maximum onto 0 to 100, so 1.25 with a maximum of 1.5 gives
		// 50. It is held at 0 while any named boss object exists.
		if (GameObject.Find("Boss 1(Clone)") == null && GameObject.Find("Boss 2(Clone)") == null && GameObject.Find("Boss 3(Clone)") == null && GameObject.Find("BossAlarm(Clone)") == null)
			AkSoundEngine.SetRTPCValue("Player_Resistance_Scoring", (secretMulticator - 1f) / (maxSecretMultiplicator - 1f) * 100f);
		else
			AkSoundEngine.SetRTPCValue("Player_Resistance_Scoring", 0f);
	}

	/// <summary>
	/// Builds groups of three digits from the right, padding inner groups with zeros: 1234567 gives
	/// "1 234 567" and 1005 gives "1 005". Zero and negative inputs skip the loop and return "0".
	/// </summary>
	public static string FormatScore (long inputScore)
	{
		string output = string.Empty;
		for (long i = inputScore; i > 0L; i /= 1000L) {
			string ret = (i % 1000L).ToString ();
			if (i >= 1000L) {
				if (ret == "0") {
					output = " 000" + output;
				} else {
					if (ret.Length < 3) {
						while (ret.Length < 3) {
							ret = "0" + ret;
						}
					}
					output = " " + ret + output;
				}
			} else {
				output = ret + output;
			}
		}
		if (output == string.Empty) {
			output = "0";
		}
		return output;
	}

	/// <summary>
	/// The cursor is unlocked on every call, even when the panel is already open.
	/// </summary>
	public void ShowScorePanel(bool isDead = false)
	{
		InputManager.LockCursor(false);

		// Already open.
		if (scorePanel.activeSelf)
			return;

		scorePanel.SetActive (true);

		// The opposite text is deactivated, and GameObject.Find skips inactive objects, so
		// ScorePanelClickEvent can tell a death from a clear by whether GameOverText is still
		// found.
		if (isDead)
			GameObject.Find("LevelClearedText").SetActive(false);
		else
			GameObject.Find("GameOverText").SetActive(false);
		// Scenes whose name starts with 'C' leave the total score text unchanged.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name[0] != 'C')
		{
			string strNumber = FormatScore(GetTotalScore());
			GameObject.Find("TotalScore").GetComponent<Text>().text = strNumber;
		}
	}

	/// <summary>
	/// Needs the UI references gathered on FirstLoad. The score text shows the raw total without
	/// grouping.
	/// </summary>
	void SetScore()
	{
		scoreText.GetComponent<DisplayTextOnCircle>().str = string.Empty + GetTotalScore();
		multiplicatorText.GetComponent<Text>().text = "×" + multiplicator.ToString();
		scoreText.SendMessage("Draw", SendMessageOptions.DontRequireReceiver);
		// Fill is the current score modulo nbScoreByCircle: 2350 with 1000 gives 0.35.
		// nbScoreByCircle must be non-zero.
		float percent = (float)(playerScore % nbScoreByCircle) / (float)nbScoreByCircle;
		scoreCircle.GetComponent<GeneratePartCircle> ().ChangeLoadding (percent);
	}

	public void AddScore(long reward)
	{
		// Computed in float: 100 × 3 × 1.2 gives 360, then Convert.ToInt64 rounds to the nearest
		// whole number.
		this.playerScore += Convert.ToInt64((float)reward * (float)multiplicator * secretMulticator);
		SetScore ();
	}

	/// <summary>
	/// Updates only the multiplier label; the score display is left as it is.
	/// </summary>
	public void AddMultiplicator(long reward)
	{
		this.multiplicator += reward;

		multiplicatorText.GetComponent<Text>().text = "×" + multiplicator.ToString();
	}

	/// <summary>
	/// Only the first call after each scene load banks the score, because OnLevelWasLoaded clears
	/// notSave.
	/// </summary>
	public void SaveScore()
	{
		if (!notSave)
		{
			playerSavedScore += playerScore;
			notSave = true;
		}
	}

	public string GetScoreFormat()
	{
		return FormatScore (GetScore ());
	}

	public long GetScore()
	{
		return playerScore;
	}

	public string GetTotalScoreFormat()
	{
		return FormatScore (GetTotalScore ());
	}

	public long GetTotalScore()
	{
		return playerSavedScore + playerScore;
	}

	/// <summary>
	/// The null check covers calls made before FirstLoad has found the label.
	/// </summary>
	public void ResetMultiplicator()
	{
		multiplicator = 1;
		secretMulticator = 1f;
		if (multiplicatorText != null)
			multiplicatorText.GetComponent<Text>().text = "×" + multiplicator.ToString();
	}
	
	public void ResetScore()
	{
		playerScore = 0;
		ResetMultiplicator();
		SetScore ();
	}

	/// <summary>
	/// Makes no UI calls, so it works in scenes without score objects and before the lookups run.
	/// </summary>
	public void HardResetScore()
	{
		playerScore = 0;
		playerSavedScore = 0;
		ResetMultiplicator();
	}

	/// <summary>
	/// Order on load: reset the multiplier, re-allow saving, apply any one-shot reset requested by
	/// mustResetAtLoad, then sort the scene by name.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		ResetMultiplicator();
		notSave = false;
		if (mustResetAtLoad)
		{
			HardResetScore();
			mustResetAtLoad = false;
		}
		string currentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (currentSceneName == "Credit" || currentSceneName == "Menu" || currentSceneName == "SecretMenu" || currentSceneName == "Challenge" || currentSceneName == "Feedback")
		{
			HardResetScore();
		}
		else if (currentSceneName != "Credit" && currentSceneName != "Menu" && currentSceneName != "SecretMenu" && currentSceneName != "Score" && currentSceneName != "Splash" && currentSceneName != "Challenge" && currentSceneName != "Feedback" && currentSceneName != "Tuto") {
			// These gameplay scenes also wipe the banked score before the UI refresh.
			if (currentSceneName == "0" || currentSceneName == "C1" || currentSceneName == "C3")
				HardResetScore();
			FirstLoad = true;
		}
	}
}
