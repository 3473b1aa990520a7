/*
 * Runs a boss whose attacks restart each time it loses another 20% of its life. Before the first
 * threshold it sends enemies and pooled bullets from fixed spawn objects. Each threshold crossed
 * turns the shield on and sets the phase to the number of thresholds crossed. It also starts a
 * 10-second phaseTime countdown: a ring attack while above 4, a pause from 4 down to 0, and then
 * the regular attack. That regular attack speeds up with each phase. Spawn handles both enemies
 * and bullets, facing each one outward from the world origin.
 */
using System.Collections;
using UnityEngine;

public class Boss2AI : MonoBehaviour
{
    public int phase = 0;

    private LifeManager lifeManager;
    private int nbShield = 0;

    public GameObject[] spawnBack;
    public GameObject[] spawnBullet;
    /// <summary>
    /// Twelve unparented points on a circle of radius 0.5 around the origin, 30 degrees apart, used
    /// by the ring attack.
    /// </summary>
    private GameObject[] spawnZone;

    public GameObject ennemies;
    public GameObject bullet;

    /// <summary>
    /// Counts down from 10 after each threshold; the range it is in chooses between ring attack,
    /// pause and regular attack.
    /// </summary>
    private float phaseTime = 10f;
    private int colorId = 0;
    private int ennemyColorId = 0;

    private float timeBeforePopEnnemies = 0f;
    private float timeBeforePopBullet = 0f;

    private int bulletType;
    private BulletManager bm;

