/*
 * Keeps a ten-entry local high-score table in PlayerPrefs and shows it in the Score scene.
 * GetLocalScore fills the parallel scores and names arrays at Start and seeds and saves defaults
 * for any missing key. On the Score scene the button and input field are wired to NewScore, and
 * the name panel is hidden when the current total from ScoreManager would not rank. NewScore reads
 * the typed name and calls UpdateScore, which inserts the entry, shifts lower entries down and
 * saves all twenty keys. Setting mustBeUpdate makes the next Update rewrite the ten on-screen rows
 * from the arrays.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeaderboardManager : MonoBehaviour
{
    /// <summary>
    /// Row objects named "Score 1" to "Score 10", looked up again by AssigneScoreGameObject on each
    /// redraw.
    /// </summary>
    private GameObject s1, s2, s3, s4, s5, s6, s7, s8, s9, s10;
    /// <summary>
    /// Parallel to names, with index 0 as the top rank; CheckHightscore and UpdateScore rely on the
    /// values running from highest to lowest.
    /// </summary>
    private long[] scores = new long[10];
    private string[] names = new string[10];
    /// <summary>
    /// Set whenever the table or scene changes; Update consumes it to redraw the rows once and then
    /// clears it.
    /// </summary>
    public bool mustBeUpdate;
    /// <summary>
    /// While true, Update skips GetInternetScore and SendScore and shows only the local table.
    /// </summary>
    public bool tmpLocal = true;
    /// <summary>
    /// Name written into the new entry; NewScore replaces it with the input field's text before
    /// UpdateScore runs.
    /// </summary>
    public string namePlayer = "Player";

    void Start()
    {
        // Loading comes first so that CheckHightscore below compares against the stored table
        // rather than the zero-filled arrays.
        GetLocalScore();
        if (SceneManager.GetActiveScene().name == "Score")
        {
            mustBeUpdate = true;
            // Add listeners
            GameObject go = GameObject.Find("Button");
            go.GetComponent<Button>().onClick.AddListener(() => NewScore());
            go = GameObject.Find("Input");
            go.GetComponent<InputField>().onEndEdit.AddListener((string s) => NewScore(s));
            long totalScore = GameObject.Find("GameManager").GetComponent<ScoreManager>().GetTotalScore();     // get the current total score
            int scoreIndex = CheckHightscore(totalScore);    // check if is a new Hightscore
            // A result equal to the length means the total does not beat even the tenth score, so
            // there is nothing to name; with the panel hidden, any later NewScore call returns
            // early and nothing is inserted.
            if (scoreIndex == scores.Length)       //disactivate naming panel if not
            {
                GameObject.Find("NameInputPanel").SetActive(false);
            }
        }
    }

    private void SendScore()
    {

    }

    private void SaveScore()
    {
        // Scores are written with SetFloat, so they are kept in single precision and rounded back
        // to whole numbers by Convert.ToInt64 when GetLocalScore reads them.
        PlayerPrefs.SetFloat("LdSc1", scores[0]);
        PlayerPrefs.SetFloat("LdSc2", scores[1]);
        PlayerPrefs.SetFloat("LdSc3", scores[2]);
        PlayerPrefs.SetFloat("LdSc4", scores[3]);
        PlayerPrefs.SetFloat("LdSc5", scores[4]);
        PlayerPrefs.SetFloat("LdSc6", scores[5]);
        PlayerPrefs.SetFloat("LdSc7", scores[6]);
        PlayerPrefs.SetFloat("LdSc8", scores[7]);
        PlayerPrefs.SetFloat("LdSc9", scores[8]);
        PlayerPrefs.SetFloat("LdSc10", scores[9]);

        PlayerPrefs.SetString("LdNm1", names[0]);
        PlayerPrefs.SetString("LdNm2", names[1]);
        PlayerPrefs.SetString("LdNm3", names[2]);
        PlayerPrefs.SetString("LdNm4", names[3]);
        PlayerPrefs.SetString("LdNm5", names[4]);
        PlayerPrefs.SetString("LdNm6", names[5]);
        PlayerPrefs.SetString("LdNm7", names[6]);
        PlayerPrefs.SetString("LdNm8", names[7]);
        PlayerPrefs.SetString("LdNm9", names[8]);
        PlayerPrefs.SetString("LdNm10", names[9]);

    }

    /// <summary>
    /// Returns the first rank whose stored score is strictly lower, so a tie lands below the
    /// existing entry. With the default table, 2,000,001 returns 0, 1,900,000 returns 1, and
    /// 200,000 only equals the tenth score, so the loop runs out and returns 10.
    /// </summary>
    private int CheckHightscore(long score)
    {
        int i = 0;
        for (; i < scores.Length; i++)
        {
            if (score > scores[i])   //Check if is a new Hightscore
                break;
        }
        return i;    //position of the new high score, the length if none
    }

    /// <summary>
    /// Inserts the current total at its rank and pushes every entry from there down by one, so the
    /// old tenth entry falls off. SaveScore runs even when the total does not rank.
    /// </summary>
    private void UpdateScore()
    {
        long totalScore = GameObject.Find("GameManager").GetComponent<ScoreManager>().GetTotalScore();     // get the current total score
        int scoreIndex = CheckHightscore(totalScore);    // check if is a new Hightscore

        if (scoreIndex != scores.Length)   // if CheckHightscore was good
        {
            // The displaced entry is carried in name and value and written one slot lower on each
            // pass. For rank 8, old entry 8 moves to slot 9 and old entry 9 is dropped; for rank 9
            // the loop does not run and entry 9 is simply overwritten.
            string name = names[scoreIndex];
            float value = scores[scoreIndex];
            for (int i = scoreIndex; i < scores.Length - 1; i++)  // scroll through leader board starting at the new high score position
            {
                string tmpName = name;        //store variable
                float tmpValue = value;       //
                name = names[i + 1];          //store next one
                value = scores[i + 1];        //
                // The carried score passes through a float, so it is converted back to long before
                // it is stored.
                scores[i + 1] = Convert.ToInt64(tmpValue);  // put stored data in next one
                names[i + 1] = tmpName;                     // put stored data in next one
            }
            names[scoreIndex] = namePlayer;    //put the latest score in the new high score position
            scores[scoreIndex] = totalScore;   //
        }
        SaveScore();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so all ten rows must be present and active
    /// whenever Update redraws.
    /// </summary>
    private void AssigneScoreGameObject()
    {
        // Retrieve Leaderboard
        // Indentify gameobject
            s1 = GameObject.Find("Score 1");
            s2 = GameObject.Find("Score 2");
            s3 = GameObject.Find("Score 3");
            s4 = GameObject.Find("Score 4");
            s5 = GameObject.Find("Score 5");
            s6 = GameObject.Find("Score 6");
            s7 = GameObject.Find("Score 7");
            s8 = GameObject.Find("Score 8");
            s9 = GameObject.Find("Score 9");
            s10 = GameObject.Find("Score 10");
    }

    /// <summary>
    /// Only child Text objects named "Name Text" or "Score Text" are written; any other Text under
    /// the row is left as it is, and the score is shown through ScoreManager.FormatScore.
    /// </summary>
    private void setterScore(Text[] texts, string name, long score)
    {
        foreach (Text text in texts)
        {
            if(text.name == "Name Text")
            {
                text.text = name;
            }
            if(text.name == "Score Text")
            {
                text.text = ScoreManager.FormatScore(score);
            }
        }
    }

    /// <summary>
    /// Row k shows entry k-1 of the arrays, so the on-screen order matches the array order from the
    /// top rank down.
    /// </summary>
    private void AssigneScore()
    {
        Text[] tg;          // new text object to put in each panel
        tg = s1.GetComponentsInChildren<Text>();
        setterScore(tg, names[0], scores[0]);
        tg = s2.GetComponentsInChildren<Text>();
        setterScore(tg, names[1], scores[1]);
        tg = s3.GetComponentsInChildren<Text>();
        setterScore(tg, names[2], scores[2]);
        tg = s4.GetComponentsInChildren<Text>();
        setterScore(tg, names[3], scores[3]);
        tg = s5.GetComponentsInChildren<Text>();
        setterScore(tg, names[4], scores[4]);
        tg = s6.GetComponentsInChildren<Text>();
        setterScore(tg, names[5], scores[5]);
        tg = s7.GetComponentsInChildren<Text>();
        setterScore(tg, names[6], scores[6]);
        tg = s8.GetComponentsInChildren<Text>();
        setterScore(tg, names[7], scores[7]);
        tg = s9.GetComponentsInChildren<Text>();
        setterScore(tg, names[8], scores[8]);
        tg = s10.GetComponentsInChildren<Text>();
        setterScore(tg, names[9], scores[9]);
    }

    /// <summary>
    /// Also called when the input loses focus, so it can run more than once; a call after the panel
    /// is hidden does nothing, so the score is inserted once.
    /// </summary>
    public void NewScore(string s="")
    {
        if (GameObject.Find("NameInputPanel") == null)
            return;
        // The name is read from the field itself; the s argument passed by onEndEdit is not used.
        namePlayer = GameObject.Find("Input").GetComponent<InputField>().text;
        mustBeUpdate = true;
        // Find cannot locate an inactive object, which is how a later call sees the name entered.
        GameObject.Find("NameInputPanel").SetActive(false);
        UpdateScore();
    }
    private void GetInternetScore()
    {

    }

    /// <summary>
    /// Each score and name key is checked on its own, so a missing key is seeded while existing
    /// ones are kept. The default scores start at 2,000,000 and drop by 200,000 per rank down to
    /// 200,000, which gives CheckHightscore the descending order it needs.
    /// </summary>
    private void GetLocalScore()
    {
        if (PlayerPrefs.HasKey("LdSc1"))
        {
            scores[0] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc1"));
        }
        else
        {
            scores[0] = 2000000;
            PlayerPrefs.SetFloat("LdSc1", 2000000);
        }

        if (PlayerPrefs.HasKey("LdNm1"))
        {
            names[0] = PlayerPrefs.GetString("LdNm1");
        }
        else
        {
            names[0] = "Nova";
            PlayerPrefs.SetString("LdNm1", names[0]);
        }

        if (PlayerPrefs.HasKey("LdSc2"))
        {
            scores[1] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc2"));
        }
        else
        {
            scores[1] = 1800000;
            PlayerPrefs.SetFloat("LdSc2", 1800000);
        }

        if (PlayerPrefs.HasKey("LdNm2"))
        {
            names[1] = PlayerPrefs.GetString("LdNm2");
        }
        else
        {
            names[1] = "Blaze";
            PlayerPrefs.SetString("LdNm2", names[1]);
        }

        if (PlayerPrefs.HasKey("LdSc3"))
        {
            scores[2] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc3"));
        }
        else
        {
            scores[2] = 1600000;
            PlayerPrefs.SetFloat("LdSc3", 1600000);
        }

        if (PlayerPrefs.HasKey("LdNm3"))
        {
            names[2] = PlayerPrefs.GetString("LdNm3");
        }
        else
        {
            names[2] = "Comet";
            PlayerPrefs.SetString("LdNm3", names[2]);
        }

        if (PlayerPrefs.HasKey("LdSc4"))
        {
            scores[3] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc4"));
        }
        else
        {
            scores[3] = 1400000;
            PlayerPrefs.SetFloat("LdSc4", 1400000);
        }

        if (PlayerPrefs.HasKey("LdNm4"))
        {
            names[3] = PlayerPrefs.GetString("LdNm4");
        }
        else
        {
            names[3] = "Ember";
            PlayerPrefs.SetString("LdNm4", names[3]);
        }

        if (PlayerPrefs.HasKey("LdSc5"))
        {
            scores[4] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc5"));
        }
        else
        {
            scores[4] = 1200000;
            PlayerPrefs.SetFloat("LdSc5", 1200000);
        }

        if (PlayerPrefs.HasKey("LdNm5"))
        {
            names[4] = PlayerPrefs.GetString("LdNm5");
        }
        else
        {
            names[4] = "Quasar";
            PlayerPrefs.SetString("LdNm5", names[4]);
        }        

        if (PlayerPrefs.HasKey("LdSc6"))
        {
            scores[5] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc6"));
        }
        else
        {
            scores[5] = 1000000;
            PlayerPrefs.SetFloat("LdSc6", 1000000);
        }

        if (PlayerPrefs.HasKey("LdNm6"))
        {
            names[5] = PlayerPrefs.GetString("LdNm6");
        }
        else
        {
            names[5] = "Pixel";
            PlayerPrefs.SetString("LdNm6", names[5]);
        }       

        if (PlayerPrefs.HasKey("LdSc7"))
        {
            scores[6] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc7"));
        }
        else
        {
            scores[6] = 800000;
            PlayerPrefs.SetFloat("LdSc7", 800000);
        }

        if (PlayerPrefs.HasKey("LdNm7"))
        {
            names[6] = PlayerPrefs.GetString("LdNm7");
        }
        else
        {
            names[6] = "Vortex";
            PlayerPrefs.SetString("LdNm7", names[6]);
        }

        if (PlayerPrefs.HasKey("LdSc8"))
        {
            scores[7] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc8"));
        }
        else
        {
            scores[7] = 600000;
            PlayerPrefs.SetFloat("LdSc8", 600000);
        }

        if (PlayerPrefs.HasKey("LdNm8"))
        {
            names[7] = PlayerPrefs.GetString("LdNm8");
        }
        else
        {
            names[7] = "Zephyr";
            PlayerPrefs.SetString("LdNm8", names[7]);
        }    
        
        if (PlayerPrefs.HasKey("LdSc9"))
        {
            scores[8] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc9"));
        }
        else
        {
            scores[8] = 400000;
            PlayerPrefs.SetFloat("LdSc9", 400000);
        }

        if (PlayerPrefs.HasKey("LdNm9"))
        {
            names[8] = PlayerPrefs.GetString("LdNm9");
        }
        else
        {
            names[8] = "Dr Spark";
            PlayerPrefs.SetString("LdNm9", names[8]);
        }

        if (PlayerPrefs.HasKey("LdSc10"))
        {
            scores[9] = Convert.ToInt64(PlayerPrefs.GetFloat("LdSc10"));
        }
        else
        {
            scores[9] = 200000;
            PlayerPrefs.SetFloat("LdSc10", 200000);
        }
        if (PlayerPrefs.HasKey("LdNm10"))
        {
            names[9] = PlayerPrefs.GetString("LdNm10");
        }
        else
        {
            names[9] = "Nebula";
            PlayerPrefs.SetString("LdNm10", names[9]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // One redraw per request: the rows are looked up, the network calls run when tmpLocal is
        // false, and then the rows are filled from the arrays.
        if (mustBeUpdate)
        {
            AssigneScoreGameObject();
            if (!tmpLocal)
            {
                GetInternetScore();
                SendScore();
            }

            AssigneScore();
            mustBeUpdate = false;
        }
    }

    /// <summary>
    /// Repeats the Start setup for later scene loads, without reloading the table from PlayerPrefs.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "Score")
        {
            mustBeUpdate = true;
            // Add listeners
            GameObject go = GameObject.Find("Button");
            go.GetComponent<Button>().onClick.AddListener(() => NewScore());
            go = GameObject.Find("Input");
            go.GetComponent<InputField>().onEndEdit.AddListener((string s) => NewScore(s));
            // Compares against the arrays already in memory, which UpdateScore keeps in step with
            // what it saves.
            long totalScore = GameObject.Find("GameManager").GetComponent<ScoreManager>().GetTotalScore();     // get the current total score
            int scoreIndex = CheckHightscore(totalScore);    // check if is a new Hightscore
            if (scoreIndex == scores.Length)       //disactivate naming panel if not
            {
                GameObject.Find("NameInputPanel").SetActive(false);
            }
        }
    }
}
