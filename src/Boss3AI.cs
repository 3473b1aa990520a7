/*
 * Runs a boss bullet pattern in three phases chosen from the boss's remaining life percentage.
 * Phase 0 builds two rings of spawn points around the world origin: a five-point ring that turns a
 * few degrees per wave and a denser ring. Each frame, per-pattern countdown timers decide when a
 * Shoot overload pulls pooled bullets from the BulletManager and aims them outward from the
 * origin. Phases 1 and 2 reuse those rings with different line intervals, and phase 2 adds a ring
 * parented to the boss whose points spawn new instances of the first Ennemies prefab through
 * ShootEnnemies. The rings are built lazily on first use, so the phase 1 and 2 branches rely on
 * the arrays created in phase 0.
 */
using System;
using UnityEngine;

public class Boss3AI : MonoBehaviour
{
    public int phase;
    public GameObject bullet;
    public GameObject[] Ennemies;
    private GameObject spawnParent;
    private GameObject[] spawnZone;
    private GameObject[] spawnZoneEnnemies;
    private GameObject[] spawnZoneBis;
    private float timeBeforePop;
    private float timeBeforePopEnnemies;
    private float timeBeforeSwap;
    private float angle = -5.0f;
    private int nbWave;
    private LifeManager lifeManager;
    private GameObject spawnParentBis;
    private GameObject spawnParentEnnemies;
    private int idLine;
    private int nbEnnemies;
    private int bulletType;
    private BulletManager bm;

    private void Start()
    {
        lifeManager = GetComponent<LifeManager>();
        // Finds the pool index whose prefab sprite matches the bullet prefab's sprite; if none
        // matches, the loop runs out and bulletType equals the pool's length.
        bm = GameObject.Find("GameManager").GetComponent<BulletManager>();
        int i = 0;
        foreach (GameObject obj in bm.bulletType)
        {
            if (obj.GetComponent<SpriteRenderer>().sprite == bullet.GetComponent<SpriteRenderer>().sprite)
            {
                break;
            }
            i++;
        }
        bulletType = i;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0)
            return;

        // Phase is only ever set to 1 or 2 here, so once life drops below 75 the boss never
        // returns to phase 0, even if life rises again.
        if (lifeManager.getPercentLife() < 75 && lifeManager.getPercentLife() >= 30)
            phase = 1;
        else if (lifeManager.getPercentLife() < 30) phase = 2;


        if (phase == 0)
        {
            if (spawnZoneEnnemies == null)
            {
                // Both rings have radius 0.5; the five points sit at steps of 2π/5 (72°).
                spawnZoneEnnemies = new GameObject[5];
                spawnZone = new GameObject[75];

                spawnParent = new GameObject();
                spawnParentEnnemies = new GameObject();
                for (float i = 0; i < 5; i++)
                {
                    float x = 0.5f * Mathf.Cos(1.25663706f * i);
                    float y = 0.5f * Mathf.Sin(1.25663706f * i);

                    GameObject spawnPoint = new GameObject();
                    spawnParentEnnemies.transform.position = Vector3.zero;
                    spawnPoint.transform.parent = spawnParentEnnemies.transform;
                    spawnPoint.transform.position = new Vector3(x, y, 0);
                    spawnZoneEnnemies[(int)i] = spawnPoint;
                }

                int j = 0;
                for (float i = 0; i < 80; i++)
                {
                    // i * 4.5 is the angle in degrees (80 steps of 2π/80), so i = 0, 16, 32, 48
                    // and 64 are skipped because they fall on the five-point ring's angles,
                    // leaving exactly 75 points for the 75-slot array.
                    if (i * 4.5f % 72 == 0)
                        continue;
                    
                    float x = 0.5f * Mathf.Cos(0.07853981634f * i);
                    float y = 0.5f * Mathf.Sin(0.07853981634f * i);

                    GameObject spawnPoint = new GameObject();
                    spawnParent.transform.position = Vector3.zero;
                    spawnPoint.transform.parent = spawnParentEnnemies.transform;
                    spawnPoint.transform.position = new Vector3(x, y, 0);
                    spawnZone[j] = spawnPoint;
                    j++;
                }
            }

            if (timeBeforePopEnnemies <= 0)
            {
                // At nbWave 0 the angle flips from -5 to 5, and it flips again every 40 waves, so
                // the ring turns 5° per wave for 4 seconds at the 0.1 s interval, then reverses.
                if (nbWave % 40== 0)
                    angle *= -1;
                // nbWave%3 is an int, so this calls the colorId overload; the negated timer is how
                // far the tick overshot, handed on to Move.DoMove.
                Shoot(angle, spawnZoneEnnemies, true, bullet, nbWave%3, -timeBeforePopEnnemies);
                nbWave++;
                // Adding the interval instead of resetting keeps the cadence steady: a timer at
                // -0.03 fires with delta 0.03 and becomes 0.07. At most one volley fires per
                // frame, so a long frame leaves the timer negative for the next frame.
                timeBeforePopEnnemies += 0.1f;
            }

            if (timeBeforePop <= 0)
            {
                Shoot(0, spawnZone, true, bullet, idLine%3, -timeBeforePop);
                idLine++;
                timeBeforePop += 1.8f;
            }

            timeBeforePopEnnemies -= Time.deltaTime;
            timeBeforePop -= Time.deltaTime;
        }

