/*
 * Drives a boss's bullet patterns from its remaining life. Each frame Update reads the LifeManager
 * percentage to choose phase 0, 1 or 2, builds rings of empty spawn GameObjects on a circle of
 * radius 0.5 the first time a phase needs them, and counts down per-pattern timers. When a timer
 * reaches zero, Update calls Shoot or ShootEnnemies, which turn the ring's parent and spawn one
 * object per ring point, aimed outward with AngleSigned. Phases 1 and 2 reuse the rings built in
 * phase 0. Scene "0" takes a separate one-shot path instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss6AI : MonoBehaviour
{
    /// <summary>
    /// Update only ever assigns 1 (life below 75%) or 2 (below 30%), so once the boss leaves phase
    /// 0 it never returns to it.
    /// </summary>
    public int phase;

    public GameObject bullet;
    public GameObject[] Ennemies;

    private GameObject spawnParent;
    /// <summary>
    /// In phase 0 this holds the 75-point outer ring, and in scene "0" a single point. Phases 1 and
    /// 2 fire from the same array.
    /// </summary>
    private GameObject[] spawnZone;

    /// <summary>
    /// Five points 72° apart. The rotation passed with them turns their parent a little more on
    /// every wave.
    /// </summary>
    private GameObject[] spawnZoneEnnemies;
    /// <summary>
    /// Five points under a parent attached to the boss. They are only built and used in phase 2.
    /// </summary>
    private GameObject[] spawnZoneBis;

    /// <summary>
    /// Each timer is decreased by Time.deltaTime and fires when it reaches zero or below. All of
    /// them start at 0, so the first volley of each pattern comes on the first frame it is checked.
    /// </summary>
    private float timeBeforePop;
    private float timeBeforePopEnnemies;
    private float timeBeforeSwap;

    /// <summary>
    /// Counts fast waves. nbWave % 3 picks the colour (0, 1, 2, 0, …), and nbWave % 40 decides when
    /// the turning direction flips.
    /// </summary>
    private int nbWave;
    /// <summary>
    /// Degrees turned per fast wave. The sign flips at waves 0, 40, 80…, so wave 0 already uses +5
    /// and waves 40 to 79 use -5.
    /// </summary>
    private float angle = -5.0f;

    private LifeManager lifeManager;

    private GameObject spawnParentBis;
    private GameObject spawnParentEnnemies;

    private int idLine;
    private int nbEnnemies;

    /// <summary>
    /// Guards the scene "0" path so it fires exactly once.
    /// </summary>
    private bool hadShoot;
    // Use this for initialization
    void Start()
    {
        lifeManager = GetComponent<LifeManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Skips all patterns while the game is paused, so no volley is fired during the pause.
        if (Time.timeScale == 0)
            return;

        if (SceneManager.GetActiveScene().name == "0")
        {
            if (!hadShoot)
            {
                // A single point at 270° on the 0.5 circle, about (0, -0.5). It has no parent, so
                // Shoot applies no rotation. It fires one bullet with colour id 3.
                spawnZone = new GameObject[1];

                float x = 0.5f * Mathf.Cos(Mathf.Deg2Rad * 270);
                float y = 0.5f * Mathf.Sin(Mathf.Deg2Rad * 270);

                GameObject tmpSpawn = new GameObject();

                tmpSpawn.transform.position = new Vector3(x, y, 0);

                spawnZone[0] = tmpSpawn;
                Shoot(0.0f, spawnZone, true, bullet, 3);

                hadShoot = true;
            }

            // Returning here keeps the life-based phases from ever running in this scene.
            return;
        }

        // Example: 50% gives phase 1, 20% gives phase 2, and 80% leaves phase unchanged.
        if (lifeManager.getPercentLife() < 75.0f && lifeManager.getPercentLife() >= 30.0f)
        {
            phase = 1;
        }
        else if (lifeManager.getPercentLife() < 30.0f)
        {
            phase = 2;
        }

        if (phase == 0)
        {
            // The null check makes the ring construction run only on the first phase-0 frame.
            if (spawnZoneEnnemies == null)
            {
                spawnZoneEnnemies = new GameObject[5];
                spawnZone = new GameObject[75];
                spawnParent = new GameObject();
                spawnParentEnnemies = new GameObject();

                // i = 0..4 gives angles 0°, 72°, 144°, 216° and 288°.
                for (float i = 0; i < 5; i++)
                {
                    float x = 0.5f * Mathf.Cos(Mathf.Deg2Rad * 72 * i);
                    float y = 0.5f * Mathf.Sin(Mathf.Deg2Rad * 72 * i);

                    GameObject tmpSpawn = new GameObject();

                    spawnParentEnnemies.transform.position = Vector3.zero;
                    tmpSpawn.transform.parent = spawnParentEnnemies.transform;
                    tmpSpawn.transform.position = new Vector3(x, y, 0);

                    spawnZoneEnnemies[(int)i] = tmpSpawn;
                }

                int j = 0;

                // 80 steps of 4.5° cover 0° to 355.5°. The steps i = 0, 16, 32, 48 and 64 land on
                // multiples of 72° and are skipped, because the five-point ring already sits
                // there. That leaves 75 points, exactly filling spawnZone, and j is their separate
                // write index.
                for (float i = 0; i < 80; i++)
                {
                    if ((i * 4.5f) % 72.0f == 0)
                        continue;

                    float x = 0.5f * Mathf.Cos(Mathf.Deg2Rad * 4.5f * i);
                    float y = 0.5f * Mathf.Sin(Mathf.Deg2Rad * 4.5f * i);

                    GameObject tmpSpawn = new GameObject();

                    spawnParent.transform.position = Vector3.zero;
                    // Both rings hang under spawnParentEnnemies, so the rotation applied through
                    // spawnZoneEnnemies turns this ring as well.
                    tmpSpawn.transform.parent = spawnParentEnnemies.transform;
                    tmpSpawn.transform.position = new Vector3(x, y, 0);

                    spawnZone[j] = tmpSpawn;

                    j++;
                }

            }

            if (timeBeforePopEnnemies <= 0)
            {
                if (nbWave % 40 == 0)
                {
                    angle *= -1;
                }

                Shoot(angle, spawnZoneEnnemies, true, bullet, nbWave % 3);
                nbWave++;
                // Adding rather than assigning carries over the overshoot. For example, -0.03
                // becomes 0.07, which keeps the average period at 0.1 s, with at most one wave per
                // frame.
                timeBeforePopEnnemies += 0.1f;
            }

            if (timeBeforePop <= 0)
            {
                // An angle of 0 fires the outer ring without turning it further. Its colour cycles
                // through idLine % 3.
                Shoot(0.0f, spawnZone, true, bullet, idLine % 3);
                idLine++;
                timeBeforePop += 1.8f;
            }

            timeBeforePopEnnemies -= Time.deltaTime;
            timeBeforePop -= Time.deltaTime;
        }

        // Same patterns as phase 0, but the outer ring fires every 1.2 s instead of 1.8 s.
        if (phase == 1)
        {
            if (timeBeforePopEnnemies <= 0)
            {
                if (nbWave % 40 == 0)
                {
                    angle *= -1;
                }

                Shoot(angle, spawnZoneEnnemies, true, bullet, nbWave % 3);
                nbWave++;
                timeBeforePopEnnemies += 0.1f;
            }

            if (timeBeforePop <= 0)
            {
                Shoot(0.0f, spawnZone, true, bullet, idLine % 3);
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
                // The parent sits on the boss and is attached to it, so later 30° turns pivot
                // around the boss.
                spawnParentBis.transform.position = transform.position;
                spawnParentBis.transform.parent = transform;
                spawnParentBis.transform.localScale = Vector3.one;

                for (float i = 0; i < 5; i++)
                {
                    float x = 0.5f * Mathf.Cos(Mathf.Deg2Rad * 72 * i);
                    float y = 0.5f * Mathf.Sin(Mathf.Deg2Rad * 72 * i);

                    GameObject tmpSpawn = new GameObject();

                    tmpSpawn.transform.parent = spawnParentBis.transform;
                    // Setting the world position after parenting places the points around the
                    // world origin, whatever the boss's position.
                    tmpSpawn.transform.position = new Vector3(x, y, 0);

                    spawnZoneBis[(int)i] = tmpSpawn;
                }
            }

            if (timeBeforePopEnnemies <= 0)
            {
                if (nbWave % 40 == 0)
                {
                    angle *= -1;
                }

                Shoot(angle, spawnZoneEnnemies, true, bullet, nbWave % 3);
                nbWave++;
                timeBeforePopEnnemies += 0.1f;
            }

            if (timeBeforePop <= 0)
            {
                Shoot(0.0f, spawnZone, true, bullet, idLine % 3);
                idLine++;
                // The outer ring fires every 1.6 s in this phase.
                timeBeforePop += 1.6f;
            }

            if (timeBeforeSwap <= 0)
            {
                // Every 3 s this turns the phase-2 ring 30° and spawns Ennemies[0] at each of its
                // 5 points, so Ennemies needs at least one entry.
                ShootEnnemies(30.0f, spawnZoneBis, true, Ennemies[0], nbEnnemies % 3);
                nbEnnemies++;
                timeBeforeSwap += 3.0f;
            }

            timeBeforePopEnnemies -= Time.deltaTime;
            timeBeforePop -= Time.deltaTime;
            timeBeforeSwap -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Returns the angle in degrees from v1 to v2, signed by the normal n: atan2(n·(v1×v2), v1·v2).
    /// Example: v1 = (1,0,0), v2 = up and n = (0,0,-1) give atan2(-1, 0) = -90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Variant that colours bullets by their position in the ring, j % 3, giving 0, 1, 2, 0, 1 for
    /// five points.
    /// </summary>
    private void Shoot(float ang, GameObject[] spawnZone, bool isShooting, GameObject obj)
    {
        // The parent is turned before spawning, so bullets take the points' updated positions.
        // There is no turn when the first point has no parent.
        if (spawnZone[0].transform.parent)
            spawnZone[0].transform.parent.transform.Rotate(new Vector3(0, 0, ang));

        // With isShooting false, the call only turns the ring.
        if (!isShooting)
            return;

        int j = 0;
        foreach (var spawn in spawnZone)
        {
            var bullet = Instantiate(obj);
            bullet.tag = "Ennemy";
            bullet.layer = this.gameObject.layer;
            bullet.transform.position = spawn.transform.position;
            bullet.GetComponent<moveFoward>().speed = 2;

            // Rotating by the angle from the spawn's position to world up carries up onto the
            // outward direction. For a point at (1,0,0), Rotate(0,0,-90) maps up onto +x.
            float angle = AngleSigned(spawn.transform.position, Vector3.up, -Vector3.forward);
            bullet.transform.Rotate(new Vector3(0, 0, angle));

            bullet.GetComponent<ColorManager>().actualIdColor = j % 3;

            j++;
        }
    }

    /// <summary>
    /// Same as the variant above, except every bullet in the volley gets the single colorId passed
    /// in.
    /// </summary>
    private void Shoot(float ang, GameObject[] spawnZone, bool isShooting, GameObject obj, int colorId)
    {
        if (spawnZone[0].transform.parent)
            spawnZone[0].transform.parent.transform.Rotate(new Vector3(0, 0, ang));

        if (!isShooting)
            return;

        foreach (var spawn in spawnZone)
        {
            var bullet = Instantiate(obj);
            bullet.tag = "Ennemy";
            bullet.layer = this.gameObject.layer;
            bullet.transform.position = spawn.transform.position;
            bullet.GetComponent<moveFoward>().speed = 2;

            float angle = AngleSigned(spawn.transform.position, Vector3.up, -Vector3.forward);
            bullet.transform.Rotate(new Vector3(0, 0, angle));

            bullet.GetComponent<ColorManager>().actualIdColor = colorId;
        }
    }

    /// <summary>
    /// Spawns whole objects instead of bullets. Unlike Shoot, it sets no speed, and it aims each
    /// object relative to the first point's local direction rather than world up.
    /// </summary>
    private void ShootEnnemies(float ang, GameObject[] spawnZone, bool isShooting, GameObject obj, int colorId)
    {
        if (spawnZone[0].transform.parent)
            spawnZone[0].transform.parent.transform.Rotate(new Vector3(0, 0, ang));

        if (!isShooting)
            return;

        foreach (var spawn in spawnZone)
        {
            var bullet = Instantiate(obj);
            bullet.tag = "Ennemy";
            bullet.layer = this.gameObject.layer;
            bullet.transform.position = spawn.transform.position;

            // The first point's own direction is the reference, so the object spawned there gets a
            // 0° turn and each other object is turned by the signed angle between its point and
            // the first.
            Vector3 v = spawnZone[0].transform.localPosition.normalized;
            float angle = AngleSigned(spawn.transform.localPosition.normalized, v, -Vector3.forward);
            bullet.transform.Rotate(new Vector3(0, 0, angle));
            bullet.GetComponent<ColorManager>().actualIdColor = colorId;
        }
    }
}
