using UnityEngine;

/// <summary>
/// On the player. InputManager sends OnShoot every frame the fire input asks for it; while this is
/// enabled, one bullet goes toward the centre in the player's colour at most every fireRate
/// seconds.
/// </summary>
public class shoot : MonoBehaviour {

    public GameObject bullet;
    /// <summary>
    /// Seconds between two shots.
    /// </summary>
    public float fireRate = 0.1f;

    private float timeBeforeShot;

    // Update is called once per frame
    void Update () {
        if (timeBeforeShot > 0)
            timeBeforeShot -= Time.deltaTime;
    }

    void OnShoot()
    {
        // The message also reaches a disabled component.
        if (!enabled || timeBeforeShot > 0)
            return;

        // Player bullets are not in BulletManager's pool, so bm stays null and they are destroyed
        // when they go.
        GameObject b = Instantiate(bullet);
        Vector3 pos = transform.position;
        b.transform.position = pos;
        // Local up points from the player to the centre.
        b.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg + 90f);
        b.GetComponent<moveFoward>().KillAtCenter = true;
        b.GetComponent<ColorManager>().SetColor(GetComponent<ColorManager>().actualIdColor);
        // Adding keeps the rate steady; the overshoot left is under one frame.
        timeBeforeShot += fireRate;
    }
}
