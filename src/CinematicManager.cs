/*
 * Runs scripted intros stored as a list of delegates. Each delegate advances one frame and returns
 * true when finished. Start, and OnLevelWasLoaded for scenes loaded later, pick one by the active
 * scene name, and Update calls it every frame. On true, the InputManager on this object gets
 * isGameStarted set and playback stops. Both sequences share the timeAnimation clock and a single
 * interpolate, and each segment re-initialises interpolate before the next one begins.
 * PlayCinematic starts any entry by index from outside.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CinematicManager : MonoBehaviour {

    public GameObject SecondPlayer;
    public GameObject BossDisplay;
    public GameObject AlarmBoss;
    /// <summary>
    /// One interpolator is reused by every segment. The value from Get is used as the fraction of
    /// the way from a segment's start position to its end.
    /// </summary>
    FastThenSlowInterpolate interpolate;
    /// <summary>
    /// Seconds since the cinematic began, advanced by Time.deltaTime; the value 0 is what triggers
    /// each sequence's setup.
    /// </summary>
    float timeAnimation;

    delegate bool DCinematic();
    DCinematic[] cinematicList;

    GameObject tmpSecondPlayer;

    /// <summary>
    /// Index into cinematicList, or -1 when nothing plays.
    /// </summary>
    int playCinematic = -1;

	// Use this for initialization
	void Start () {
        interpolate = new FastThenSlowInterpolate();
        // The order fixes the indices: 0 is BasicCinematic and 1 is IntroLevel1, as used by the
        // scene checks and PlayCinematic.
        cinematicList = new DCinematic[] { BasicCinematic, IntroLevel1 };

        // Scene "0" plays IntroLevel1, and the named gameplay scenes below play BasicCinematic.
        // Any other scene leaves playCinematic unchanged.
        if (SceneManager.GetActiveScene().name == "0")
        {
            playCinematic = 1;
            timeAnimation = 0;
        }

        if (SceneManager.GetActiveScene().name == "1" ||
            SceneManager.GetActiveScene().name == "2" ||
            SceneManager.GetActiveScene().name == "Boss1" ||
            SceneManager.GetActiveScene().name == "Boss2" ||
            SceneManager.GetActiveScene().name == "Boss3" ||
            SceneManager.GetActiveScene().name == "C1" ||
            SceneManager.GetActiveScene().name == "C2" ||
            SceneManager.GetActiveScene().name == "C3" ||
            SceneManager.GetActiveScene().name == "C4")
        {
            playCinematic = 0;
            timeAnimation = 0;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (playCinematic != -1)
        {
            
            // Only a true result sets isGameStarted, and GetComponent expects the InputManager on
            // this same object.
            if (cinematicList[playCinematic]())
            {
                GetComponent<InputManager>().isGameStarted = true;
                playCinematic = -1;
            }
        }	
	}

    public void PlayCinematic(int id)
    {
        // Resetting timeAnimation to 0 makes the chosen sequence run its setup branch on the next
        // Update.
        playCinematic = id;
        timeAnimation = 0;
    }

    /// <summary>
    /// Timeline driven by timeAnimation in seconds. At the end of each segment interpolate is
    /// re-initialised so the next segment's interpolate.Get() starts again. At 4 the alarm spawns, the
    /// second player is destroyed at 7, and the next level loads at 8. This method always returns
    /// false, so it is left only when a scene load resets playCinematic.
    /// </summary>
    bool IntroLevel1()
    {
        // The Wwise switch Player_Color is forced to Off on this object on every frame of the
        // intro.
        AkSoundEngine.SetSwitch("Player_Color", "Off", gameObject);
        if(timeAnimation == 0)
        {
            interpolate.Init(0, 1, 1);
            // A first frame with no time passed comes back here; the same second player is kept.
            if (tmpSecondPlayer == null)
                tmpSecondPlayer = Instantiate(SecondPlayer);
            GameObject.Find("Player").transform.position = new Vector3(-10, -5.7f, 0);
            tmpSecondPlayer.transform.position = new Vector3(-12, -5.7f, 0);
        }
        Vector3 posP1;
        Vector3 posP2;
        // Segment 0–1: both players slide in from the lower left. With t at 0.5, Player sits at
        // (-12,-5.7)+(12.5,3.7)×0.5 = (-5.75,-3.85).
        if (timeAnimation < 1)
        {
            interpolate.Update();
            // timeScale is set to 1 so deltaTime is non-zero; at a scale of 0, timeAnimation could
            // never advance.
            Time.timeScale = 1;
            posP1 = new Vector3(0.5f, -2, 0);
            posP2 = new Vector3(-0.5f, -2f, 0);
            Vector3 posPStart1 = new Vector3(-12, -5.7f, 0);
            Vector3 posPStart2 = new Vector3(-10, -5.7f, 0);
            Vector3 vpP1 = (posP1 - posPStart1);
            Vector3 vpP2 = (posP2 - posPStart2);
            float t = interpolate.Get();
            GameObject.Find("Player").transform.position = posPStart1 + vpP1* t;
            tmpSecondPlayer.transform.position = posPStart2 + vpP2 * t;
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 1)
            {
                interpolate.Init(0, 1, 1);
            }
        }
        else if(timeAnimation < 2)
        {
            // Segment 1–2: the players move from side by side to the offsets (-0.5,-1.9) and
            // (-1.17,-1.6).
            interpolate.Update();
            posP1 = new Vector3(0.5f, -2, 0);
            posP2 = new Vector3(-0.5f, -2, 0);
            Vector3 posPEnd1 = new Vector3(-0.5f, -1.9f, 0);
            Vector3 posPEnd2 = new Vector3(-1.17f, -1.6f, 0);
            Vector3 vpP1 = (posPEnd1 - posP1);
            Vector3 vpP2 = (posPEnd2 - posP2);
            float t = interpolate.Get();
            GameObject.Find("Player").transform.position = posP1 + vpP1 * t;
            tmpSecondPlayer.transform.position = posP2 + vpP2 * t;
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 2)
            {
                interpolate.Init(0, 1, 1);
            }
        }
        else if (timeAnimation < 3)
        {
            // Segment 2–3: the two trade sides, Player to (1.17,-1.6) and the second player to
            // (0.5,-1.9).
            interpolate.Update();
            Vector3 posPStart1 = new Vector3(-0.5f, -1.9f, 0);
            Vector3 posPStart2 = new Vector3(-1.17f, -1.6f, 0);
            Vector3 posPEnd1 = new Vector3(1.17f, -1.6f, 0);
            Vector3 posPEnd2 = new Vector3(0.5f, -1.9f, 0);
            Vector3 vpP1 = (posPEnd1 - posPStart1);
            Vector3 vpP2 = (posPEnd2 - posPStart2);
            float t = interpolate.Get();
            GameObject.Find("Player").transform.position = posPStart1 + vpP1 * t;
            tmpSecondPlayer.transform.position = posPStart2 + vpP2 * t;
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 3)
            {
                interpolate.Init(0, 1, 1);
            }
        }
        else if (timeAnimation < 4)
        {
            // Segment 3–4: both return to (0.5,-2) and (-0.5,-2).
            interpolate.Update();
            Vector3 posPStart1 = new Vector3(1.17f, -1.6f, 0);
            Vector3 posPStart2 = new Vector3(0.5f, -1.9f, 0);
            posP1 = new Vector3(0.5f, -2, 0);
            posP2 = new Vector3(-0.5f, -2, 0);
            Vector3 vpP1 = (posP1 - posPStart1);
            Vector3 vpP2 = (posP2 - posPStart2);
            float t = interpolate.Get();
            GameObject.Find("Player").transform.position = posPStart1 + vpP1 * t;
            tmpSecondPlayer.transform.position = posPStart2 + vpP2 * t;
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 4)
            {
                // The third argument 0.7 equals the length of the 4.3–5 window in which
                // interpolate.Update is called. 0.8 below likewise matches 6.2–7.
                interpolate.Init(0, 1, 0.7f);
                // The alarm copy gets an empty bossName list, an alarmTime of 1 second, one sixth
                // of its prefab's nbPulse, and BossDisplay as its boss.
                GameObject go = Instantiate(AlarmBoss);
                go.GetComponent<BossAlarm>().bossName = new int[] { };
                go.GetComponent<BossAlarm>().alarmTime = 1.0f;
                go.GetComponent<BossAlarm>().nbPulse /= 6;
                go.GetComponent<BossAlarm>().boss = BossDisplay;
            }
        }
        else if (timeAnimation < 5)
        {
            // Nothing moves for 0.3 s; then Player drops to (0,-3.5) and the second player to
            // (0,-2).
            if(timeAnimation > 4.3f)
            {
                interpolate.Update();
                Vector3 posPStart1 = new Vector3(0.5f, -2, 0);
                Vector3 posPStart2 = new Vector3(-0.5f, -2, 0);
                posP1 = new Vector3(0, -3.5f, 0);
                posP2 = new Vector3(0f, -2f, 0);
                Vector3 vpP1 = (posP1 - posPStart1);
                Vector3 vpP2 = (posP2 - posPStart2);
                float t = interpolate.Get();
                GameObject.Find("Player").transform.position = posPStart1 + vpP1 * t;
                tmpSecondPlayer.transform.position = posPStart2 + vpP2 * t;
            }
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 5)
            {
                interpolate.Init(0, 1, 0.8f);
            }
        }
        else if (timeAnimation < 7)
        {
            // Only the second player moves here, down to (0,-7), after holding still for 1.2 s.
            if(timeAnimation > 6.2f)
            {
                interpolate.Update();
                Vector3 posPStart2 = new Vector3(0, -2, 0);
                posP2 = new Vector3(0, -7, 0);
                Vector3 vpP2 = (posP2 - posPStart2);
                float t = interpolate.Get();
                tmpSecondPlayer.transform.position = posPStart2 + vpP2 * t;
            }
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 7)
            {
                interpolate.Init(0, 1, 1);
                // After Destroy, tmpSecondPlayer compares equal to null, so a replay from 0
                // creates a fresh copy; the final segment moves only Player.
                Destroy(tmpSecondPlayer);
            }
        }
        else if (timeAnimation < 8)
        {
            // Boss 6 is found by name every frame. Its scale shrinks from 1.5 toward 0 as t goes
            // from 0 to 1. After 7.85 interpolate stops updating, and the player reuses the last t
            // until 7.9.
            if (timeAnimation < 7.85f)
            {
                interpolate.Update();
                // Both components are turned off and the boss is pinned at the origin each frame,
                // so its own movement scripts stop driving it during the shrink. With t at 0.4 the
                // scale is 1.5×0.6 = 0.9.
                var follow = GameObject.Find("Boss 6").GetComponent<FollowPlayerRotation>();
                follow.enabled = false;
                var move = GameObject.Find("Boss 6").GetComponent<MoveInCircle>();
                move.enabled = false;
                move.transform.position = Vector3.zero;
                float t = interpolate.Get();
                move.transform.localScale= new Vector3(1.5f, 1.5f, 1.5f) * (1 - t);
            }

            if (timeAnimation < 7.9f)
            {
                // Player moves from (0,-3.5) to the origin using the same t as the boss.
                Vector3 posPStart1 = new Vector3(0, -3.5f, 0);
                Vector3 posPEnd1 = Vector3.zero;
                Vector3 vpP1 = (posPEnd1 - posPStart1);
                float t = interpolate.Get();
                GameObject.Find("Player").transform.position = posPStart1 + vpP1 * t;
            }
            timeAnimation += Time.deltaTime;
            if (timeAnimation >= 8)
            {
                interpolate.Init(0, 1, 1);
                // LoadNextLevel is requested once, on the frame timeAnimation crosses 8.
                // timeAnimation is advanced only inside the segment branches, so it stays there
                // afterwards.
                GameObject.Find("GameManager").GetComponent<LevelManager>().LoadNextLevel();
            }
        }

        // Past 8.5 interpolate is stopped, but the result is still false.
        if (timeAnimation >= 8.5f)
        {
            interpolate.Stop();
            return false;
        }
        return false;
    }

    /// <summary>
    /// Player slides from (-10,-5.7) to (0,-3.5) during the first second and holds until 1.25 s.
    /// Then the Player_Color switch goes to Purple, and true ends playback.
    /// </summary>
    bool BasicCinematic()
    {
        AkSoundEngine.SetSwitch("Player_Color", "Off", gameObject);
        if (timeAnimation == 0)
        {   
            interpolate.Init(0, 1, 1);
            GameObject.Find("Player").transform.position = new Vector3(-10, -5.7f, 0);

        }
        if (timeAnimation < 1)
        {
            interpolate.Update();
            Time.timeScale = 1;
            Vector3 posPEnd = new Vector3(0, -3.5f, 0);
            Vector3 posPStart = new Vector3(-10, -5.7f, 0);
            Vector3 vp = (posPEnd - posPStart);
            GameObject.Find("Player").transform.position = posPStart + vp * interpolate.Get();
        }

        // The check comes before the increment, so true comes on the first frame that starts at or
        // past 1.25; a frame landing between 1 and 1.25 only waits.
        if (timeAnimation >= 1.25f)
        {
            interpolate.Stop();
            AkSoundEngine.SetSwitch("Player_Color", "Purple", gameObject);
            return true;
        }
        timeAnimation += Time.deltaTime;
        return false;
    }

    void OnLevelWasLoaded(int id)
    {
        // Repeats Start's scene-name choice for each newly loaded scene; scenes not listed keep
        // whatever sequence was running.
        if (SceneManager.GetActiveScene().name == "0")
        {
            playCinematic = 1;
            timeAnimation = 0;
        }

        if (SceneManager.GetActiveScene().name == "1" ||
        SceneManager.GetActiveScene().name == "2" ||
        SceneManager.GetActiveScene().name == "Boss1" ||
        SceneManager.GetActiveScene().name == "Boss2" ||
        SceneManager.GetActiveScene().name == "Boss3" ||
        SceneManager.GetActiveScene().name == "C1" ||
        SceneManager.GetActiveScene().name == "C2" ||
        SceneManager.GetActiveScene().name == "C3" ||
        SceneManager.GetActiveScene().name == "C4")
        {
            playCinematic = 0;
            timeAnimation = 0;
        }
    }
}
