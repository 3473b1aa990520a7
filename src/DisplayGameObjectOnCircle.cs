using UnityEngine;

/// <summary>
/// Shows nbEntities copies of entity as children on a circle of radius, the first at startAngle
/// and each next one stepAngle further (degrees, counter-clockwise from +X), copy i taking colour
/// id idColor[i]. Each Draw replaces the copies of the previous one.
/// </summary>
public class DisplayGameObjectOnCircle : MonoBehaviour {

    public GameObject entity;
    public float radius = 1f;
    public float startAngle;
    public float stepAngle;
    public int nbEntities;
    public int[] idColor;

    private GameObject[] entities = new GameObject[0];

    public void Draw()
    {
        foreach (GameObject e in entities)
        {
            Destroy(e);
        }
        entities = new GameObject[nbEntities];
        for (int i = 0; i < nbEntities; i++)
        {
            float angle = (startAngle + i * stepAngle) * Mathf.Deg2Rad;
            GameObject ins = Instantiate(entity);
            // ColorManager tints the copy with this id at its Start.
            ins.GetComponent<ColorManager>().actualIdColor = idColor[i];
            ins.transform.parent = transform;
            ins.transform.localPosition = new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0);
            entities[i] = ins;
        }
    }
}
