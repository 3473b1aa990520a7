/*
 * Runs a three-phase boss pattern that fires pooled bullets from rings of empty spawn points
 * placed around the world origin. Update picks the phase from the boss's remaining life
 * percentage. On each phase change it destroys the current rings, resets the volley counter and
 * changes the music switch. The active phase block then rebuilds its rings on demand and fires on
 * a countdown timer. Shoot spins a ring by rotating the shared parent of its points, then launches
 * one coloured bullet outward from each point.
 */
using UnityEngine;

public class Boss1AI : MonoBehaviour
{
    public int phase = 0;

    public GameObject bullet;
    private GameObject spawnParent = null;
    /// <summary>
    /// Points of the main ring, all children of spawnParent so rotating that parent spins the whole
    /// ring; null tells the active phase block to rebuild it on the next frame.
    /// </summary>
    private GameObject[] spawnZone = null;
    private GameObject[] spawnZoneBis = null;
    /// <summary>
    /// Countdown to the next volley; it can fall below zero within a frame, and that overshoot is
    /// passed to Shoot as the time the volley is late.
    /// </summary>
    private float timeBeforePop = 0f;
    /// <summary>
    /// Starts at zero, so the first frame below 25% life swaps phase at once; after that it swaps
    /// every 5 seconds.
    /// </summary>
    private float timeBeforeSwap;
    private int nbWave = 0;
    LifeManager lifeManager;
    GameObject spawnParentBis = null;
    /// <summary>
    /// Counts phase 1 volleys to choose which ones leave gaps; it is reset on every phase change so
    /// each pattern starts from its beginning.
    /// </summary>
    int idLine;

    private BulletManager bm;
    private int bulletType;

    // Use this for initialization
    void Start()
    {
        lifeManager = GetComponent<LifeManager>();
        bm = GameObject.Find("GameManager").GetComponent<BulletManager>();

        // Finds the index of the first BulletManager prefab whose sprite matches this boss's
        // bullet sprite; if none matches, i ends equal to the array length.
        int i = 0;
        foreach (GameObject a in bm.bulletType)
        {
            if(a.GetComponent<SpriteRenderer>().sprite == bullet.GetComponent<SpriteRenderer>().sprite)
            {
                break;
            }
            i++;
        }

        bulletType = i;

        AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase01", GameObject.Find("GameManager"));
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0f)
            return;

        // Life bands pick the phase: 75% to 50% is phase 1, 50% to 25% is phase 2, and below 25%
        // alternates between them. Above 75% the phase keeps its starting value of 0.
        if (lifeManager.getPercentLife() < 75f && lifeManager.getPercentLife() >= 50f)
        {
            if(phase != 1)
            {
                foreach (var item in spawnZone)
                {
                    Destroy(item);
                }
                spawnZone = null;
                Destroy(spawnParent);
                idLine = 0;
                AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase02", GameObject.Find("GameManager"));
            }
            phase = 1;
        }
        else if (lifeManager.getPercentLife() < 50f && lifeManager.getPercentLife() >= 25f)
        {
            if (phase != 2)
            {
                foreach (var item in spawnZone)
                {
                    Destroy(item);
                }
                spawnZone = null;
                Destroy(spawnParent);

                // Phase 0 has no second ring.
                foreach (var item in spawnZoneBis ?? new GameObject[0])
                {
                    Destroy(item);
                }
                spawnZoneBis = null;
                Destroy(spawnParentBis);
                idLine = 0;
                AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase03", GameObject.Find("GameManager"));
            }
            phase = 2;
        }
        else if (lifeManager.getPercentLife() < 25f)
        {
            // Below 25% life the boss flips between phase 1 and phase 2: from phase 1 it clears
            // both rings and goes to 2; from any other phase it clears the main ring and goes to
            // 1.
            if (timeBeforeSwap <= 0)
            {
                if (phase == 1)
                {
                    foreach (GameObject item in spawnZone)
                    {
                        Destroy(item);
                    }
                    spawnZone = null;
                    Destroy(spawnParent);

                    foreach (var item in spawnZoneBis)
                    {
                        Destroy(item);
                    }
                    spawnZoneBis = null;
                    Destroy(spawnParentBis);
                    phase = 2;

                    idLine = 0;
                    AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase03", GameObject.Find("GameManager"));
                }
                else
                {
                    foreach (GameObject item in spawnZone)
                    {
                        Destroy(item);
                    }
                    spawnZone = null;
                    Destroy(spawnParent);

                    phase = 1;
                    idLine = 0;
                    AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase02", GameObject.Find("GameManager"));
                }

                // Adding 5 rather than assigning it keeps the amount by which the timer went below
                // zero, so the swaps stay 5 seconds apart on average.
                timeBeforeSwap += 5;
            }
            else
                timeBeforeSwap -= Time.deltaTime;
        }

        if (phase == 0)
        {
            if(spawnZone == null)
            {
                spawnZone = new GameObject[15];
                spawnParent = new GameObject();
                // Builds 15 points on a circle of radius 0.5, 24 degrees apart; for example point
                // 1 is at about (0.457, 0.203).
                for (float angle = 0; angle < 15; angle++)
                {
                    float x = 0.5f * Mathf.Cos((Mathf.PI * 2f / 15f) * angle);
                    float y = 0.5f * Mathf.Sin((Mathf.PI * 2f / 15f) * angle);

                    GameObject a = new GameObject();
                    spawnParent.transform.position = Vector3.zero;

                    a.transform.parent = spawnParent.transform;
                    a.transform.position = new Vector3(x, y, 0f);

                    spawnZone[(int)angle] = a;
                }
            }

            // Fires every 0.2 seconds and turns the ring 3 degrees each time, so the spiral turns
            // 15 degrees per second.
            if (timeBeforePop <= 0f)
            {
                Shoot(3f, spawnZone, true, -timeBeforePop);
                timeBeforePop += 0.2f;
            }
            timeBeforePop -= Time.deltaTime;
        }