    // Use this for initialization
    void Start()
    {
        lifeManager = GetComponent<LifeManager>();
        spawnZone = new GameObject[12];

        for (float angle = 0; angle < 12; angle++)
        {
            float x = 0.5f * Mathf.Cos(((Mathf.PI * 2f) / 12f) * angle);
            float y = 0.5f * Mathf.Sin(((Mathf.PI * 2f) / 12f) * angle);

            GameObject a = new GameObject();
            a.transform.position = new Vector3(x, y, 0f);

            spawnZone[(int)angle] = a;
        }

        bm = GameObject.Find("GameManager").GetComponent<BulletManager>();

        int i = 0;
        foreach (GameObject a in bm.bulletType)
        {
            if (a.GetComponent<SpriteRenderer>().sprite == bullet.GetComponent<SpriteRenderer>().sprite)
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

        // The int cast applies to 100 minus the life percentage before the integer division, so
        // 79.5% gives 20 / 20 = 1. Thresholds therefore fall at 80%, 60%, 40% and 20%. nbShield
        // rises by one per frame, so crossing two thresholds at once triggers on two frames in a
        // row. The current-life check keeps this from firing once life reaches zero.
        if (((int)(100f - lifeManager.getPercentLife()) / 20) != nbShield && lifeManager.getCurrentLife() > 0f)
        {
            // Restarts the sequence: 6 seconds of ring attack (phaseTime from 10 down to 4), a
            // 4-second pause, then the regular attack.
            timeBeforePopBullet = 1f;
            timeBeforePopEnnemies = 0f;
            phaseTime = 10f;
            colorId = 0;
            ennemyColorId = 0;
            nbShield++;
            GetComponentInChildren<ShieldManager>().isOn = true;
            phase = nbShield;
            AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase02", GameObject.Find("GameManager"));
        }

        if (phase == 0)
        {
            AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase01", GameObject.Find("GameManager"));
            // Held at 10 while in phase 0, so the countdown starts in full once the first
            // threshold is crossed.
            phaseTime = 10f;
            if(timeBeforePopEnnemies <= 0f)
            {
                Spawn(spawnBack[0], ennemies, -timeBeforePopEnnemies, ennemyColorId % 3);
                ennemyColorId++;
                timeBeforePopEnnemies += 0.6f;
            }

            if (timeBeforePopBullet <= 0f)
            {
                foreach (var item in spawnBullet)
                {
                    GameObject a = Spawn(item, bullet, -timeBeforePopBullet, colorId % 3);
                    a.GetComponent<moveFoward>().speed = 3f;
                }
                colorId++;
                timeBeforePopBullet += 0.2f;
            }

            timeBeforePopEnnemies -= Time.deltaTime;
            timeBeforePopBullet -= Time.deltaTime;
        }
        else
        {
            // Pause window: timers and colour counters are held at zero so the regular attack
            // fires both volleys on its first frame. Returning early skips every spawn.
            if(phaseTime <= 4f && phaseTime > 0)
            {
                timeBeforePopBullet = 0f;
                timeBeforePopEnnemies = 0f;
                colorId = 0;
                ennemyColorId = 0;
                phaseTime -= Time.deltaTime;
                return;
            }
            else if (phaseTime <= 0f)
            {
                if (timeBeforePopBullet <= 0f)
                {
                    foreach (var item in spawnBullet)
                    {
                        GameObject a = Spawn(item, bullet, -timeBeforePopBullet, colorId % 3);
                        a.GetComponent<moveFoward>().speed = 3f;
                    }
                    colorId++;
                    // Intervals shrink with the phase: in phase 3 bullets come every 0.2 - 0.04 =
                    // 0.16 seconds and enemy pairs every 0.6 - 0.02 = 0.58 seconds.
                    timeBeforePopBullet += 0.2f - ((phase - 1) * 0.02f);
                }
                if (timeBeforePopEnnemies <= 0f)
                {
                    Spawn(spawnBack[1], ennemies, -timeBeforePopEnnemies, ennemyColorId % 3);
                    Spawn(spawnBack[2], ennemies, -timeBeforePopEnnemies, ennemyColorId % 3);
                    ennemyColorId++;
                    timeBeforePopEnnemies += 0.6f - ((phase - 1) * 0.01f);
                }
                timeBeforePopEnnemies -= Time.deltaTime;
                timeBeforePopBullet -= Time.deltaTime;
                // The music switch is set to Phase01 on every frame of the regular attack, as it
                // is in phase 0.
                AkSoundEngine.SetSwitch("Music_Boss_Phases", "Phase01", GameObject.Find("GameManager"));
            }
            else
            {
                int[] spawnList = new int[] { };
                // Rotates the three colour ids by phase: phase 1 gives 1, 2, 0, phase 2 gives 2,
                // 0, 1 and phase 3 gives 0, 1, 2. The first entry colours the full ring and the
                // other two take turns on the random volleys.
                if (phase > 0)
                {
                    if (phase % 3 == 0)
                    {
                        spawnList = new int[] { 0, 1, 2 };
                    }
                    else if (phase % 3 == 1)
                    {
                        spawnList = new int[] { 1, 2, 0 };
                    }
                    else
                    {
                        spawnList = new int[] { 2, 0, 1 };
                    }
                }
                
                if (timeBeforePopEnnemies <= 0)
                {
                    foreach (GameObject spawnPoint in spawnZone)
                    {
                        Spawn(spawnPoint, ennemies, -timeBeforePopEnnemies, spawnList[0]);
                    }
                    // A full ring of 12 enemies comes every 1.75 seconds.
                    timeBeforePopEnnemies += 1.75f;
                }
                if (timeBeforePopBullet <= 0)
                {
                    ArrayList used = new ArrayList();
                    for (int i = 0; i < 4; i++)
                    {
                        int id = 0;

                        while (true) {
                            // Random.Range with ints excludes the maximum, so ids 0 to 11 are
                            // drawn. The loop redraws until it has four distinct ids, which always
                            // ends since 12 are available.
                            id = Random.Range(0, 12);
                            bool isUsed = false;
                            foreach (int a in used) {
                                if (id == a)
                                {
                                    isUsed = true;
                                }
                            }
                            if (!isUsed)
                                break;
                        }
                        // Each random volley of four uses one colour, switching between
                        // spawnList[1] and spawnList[2] as colorId alternates; volleys come every
                        // 2 seconds.
                        Spawn(spawnZone[id], ennemies, -timeBeforePopBullet, spawnList[1 + colorId % 2]);
                        used.Add(id);
                    }
                    colorId++;
                    timeBeforePopBullet += 2f;
                }
                timeBeforePopEnnemies -= Time.deltaTime;
                timeBeforePopBullet -= Time.deltaTime;
                phaseTime -= Time.deltaTime;
            }
        }

        
    }

    private GameObject Spawn(GameObject spawnPoint, GameObject obj, float delta, int colorId)
    {
        GameObject a;
        // Bullets come from the shared BulletManager pool while anything else is instantiated, and
        // only pooled bullets receive the Reset message.
        if (obj == bullet)
        {
            a = bm.GetBullet(bulletType);
        }
        else
        {
            a = Instantiate(obj);
        }
        a.tag = "Ennemy";
        a.layer = gameObject.layer;
        a.transform.position = spawnPoint.transform.position;
        Vector3 dir1 = spawnPoint.transform.position.normalized;
        // The arguments here are the reverse of Boss1AI's call, so the angle is negated before
        // rotating; the point (0.5, 0, 0) gives 90, which means a -90 degree turn.
        var ang = AngleSigned(Vector3.up, dir1, -Vector3.forward);
        a.transform.Rotate(new Vector3(0, 0, -ang));
        a.GetComponent<ColorManager>().actualIdColor = colorId;
        a.GetComponent<ColorManager>().SetColor(a.GetComponent<ColorManager>().actualIdColor);

        if (obj == bullet)
        {
            a.SendMessage("Reset");
        }

        // The time by which the spawn was late goes to the object's Move component.
        a.GetComponentInChildren<Move>().DoMove(delta);
        return a;
    }

    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
