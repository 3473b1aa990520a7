/*
 * Timed score challenge. Update counts elapsedTime up to TimeLimite and shows the time remaining.
 * At the limit, it locks the player's shooting, slow-time and movement, makes the player
 * invulnerable, and calls ShowScorePanel with true when the total is below ScoreWanted and false
 * otherwise. Once ScorePanel is active, each frame only refreshes the total and hides the timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeCondition1 : MonoBehaviour {

    public GameObject ScorePanel;
    public GameObject Timer;
    private float elapsedTime;

    public float TimeLimite = 45;
    public long ScoreWanted = 150000;
    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Truncates to whole seconds. Example: 3725.4 gives sec 5, min 62, min2 2 and h 1, shown as
    /// "01:02:05".
    /// </summary>
    public string TimeToString(float time)
    {
        int sec = (int)(time % 60);
        int min = (int)(time/60);
        int min2 = min % 60;
        int h = min/60;

        return h.ToString("00") + ":" + min2.ToString("00") + ":" + sec.ToString("00");
    }

    // Update is called once per frame
    void Update () {
		if(ScorePanel.activeSelf)
        {
            GameObject.Find("TotalScore").GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<ScoreManager>().GetTotalScoreFormat();
            Timer.SetActive(false);
            return;
        }

        // This block repeats every frame until ScorePanel becomes active.
        if (!(elapsedTime < TimeLimite))
        {
            Timer.SetActive(false);

            GameObject gameManager = GameObject.Find("GameManager");

            GameObject.Find("Player Controller").GetComponent<shoot>().enabled = false;
            gameManager.GetComponent<InputManager>().canSlowTime = false;
            gameManager.GetComponent<InputManager>().canMove = false;

            GameObject.Find("Player Controller").GetComponent<CreditManager>().isInvunerable = true;


            if (gameManager.GetComponent<ScoreManager>().GetTotalScore() < ScoreWanted)
            {
                gameManager.GetComponent<ScoreManager>().ShowScorePanel(true);
            }
            else
                gameManager.GetComponent<ScoreManager>().ShowScorePanel(false);

            GameObject.Find("TotalScore").GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<ScoreManager>().GetTotalScoreFormat();
        }
        else
        {
            Timer.SetActive(true);
            Timer.GetComponent<Text>().text = "Time:\n" + TimeToString((TimeLimite - elapsedTime));
            // The time is added after the text is drawn, so the first frame shows the full limit.
            elapsedTime += Time.deltaTime;
        }
    }
}
