/*
 * Drives scene changes together with each scene's music and menu buttons. Start stops all sounds,
 * starts level or menu music depending on the scene name, hooks the scene's buttons to the load
 * methods and records where the scene sits in levelArray. Each load method starts a fade to black
 * on the "Fade Image" object, stores the target scene name and sets mustChangeLevel. Update counts
 * down the fade's duration and then loads that scene, and OnLevelWasLoaded reruns Start so that
 * audio and listeners follow each scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Index into levelArray of the scene being played; LoadNextLevel and isLastLevel read it.
    /// </summary>
    public int currentLevel = 0;
    public string[] levelArray;
    /// <summary>
    /// Scene name LoadFirstLevel loads once SkipTuto is set to a nonzero value.
    /// </summary>
    public string firstLevel = "0";

    /// <summary>
    /// Pending-load state shared by every load method and consumed by Update; a second request
    /// before the load overwrites changeLevelId, so the last request wins.
    /// </summary>
    bool mustChangeLevel = false;
    /// <summary>
    /// Seconds left before the load; it is set from the fade's duration only when a new fade
    /// starts.
    /// </summary>
    float timeBeforeChangeLevel = 0.0f;
    private string changeLevelId = string.Empty;

	// Use this for initialization
	void Start () 
	{
		// Stopping everything first means the music chosen below is the only music playing after
		// each scene load.
		AkSoundEngine.StopAll ();
		bool levelMusic = false;
		// Level music plays on any scene not in this list of seven names; those scenes get menu
		// music instead, except Splash, which gets none.
		if (SceneManager.GetActiveScene ().name != "Splash") {
			if (SceneManager.GetActiveScene ().name != "Menu") {
				if (SceneManager.GetActiveScene ().name != "SecretMenu") {
					if (SceneManager.GetActiveScene ().name != "0") {
						if (SceneManager.GetActiveScene ().name != "Score") {
							if (SceneManager.GetActiveScene ().name != "Credit") {
								if (SceneManager.GetActiveScene ().name != "Tuto") {
									AkSoundEngine.PostEvent ("Play_Music_Level", this.gameObject);
									AkSoundEngine.SetSwitch ("Music_Level", "Level_part01", this.gameObject);
									AkSoundEngine.SetSwitch ("Player_Color", "Purple", this.gameObject);
									levelMusic = true;
								}
							}
						}
					}
				}
			}
		}

        if (!levelMusic && SceneManager.GetActiveScene().name != "Splash")
        {
            AkSoundEngine.PostEvent("Play_Music_Menu", this.gameObject);
            AkSoundEngine.SetSwitch("Music_Menu", "Menu", this.gameObject);
        }

        if (SceneManager.GetActiveScene().name == "Score")
        {
            GameObject menuButton = GameObject.Find("Menu Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("Menu"));
            menuButton = GameObject.Find("Restart Button");
            // Restart goes through LoadLevelReset rather than LoadLevel, so ScoreManager is
            // flagged before scene "1" loads.
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevelReset("1"));
        }
        
        if(SceneManager.GetActiveScene().name == "Menu") 
		{
			GameObject menuButton;
			// Add listeners
            menuButton = GameObject.Find("Challenge Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("Challenge"));
			menuButton = GameObject.Find("Credit Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("Credit"));
            menuButton = GameObject.Find("Classic Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadFirstLevel());
            menuButton = GameObject.Find("Play Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadFirstLevel());
            menuButton = GameObject.Find("Exit Button");
            menuButton.GetComponent<Button> ().onClick.AddListener (() => Exit ());
		}
        else if(SceneManager.GetActiveScene().name == "SecretMenu")
        {
            GameObject menuButton;
            // Add listeners
            menuButton = GameObject.Find("Level 2 Button");
            // These pass indices into levelArray rather than scene names, so levelArray needs at
            // least three entries.
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel(2));          
            menuButton = GameObject.Find("Level 1 Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel(1));
            menuButton = GameObject.Find("Boss 1 Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("Boss1"));
            menuButton = GameObject.Find("Boss 2 Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("Boss2"));
            menuButton = GameObject.Find("Boss 3 Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("Boss3"));
            menuButton = GameObject.Find("Menu Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadMenuStart());
        }
        else if (SceneManager.GetActiveScene().name == "Challenge")
        {
            GameObject menuButton;
            // Add listeners
            menuButton = GameObject.Find("C1 Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadLevel("C1"));
            menuButton = GameObject.Find("Return Button");
            menuButton.GetComponent<Button>().onClick.AddListener(() => LoadMenuStart());
        }

        // If the scene is not in levelArray, currentLevel keeps its previous value.
        int i = 0;
        foreach (string level in levelArray)
        {
            if (SceneManager.GetActiveScene().name == level)
            {
                currentLevel = i;
                break;
            }
            i++;
        }
	}

    void Update()
    {
        if (mustChangeLevel)
        {
            // The check comes before the decrement, so the scene loads on the first frame after
            // the timer has reached zero or below.
            if (timeBeforeChangeLevel <= 0.0f)
            {
                mustChangeLevel = false;

                int i = 0;
                foreach (string level in levelArray)
                {
                    if (changeLevelId == level)
                    {
                        currentLevel = i;
                        break;
                    }
                    i++;
                }

                // Where the scene stands in levelArray, if it is there.
                if (i < levelArray.Length)
                    currentLevel = i;
                SceneManager.LoadScene(changeLevelId);
            }
            timeBeforeChangeLevel -= Time.deltaTime;
        }
    }

    /// <summary>
    /// With five entries, this is true only when currentLevel is 4.
    /// </summary>
    public bool isLastLevel()
    {
        return currentLevel == levelArray.Length - 1;
    }

    /// <summary>
    /// level must be a valid index into levelArray; the array lookup throws otherwise.
    /// </summary>
    public void LoadLevel(int level)
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        // A fade already running is not restarted and the timer is left as it is; only the target
        // scene is replaced.
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }
        mustChangeLevel = true;
        changeLevelId = levelArray[level];
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    public void LoadLevel(string level)
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }
        mustChangeLevel = true;
        changeLevelId = level;
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    //Ask the score manager to reset at the next load
    public void LoadLevelReset(string level)
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }
        mustChangeLevel = true;
        changeLevelId = level;
        // Needs a ScoreManager component on this same GameObject.
        GetComponent<ScoreManager>().mustResetAtLoad = true;
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    public void LoadMenuStart()
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }
        mustChangeLevel = true;
        changeLevelId = "Menu";
        // Reset to 0 here; Update replaces it with the target's index if "Menu" is in levelArray.
        currentLevel = 0;
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    public void LoadMenuSecret()
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }

        mustChangeLevel = true;
        changeLevelId = "2";
        currentLevel = 0;
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    public void LoadRandomStage()
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }

        mustChangeLevel = true;
        changeLevelId = "Random";
        currentLevel = 0;
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    public void LoadNextLevel()
    {
        // Check isLastLevel first: on the last level this index equals levelArray.Length and
        // LoadLevel throws.
        LoadLevel(currentLevel + 1);
    }

    public void LoadFirstLevel()
    {
        // A missing SkipTuto key reads as 0, so the tutorial loads until the key holds some other
        // value.
        if (PlayerPrefs.GetInt("SkipTuto", 0) == 0)
        {
            LoadLevel("Tuto");
        }
        else
        {
            LoadLevel(firstLevel);
        }
    }

    public void ReloadLevel()
    {
        GameObject fadeImage = GameObject.Find("Fade Image");
        FadeToBlack fade = fadeImage.GetComponent<FadeToBlack>();
        if (!fade.mustFade)
        {
            fade.startAlpha = 0.0f;
            fade.endAlpha = 1.0f;
            fade.StartFade();
            timeBeforeChangeLevel = fade.duration;
        }
        mustChangeLevel = true;
        // Reloads by the active scene's own name, so a scene can be restarted even when it is not
        // in levelArray.
        changeLevelId = SceneManager.GetActiveScene().name;
        AkSoundEngine.PostEvent("Stop_Music_Menu", this.gameObject);
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Start's StopAll, music choice, button listeners and currentLevel lookup all run again for
    /// the loaded scene.
    /// </summary>
    void OnLevelWasLoaded()
    {
        Start();
    }
}
