/*
 * Survival challenge against a boss. Start disables shooting and slow-time, then spawns the boss
 * with all of its sprite renderers turned off. During the countdown, Update pins the boss's life
 * while its Boss1AI is enabled. When timeWanted is reached, it locks the player, makes them
 * invulnerable and shows the score panel with elapsed time as the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeCondition2 : MonoBehaviour {

    public GameObject ScorePanel;
    public GameObject Timer;
    private float elapsedTime;
    public GameObject boss;
    private GameObject b;

    public float timeWanted = 45.0f;
    public float bossLifePercentage = 100.0f;

    // Use this for initialization
    void Start () {

        GameObject gameManager = GameObject.Find("GameManager");

        GameObject.Find("Player Controller").GetComponent<shoot>().enabled = false;
        gameManager.GetComponent<InputManager>().canSlowTime = false;


        b = Instantiate(boss);

        SpriteRenderer[] rend = b.GetComponentsInChildren<SpriteRenderer>();
        // Only the renderers are disabled, so the boss object and its scripts stay active.
        foreach (var item in rend)
            item.enabled = false;
    }

    public string TimeToString(float time)
    {
        int sec = (int)(time % 60);
        int min = (int)(time / 60);
        int min2 = min % 60;
        int h = min / 60;

        return h.ToString("00") + ":" + min2.ToString("00") + ":" + sec.ToString("00");
    }

    // Update is called once per frame
    void Update()
    {
        if (ScorePanel.activeSelf)
        {
            // The result shown is the survival time, not a score.
            GameObject.Find("TotalScore").GetComponent<Text>().text = TimeToString(elapsedTime);
            Timer.SetActive(false);
            return;
        }

        if (!(elapsedTime < timeWanted))
        {
            Timer.SetActive(false);

            GameObject gameManager = GameObject.Find("GameManager");

            GameObject.Find("Player Controller").GetComponent<shoot>().enabled = false;
            gameManager.GetComponent<InputManager>().canSlowTime = false;
            gameManager.GetComponent<InputManager>().canMove = false;

            GameObject.Find("Player Controller").GetComponent<CreditManager>().isInvunerable = true;


            // Unlike the score challenges, this always passes false.
            GameObject.Find("GameManager").GetComponent<ScoreManager>().ShowScorePanel(false);

            GameObject.Find("TotalScore").GetComponent<Text>().text = TimeToString(elapsedTime);
        }
        else
        {
            // Re-applied every frame, so the boss's life stays at bossLifePercentage while its AI
            // component is enabled.
            if(b.GetComponentInChildren<Boss1AI>().enabled)
                b.GetComponentInChildren<LifeManager>().SetLifePercentage(bossLifePercentage);

            GameObject gameManager = GameObject.Find("GameManager");
            // Slow-time is forced off every frame, not just once in Start.
            gameManager.GetComponent<InputManager>().canSlowTime = false;

            Timer.SetActive(true);
            Timer.GetComponent<Text>().text = "Time:\n" + TimeToString((timeWanted - elapsedTime));
            // elapsedTime stops growing after the limit, so the final text shows about timeWanted.
            // For example, 45.01 is shown as "00:00:45".
            elapsedTime += Time.deltaTime;
        }
    }
}
