/*
 * Makes a bullet burst into a ring of new bullets once it is far enough from the world origin.
 * Update checks that distance every frame. Shoot then finds the BulletManager type whose sprite
 * matches this bullet, requests nbPop bullets of that type, spreads them evenly and gives each
 * this bullet's colour, after which the original is destroyed.
 */
using UnityEngine;

public class BulletExplosionAfterDistance : MonoBehaviour {

    public GameObject bullet;
    public float distance = 2.5f;
    public float nbPop = 15.0f;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Magnitude of the world position, which is the distance from the origin (2.5 by default).
        if (transform.position.magnitude >= distance)
        {
            Shoot();
            Destroy(gameObject);
        }

    }
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
    public static float SignedAngle(Vector3 a, Vector3 b)
    {
        float angle = Vector3.Angle(a, b);
        return angle * Mathf.Sign(Vector3.Cross(a, b).y);
    }

    private void Shoot()
    {
        BulletManager bm = GameObject.Find("GameManager").GetComponent<BulletManager>();

        int type = 0;
        // type stops at the first entry with the same sprite. If none matches, it ends at
        // bulletType.Length.
        foreach (GameObject item in bm.bulletType)
        {
            if (item.GetComponent<SpriteRenderer>().sprite == bullet.GetComponent<SpriteRenderer>().sprite)
                break;
            type++;
        }

        for (float i = 0; i < nbPop; i++)
        {
            var ob = bm.GetBullet(type);
            ob.tag = "Ennemy";
            ob.layer = gameObject.layer;
            ob.transform.position = transform.position;
            ob.GetComponent<moveFoward>().speed = 2;
            ob.GetComponent<moveFoward>().KillAtCenter = false;
            // With nbPop 15 the step is 24°, offset by this bullet's own z rotation. For example,
            // z = 10 gives 10°, 34°, 58° and so on.
            ob.transform.Rotate(0, 0, (i * (360f / nbPop)) + transform.rotation.eulerAngles.z);
            ob.GetComponent<ColorManager>().actualIdColor = GetComponent<ColorManager>().actualIdColor;
            ob.GetComponent<ColorManager>().SetColor(ob.GetComponent<ColorManager>().actualIdColor);
            // Sends Reset to each new bullet after it is fully configured.
            ob.SendMessage("Reset");
        }
    }

}