        if (phase == 1)
        {
            if (spawnZone == null)
            {
                spawnZone = new GameObject[15];
                spawnZoneBis = new GameObject[15];
                spawnParent = new GameObject();
                spawnParentBis = new GameObject();
                for (float angle = 0; angle < 15; angle++)
                {
                    float x = 0.5f * Mathf.Cos((Mathf.PI * 2f / 15f) * angle);
                    float y = 0.5f * Mathf.Sin((Mathf.PI * 2f / 15f) * angle);

                    GameObject a = new GameObject();
                    GameObject b = new GameObject();
                    spawnParent.transform.position = Vector3.zero;

                    a.transform.parent = spawnParent.transform;
                    a.transform.position = new Vector3(x, y, 0f);

                    spawnZone[(int)angle] = a;

                    spawnParentBis.transform.position = Vector3.zero;

                    b.transform.parent = spawnParentBis.transform;
                    b.transform.position = new Vector3(x, y, 0f);

                    spawnZoneBis[(int)angle] = b;
                }
            }

            if (timeBeforePop <= 0f)
            {
                // Every fourth volley (idLine 3, 7, 11 and so on) still turns the main ring but
                // fires nothing from it, leaving a gap in that spiral.
                if (idLine % 4 == 3)
                {
                    Shoot(3f, spawnZone, false, -timeBeforePop);
                }
                else
                {
                    Shoot(3f, spawnZone, true, -timeBeforePop);
                    
                }
                // The second ring turns the opposite way, so the two spirals cross.
                Shoot(-3f, spawnZoneBis, true, -timeBeforePop);
                timeBeforePop += 0.2f;
                idLine++;
            }
            timeBeforePop -= Time.deltaTime;
        }

        if (phase == 2)
        {
            if (spawnZone == null)
            {
                spawnZone = new GameObject[12];

                spawnParent = new GameObject();

                // Builds four groups of three points, with the groups 90 degrees apart and the
                // points in a group 12 degrees apart; for example i = 1, j = 2 sits at 114
                // degrees, stored at index 5.
                for (float i = 0; i < 4; i++)
                {
                    for (float j = 0; j < 3; j++)
                    {
                        float x = 0.5f * Mathf.Cos(((Mathf.PI / 2f) * i) + ((Mathf.PI / 15f) * j));
                        float y = 0.5f * Mathf.Sin(((Mathf.PI / 2f) * i) + ((Mathf.PI / 15f) * j));

                        GameObject a = new GameObject();
                        spawnParent.transform.position = Vector3.zero;

                        a.transform.parent = spawnParent.transform;
                        a.transform.position = new Vector3(x, y, 0f);

                        spawnZone[(int)i * 3 + (int)j] = a;
                    }
                }
            }

            if(timeBeforePop <= 0f)
            {
                // The spin reverses on a cycle of 30 volleys: waves 0 to 15 turn by -8.5 degrees
                // and waves 16 to 29 turn by +8.5, at one volley every 0.09 seconds.
                if(nbWave % 30 >= 0 && nbWave % 30 <= 15)
                {
                    Shoot(-8.5f, spawnZone, true, -timeBeforePop);
                }
                else
                {
                    Shoot(8.5f, spawnZone, true, -timeBeforePop);
                }
                nbWave++;
                timeBeforePop += 0.09f;
            }
            timeBeforePop -= Time.deltaTime;
        }
    }

    private void Shoot(float ang, GameObject[] spawnZone, bool isShooting, float delta)
    {
        // Every point in a ring shares one parent, so rotating the parent of the first point turns
        // all of them around the origin before any bullet is placed.
        spawnZone[0].transform.parent.transform.Rotate(new Vector3(0f, 0f, ang));
        if (!isShooting)
            return;

        int id = 0;
        foreach (GameObject spawnPoint in spawnZone)
        {
            // Each pooled bullet is activated, detached from any parent and placed at its point's
            // current world position, which already includes this call's rotation.
            GameObject a = bm.GetBullet(bulletType);
            a.SetActive(true);
            a.tag = "Ennemy";
            a.layer = gameObject.layer;
            a.transform.parent = null;
            a.transform.position = spawnPoint.transform.position;
            a.GetComponent<moveFoward>().speed = 2f;

            // The angle turns world up onto the point's direction from the origin; for example the
            // point (0.5, 0, 0) gives -90 degrees.
            var angSec = AngleSigned(spawnPoint.transform.position, Vector3.up, -Vector3.forward);
            a.transform.Rotate(new Vector3(0, 0, angSec));
            // Colours cycle 0, 1, 2 by point index, so in phase 2 each group of three gets one
            // bullet of each colour.
            a.GetComponent<ColorManager>().actualIdColor = id % 3;
            a.GetComponent<ColorManager>().SetColor(a.GetComponent<ColorManager>().actualIdColor);
            a.SendMessage("Reset");
            // The lateness of the volley goes to the bullet's Move component.
            a.GetComponentInChildren<Move>().DoMove(delta);

            id++;
        }
    }

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Signed angle in degrees from v1 to v2 about the axis n: the atan2 of the cross product's
        // part along n and the dot product. With n = -forward, v1 = right and v2 = up give -90.
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
