/*
 * Tracks one resource amount for each of three colours, keyed by the first entry of
 * OutskirtsColor.colors rows 0 to 2. Add caps each amount at maxResource, posts sound cues when a
 * bar fills, and redraws straight away. Draw pushes each bar's fill fraction to three part-circle
 * displays that it finds by object name. Start and OnLevelWasLoaded rebuild the zeroed dictionary.
 * In any scene outside a fixed list of menu-style names, they also set a flag so that the next
 * Update draws once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RessourceManager : MonoBehaviour {

	/// <summary>
	/// Lookups need exact equality with the colours added in Start or Reset; any other Color key
	/// throws KeyNotFoundException.
	/// </summary>
	public Dictionary<Color, int> ressource;
	public int maxResource = 100;
	/// <summary>
	/// Set on gameplay scenes and cleared by Update after one Draw, so the first draw happens a
	/// frame after loading rather than inside Start.
	/// </summary>
	private bool mustRedraw = false;

	// Use this for initialization
	void Start () {
		ressource = new Dictionary<Color, int> ();
		ressource.Add(OutskirtsColor.colors[0][0], 0);
		ressource.Add(OutskirtsColor.colors[1][0], 0);
		ressource.Add(OutskirtsColor.colors[2][0], 0);

		string currentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// Scenes named here have no resource bars, so they only reset; every other scene schedules
		// a draw.
		if (currentSceneName != "Credit" && currentSceneName != "Splash" && currentSceneName != "Menu" && currentSceneName != "SecretMenu" && currentSceneName != "Score" && currentSceneName != "Challenge" && currentSceneName != "Feedback" && currentSceneName != "Tuto")
			mustRedraw = true;
		else
			Reset ();
	}
	
	// Update is called once per frame
	void Update () {
		if (mustRedraw) {
			Draw ();
			mustRedraw = false;
		}
	}

	/// <summary>
	/// colorId 3 is ignored, and other ids must map to an existing key. With maxResource 100, going
	/// from 90 with res 15 plays the full cue, clamps to 100 and plays the absorption trigger.
	/// Going from 90 with res 10 plays only the full cue. Adding 5 at 100 plays only the absorption
	/// trigger.
	/// </summary>
	public void Add(int colorId, int res)
	{
		if (colorId == 3)
			return ;
		Color currentColor = OutskirtsColor.colors[colorId][0];
		// The full-bar cue fires only on the add that reaches the cap from below. The test runs
		// before the value changes, so the bar being filled counts as full.
		if (ressource [currentColor] != maxResource && ressource [currentColor] + res >= maxResource) {
			// Each bar other than the one being filled must already be at or above the cap for the
			// all-bars event to replace the single-colour trigger.
			if ((currentColor == OutskirtsColor.colors[0][0] || ressource[OutskirtsColor.colors[0][0]] >= maxResource)  &&
			    (currentColor == OutskirtsColor.colors[1][0] || ressource[OutskirtsColor.colors[1][0]] >= maxResource) &&
			    (currentColor == OutskirtsColor.colors[2][0] || ressource[OutskirtsColor.colors[2][0]] >= maxResource)) {
				AkSoundEngine.PostEvent ("Full_All_Bars", gameObject);
			}
			else if (currentColor == OutskirtsColor.colors[0][0]) {
				AkSoundEngine.PostTrigger ("Bar_Full_Purple", gameObject);
			}
			else if (currentColor == OutskirtsColor.colors[1][0]) {
				AkSoundEngine.PostTrigger ("Bar_Full_Yellow", gameObject);
			}
			else {
				AkSoundEngine.PostTrigger ("Bar_Full_Cyan", gameObject);

			}
		}
		// A negative res also takes this branch and lowers the amount, with no floor at zero.
		if (ressource [currentColor] + res <=  maxResource)
			ressource [currentColor] += res;
		else {
			ressource[currentColor] = maxResource;
			if (currentColor == OutskirtsColor.colors[0][0]) {
				AkSoundEngine.PostTrigger ("Absorption_FullBar_Purple", gameObject);
			}
			else if (currentColor == OutskirtsColor.colors[1][0]) {
				AkSoundEngine.PostTrigger ("Absorption_FullBar_Yellow", gameObject);
			}
			else {
				AkSoundEngine.PostTrigger ("Absorption_FullBar_Cyan", gameObject);
			}
		}
		Draw ();
	}

	/// <summary>
	/// Mapping is colors[2] to "Part Circle Red", colors[0] to "Part Circle Green" and colors[1] to
	/// "Part Circle Cyan". The fraction is amount over cap, so 25 of 100 gives 0.25. The three
	/// objects must exist in the scene.
	/// </summary>
	void Draw()
	{
		GeneratePartCircle redCircle = GameObject.Find ("Part Circle Red").GetComponent<GeneratePartCircle> ();
		GeneratePartCircle greenCircle = GameObject.Find ("Part Circle Green").GetComponent<GeneratePartCircle> ();
		GeneratePartCircle cyanCircle = GameObject.Find ("Part Circle Cyan").GetComponent<GeneratePartCircle> ();

		foreach (Color key in ressource.Keys) {
			if(key == OutskirtsColor.colors[2][0])
			{
				redCircle.ChangeLoadding((float)ressource[key] / (float)maxResource);
			}
			if(key == OutskirtsColor.colors[0][0])
			{
				greenCircle.ChangeLoadding((float)ressource[key] / (float)maxResource);
			}
			if(key == OutskirtsColor.colors[1][0])
			{
				cyanCircle.ChangeLoadding((float)ressource[key] / (float)maxResource);
			}
		}
	}

	/// <summary>
	/// Replaces the dictionary rather than clearing it and does not redraw.
	/// </summary>
	public void Reset()
	{
		ressource = new Dictionary<Color, int> ();
		ressource.Add(OutskirtsColor.colors[0][0], 0);
		ressource.Add(OutskirtsColor.colors[1][0], 0);
		ressource.Add(OutskirtsColor.colors[2][0], 0);
	}

	/// <summary>
	/// True only on exact equality with maxResource; the clamp in Add makes the cap the highest
	/// value reached.
	/// </summary>
	public bool IsFullBar(int id)
	{
		if ( ressource [OutskirtsColor.colors [id][0]] == maxResource)
			return true;
		return false;
	}

	/// <summary>
	/// The null check skips the reset when this runs before Start has built the dictionary.
	/// </summary>
	void OnLevelWasLoaded()
	{
		if (ressource != null)
			Reset ();

		string currentSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (currentSceneName != "Credit" && currentSceneName != "Splash" && currentSceneName != "Menu" && currentSceneName != "SecretMenu" && currentSceneName != "Score" && currentSceneName != "Challenge" && currentSceneName != "Feedback" && currentSceneName != "Tuto")
			mustRedraw = true;
	}
}
