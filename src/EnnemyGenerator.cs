using UnityEngine;

/// <summary>
/// Base of the spawners: Init at Start, then each frame Get with the time elapsed since Start and
/// activates the objects it returns.
/// </summary>
public abstract class EnnemyGenerator : MonoBehaviour {

    public float timeBetweenSpawn;
    public int nbByWave;
    public GeneratedGameObject[] ennemies;

    private float currentTime;

    // Use this for initialization
    void Start () {
        Init();
    }

    // Update is called once per frame
    void Update () {
        currentTime += Time.deltaTime;
        foreach (GameObject ennemy in Get(currentTime))
        {
            ennemy.SetActive(true);
        }
    }

    protected abstract void Init();

    /// <summary>
    /// Returns the objects to spawn this frame, inactive; an empty array when there are none.
    /// </summary>
    protected abstract GameObject[] Get(float currentTime);
}
