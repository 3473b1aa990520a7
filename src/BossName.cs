using UnityEngine;

/// <summary>
/// Holds the boss's colour sequence, which BossAlarm reads.
/// </summary>
public class BossName : MonoBehaviour {

    public int[] bossName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
