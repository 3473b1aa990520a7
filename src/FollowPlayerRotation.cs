using UnityEngine;

/// <summary>
/// Keeps the object's local up pointing the way the player lies from the centre.
/// </summary>
public class FollowPlayerRotation : MonoBehaviour {

    private GameObject player;

    // Use this for initialization
    void Start () {
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update () {
        Vector3 pos = player.transform.position;
        // Angle 0 leaves up at +Y, so the player's angle from +X is taken back by 90.
        float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - 90f;
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
