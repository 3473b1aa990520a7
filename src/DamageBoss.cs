/*
 * Deals 1 damage to the object named Boss 1 once per second. The timer starts at zero, so the
 * first hit lands on the first frame, and nothing is sent while no such object exists.
 */
using UnityEngine;
using System.Collections;

public class DamageBoss : MonoBehaviour {
    private float timeBeforeDamage;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (timeBeforeDamage <= 0)
        {
            ArrayList data = new ArrayList();
            data.Add(1.0f);
            data.Add(false);
            data.Add(false);

            if (GameObject.Find("Boss 1") != null)
            {
                GameObject.Find("Boss 1").SendMessage("ApplyDamage", data);
            }
            timeBeforeDamage = 1.0f;
        }
        timeBeforeDamage -= Time.deltaTime;
	}
}
