using UnityEngine;
using System.Collections;

/// <summary>
/// Life out of maxLife. At 0 the object leaves its DeadBody behind, a kill by the player scores
/// scoreReward, a boss (it carries BossName) clears the level and the player (it carries
/// CreditManager) ends the run; then the object is destroyed.
/// </summary>
public class LifeManager : MonoBehaviour {

    public float maxLife = 100f;
    public GameObject DeadBody;
    public long scoreReward = 100;

    private float life;

    // Use this for initialization
    void Start () {
        life = maxLife;
    }

    /// <summary>
    /// Back to full life. Sent as "Reset" to every bullet taken from BulletManager.
    /// </summary>
    public void Reset()
    {
        life = maxLife;
    }

    /// <summary>
    /// 0 to 100: 30 of 120 gives 25.
    /// </summary>
    public float getPercentLife()
    {
        return life / maxLife * 100f;
    }

    public float getCurrentLife()
    {
        return life;
    }

    /// <summary>
    /// Sets life to percent (0 to 100) of maxLife without killing.
    /// </summary>
    public void SetLifePercentage(float percent)
    {
        life = maxLife * percent / 100f;
    }

    /// <summary>
    /// data[0] is the damage (float) and data[1] is true when the player caused it. Once life is
    /// at 0 further damage is ignored, so the object dies only once before Destroy takes effect.
    /// </summary>
    public void ApplyDamage(ArrayList data)
    {
        if (life <= 0)
            return;
        life -= (float)data[0];
        if (life > 0)
            return;
        life = 0;

        // The dead body takes the colour and pose of the object, as in ShieldManager.
        if (DeadBody != null)
        {
            GameObject piece = Instantiate(DeadBody);
            piece.GetComponent<SplitSpriteInTriangle>().Generate(GetComponent<ColorManager>().actualIdColor);
            piece.transform.position = transform.position;
            piece.transform.rotation = transform.rotation;
            piece.transform.localScale = transform.localScale;
        }

        ScoreManager scoreManager = GameObject.Find("GameManager").GetComponent<ScoreManager>();
        if ((bool)data[1])
            scoreManager.AddScore(scoreReward);
        if (GetComponent<BossName>() != null)
        {
            // Banked after the reward above so the boss kill counts; the level score then starts
            // again from 0, so the total is not counted twice here or in the next level.
            scoreManager.SaveScore();
            scoreManager.ResetScore();
            scoreManager.ShowScorePanel(false);
        }
        if (GetComponent<CreditManager>() != null)
            scoreManager.ShowScorePanel(true);

        Destroy(gameObject);
    }
}
