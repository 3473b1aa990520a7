using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Same score challenge as ChallengeCondition1, with the same pass and fail rule on ScoreWanted.
/// </summary>
public class ChallengeCondition3 : MonoBehaviour {

    public GameObject ScorePanel;
    public GameObject Timer;
    private float elapsedTime;

    public float TimeLimite = 45;
    public long ScoreWanted = 150000;
    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// For example, 75 s formats as "00:01:15".
    /// </summary>
    public string TimeToString(float time)
    {
        int sec = (int)(time % 60);
        int min = (int)(time / 60);
        int min2 = min % 60;
        int h = min / 60;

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

        // When time runs out, player input stops, the player becomes invulnerable and the panel
        // outcome is set by total score.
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
            elapsedTime += Time.deltaTime;
        }
    }
}