        if (phase == 1)
        {
            if (timeBeforePopEnnemies <= 0)
            {
                if (nbWave % 40== 0)
                    angle *= -1;
                Shoot(angle, spawnZoneEnnemies, true, bullet, nbWave%3, -timeBeforePopEnnemies);
                nbWave++;
                timeBeforePopEnnemies += 0.1f;
            }

            if (timeBeforePop <= 0)
            {
                // Phase 1 only shortens the dense ring's interval from 1.8 s to 1.2 s; the
                // five-point pattern is unchanged.
                Shoot(0, spawnZone, true, bullet, idLine%3, -timeBeforePop);
                idLine++;
                timeBeforePop += 1.2f;
            }

            timeBeforePopEnnemies -= Time.deltaTime;
            timeBeforePop -= Time.deltaTime;
        }

        if (phase == 2)
        {
            if (spawnZoneBis == null)
            {
                spawnParentBis = new GameObject();
                spawnZoneBis = new GameObject[5];
                // Unlike the origin-centred rings, this one is a child of the boss, so it moves
                // with it.
                spawnParentBis.transform.position = transform.position;
                spawnParentBis.transform.parent = transform;
                spawnParentBis.transform.localScale = Vector3.one;
                for (float i = 0; i < 5; i++)
                {
                    float x = 0.5f * Mathf.Cos(1.25663706f * i);
                    float y = 0.5f * Mathf.Sin(1.25663706f * i);

                    GameObject spawnPoint = new GameObject();
                    spawnPoint.transform.parent = spawnParentBis.transform;
                    spawnPoint.transform.position = new Vector3(x, y, 0);
                    spawnZoneBis[(int)i] = spawnPoint;
                }
            }


            if (timeBeforePopEnnemies <= 0)
            {
                if (nbWave % 40 == 0)
                    angle *= -1;
                Shoot(angle, spawnZoneEnnemies, true, bullet, nbWave%3, -timeBeforePopEnnemies);
                nbWave++;
                timeBeforePopEnnemies += 0.1f;
            }

            if (timeBeforePop <= 0)
            {
                Shoot(0, spawnZone, true, bullet, idLine%3, -timeBeforePop);
                idLine++;
                timeBeforePop += 1.6f;
            }

            if (timeBeforeSwap <= 0)
            {
                // Each call turns the boss-attached ring by 30° before spawning, once every 3
                // seconds.
                ShootEnnemies(30, spawnZoneBis, true, Ennemies[0], nbEnnemies%3, -timeBeforeSwap);
                nbEnnemies++;
                timeBeforeSwap += 3f;
            }

            timeBeforePopEnnemies -= Time.deltaTime;
            timeBeforePop -= Time.deltaTime;
            timeBeforeSwap -= Time.deltaTime;
        }
    }


    /// <summary>
    /// Signed angle in degrees from v1 to v2 about axis n, in the range -180 to 180. Example: v1 =
    /// (1,0,0), v2 = up, n = -forward gives atan2(-1, 0) = -90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return (float)Math.Atan2(
                   Vector3.Dot(n, Vector3.Cross(v1, v2)),
                   Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Variant that starts every bullet at the origin and cycles colours 0, 1, 2 by position in the
    /// ring instead of one colour per volley.
    /// </summary>
    void Shoot(float ang, GameObject[] spawnZone, bool isShooting, GameObject obj, float delta)
    {
        // The ring is turned through the first point's parent, so every point in the array is
        // expected to share that parent.
        spawnZone[0].transform.parent.transform.Rotate(new Vector3(0, 0, ang));

        if (!isShooting) return;

        int i = 0;

        foreach (var spawn in spawnZone)
        {
            
            GameObject bullet = bm.GetBullet(bulletType);
            
            bullet.tag = "Ennemy";
            bullet.layer = gameObject.layer;
            bullet.transform.position = Vector3.zero;
            bullet.GetComponent<moveFoward>().speed = 2f;

            // Rotating by the angle from the point's direction to up turns the bullet's up axis
            // onto that direction; for a point at (0.5, 0) the -90° rotation makes it face +x,
            // away from the origin.
            float angle = AngleSigned(spawn.transform.position, Vector3.up, -Vector3.forward);
            bullet.transform.Rotate(new Vector3(0, 0, angle));
            bullet.GetComponent<ColorManager>().actualIdColor = i%3;
            bullet.GetComponent<ColorManager>().SetColor(bullet.GetComponent<ColorManager>().actualIdColor);
            bullet.SendMessage("Reset");   
            bullet.GetComponentInChildren<Move>().DoMove(delta);
            
            i++;
        }
    }
    void Shoot(float ang, GameObject[] spawnZone, bool isShooting, GameObject obj, int colorId, float delta)
    {
        spawnZone[0].transform.parent.transform.Rotate(new Vector3(0, 0, ang));

        if (!isShooting) return;
        foreach (var spawn in spawnZone)
        {
            GameObject bullet = bm.GetBullet(bulletType);
            bullet.tag = "Ennemy";
            bullet.layer = gameObject.layer;
            // Bullets start on their spawn point, and the aim uses that world position, so each
            // travels radially away from the world origin, not from the boss.
            bullet.transform.position = spawn.transform.position;
            bullet.GetComponent<moveFoward>().speed = 2f;
      
            float angle = AngleSigned(spawn.transform.position, Vector3.up, -Vector3.forward);
            bullet.transform.Rotate(new Vector3(0, 0, angle));
            bullet.GetComponent<ColorManager>().actualIdColor = colorId;
            bullet.GetComponent<ColorManager>().SetColor(bullet.GetComponent<ColorManager>().actualIdColor);
            // Reset is sent after position, rotation and colour are set, and DoMove runs last so
            // the overshoot delta applies to the configured bullet.
            bullet.SendMessage("Reset");
           
            bullet.GetComponentInChildren<Move>().DoMove(delta);
        }
    }

    void ShootEnnemies(float ang, GameObject[] spawnZone, bool isShooting, GameObject obj, int colorId, float delta)
    {
        spawnZone[0].transform.parent.transform.Rotate(new Vector3(0, 0, ang));

        if (!isShooting) return;
        foreach (var spawn in spawnZone)
        {
            // Creates a fresh instance of the prefab each time instead of drawing from the
            // BulletManager pool.
            GameObject bullet = Instantiate(obj);
            bullet.tag = "Ennemy";
            bullet.layer = gameObject.layer;
            bullet.transform.position = Vector3.zero;
        
        
            // Angles are measured from the first point's local direction, so the first spawn gets
            // no extra rotation and the others are offset by their place around the ring.
            Vector3 axis = spawnZone[0].transform.localPosition.normalized;
            float angle = AngleSigned(spawn.transform.localPosition.normalized, axis, -Vector3.forward);
            bullet.transform.Rotate(new Vector3(0, 0, angle));
            bullet.GetComponent<ColorManager>().actualIdColor = colorId;
            bullet.GetComponentInChildren<Move>().DoMove(delta);
        }
    }
}
