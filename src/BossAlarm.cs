/*
 * Runs the warning sequence before a boss appears. nbPulse red expanding pulses are spaced evenly
 * over alarmTime, while the boss's colour sequence is revealed one entry at a time on a
 * DisplayGameObjectOnCircle, each entry with its own sound. After the last entry, ComboManager
 * plays the full sequence once. When the pulse count is reached, the boss prefab is instantiated
 * and this object destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossAlarm : MonoBehaviour {

    public GameObject boss;
    public float alarmTime;
    public GameObject pulse;
    public int nbPulse;
    public float pulseScaleMini = 0.1f;
    public float pulseScaleMax = 3f;
    /// <summary>
    /// Replaced in Start by the boss prefab's BossName array. Each entry is used as a colour id for
    /// the displayer.
    /// </summary>
    public int[] bossName;

    private float timeBeforePulse;
    private int currentPulse;

    private float timeBeforeLetter;
    private int currentLetter;
    private bool isComboPlayed;
	// Use this for initialization
	void Start () {

        bossName = boss.GetComponent<BossName>().bossName;
        timeBeforeLetter = 0.1f;
        timeBeforePulse = 0;

        DisplayGameObjectOnCircle displayer = GetComponent<DisplayGameObjectOnCircle>();
        displayer.startAngle = 90f;
        // Spreads the entries evenly from 90°. For example, 4 entries sit 90° apart.
        displayer.stepAngle = 360f / (bossName.Length);

        if (SceneManager.GetActiveScene().name == "1" || SceneManager.GetActiveScene().name == "2")
            AkSoundEngine.SetSwitch("Music_Level", "Boss_01", GameObject.Find("GameManager"));
    }
	
	// Update is called once per frame
	void Update () {

        // Example: alarmTime 3 with nbPulse 6 gives a pulse every 0.5 s, and with 4 entries a
        // letter every 0.75 s.
        float pulseInterval = alarmTime / nbPulse;
        float letterInterval = alarmTime / bossName.Length;

        // Destroy is deferred to the end of the frame, so the rest of this Update still runs once
        // after the boss is spawned.
        if (!(currentPulse < nbPulse))
        {
            Instantiate(boss);
            Destroy(gameObject);
        }
       

        // timeBeforePulse starts at 0, so the first pulse is immediate. Resetting with = drops any
        // overshoot, and the countdown only advances on frames without a pulse.
        if (timeBeforePulse <= 0)
        {
            GameObject p = Instantiate(pulse);
            p.GetComponent<LineRenderer>().SetColors(Color.red, Color.red);
            p.GetComponent<DrawCircle>().endScale = 2.5f;
            p.GetComponent<DrawCircle>().stepScale = 3;
            p.GetComponent<DrawCircle>().isColorFading = true;
            p.GetComponent<DrawCircle>().currentColor = Color.red;
            timeBeforePulse = pulseInterval;
            currentPulse++;
        }
        else
            timeBeforePulse -= Time.deltaTime;

        if (timeBeforeLetter <= 0)
        {
            // The first letter appears after 0.1 s. Once every entry is shown, the timer stays at
            // or below zero and this branch does nothing more.
            if (currentLetter != bossName.Length)
            {
                currentLetter++;

                DisplayGameObjectOnCircle displayer = GetComponent<DisplayGameObjectOnCircle>();
                displayer.nbEntities = currentLetter;
                displayer.idColor = new int[displayer.nbEntities];
                // The array is rebuilt each time with the first currentLetter entries, so the
                // displayer draws a growing prefix of the name.
                for (int i = 0; i < currentLetter; i++)
                {
                    displayer.idColor[i] = bossName[i];
                }

                // The sound follows the newest entry: ids 0, 1 and 2 each have a trigger, and any
                // other value plays the all-colours trigger.
                if (displayer.idColor[currentLetter - 1] == 0)
                    AkSoundEngine.PostTrigger("Combo_Purple", GameObject.Find("GameManager"));
                else if (displayer.idColor[currentLetter - 1] == 1)
                    AkSoundEngine.PostTrigger("Combo_Yellow", GameObject.Find("GameManager"));
                else if (displayer.idColor[currentLetter - 1] == 2)
                    AkSoundEngine.PostTrigger("Combo_Cyan", GameObject.Find("GameManager"));
                else
                    AkSoundEngine.PostTrigger("Combo_All_Colors", GameObject.Find("GameManager"));


                displayer.Draw();
                timeBeforeLetter = letterInterval;
            }

        }
        else
        {
            DisplayGameObjectOnCircle displayer = GetComponent<DisplayGameObjectOnCircle>();

            // The full sequence plays once, after the last entry, when the timer falls to half an
            // interval. For example, this is 0.375 s into a 0.75 s interval. isComboPlayed keeps
            // it from repeating.
            if (displayer.idColor.Length > 0 && displayer.idColor.Length == bossName.Length && !isComboPlayed && timeBeforeLetter <= letterInterval / 2)
            {
                GameObject.Find("GameManager").GetComponent<ComboManager>().Play_Sound(displayer.idColor);
                isComboPlayed = true;
            }

            timeBeforeLetter -= Time.deltaTime;
        }
	}
}
