using UnityEngine;

/// <summary>
/// Plays a colour combo (the colour ids of a boss name) one letter every timeBetweenSound seconds,
/// with the same triggers BossAlarm uses for single letters.
/// </summary>
public class ComboManager : MonoBehaviour {

    public float timeBetweenSound = 0.15f;

    private int[] combo = new int[0];
    private int currentSound;
    private float timeBeforeSound;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        if (currentSound < combo.Length)
        {
            if (timeBeforeSound <= 0)
            {
                // Colour ids 0, 1 and 2 each have their own trigger; any other id plays the
                // all-colours trigger.
                if (combo[currentSound] == 0)
                    AkSoundEngine.PostTrigger("Combo_Purple", gameObject);
                else if (combo[currentSound] == 1)
                    AkSoundEngine.PostTrigger("Combo_Yellow", gameObject);
                else if (combo[currentSound] == 2)
                    AkSoundEngine.PostTrigger("Combo_Cyan", gameObject);
                else
                    AkSoundEngine.PostTrigger("Combo_All_Colors", gameObject);
                currentSound++;
                timeBeforeSound = timeBetweenSound;
            }
            else
                timeBeforeSound -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts the combo from its first colour on the next frame; a combo still playing is dropped.
    /// </summary>
    public void Play_Sound(int[] idColors)
    {
        combo = idColors;
        currentSound = 0;
        timeBeforeSound = 0;
    }
}
