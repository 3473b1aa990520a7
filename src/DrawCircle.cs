using UnityEngine;

/// <summary>
/// Draws a circle of radCircle around the object on its LineRenderer. With endScale above 0 it
/// grows by stepScale per second and is destroyed once its scale reaches endScale; with
/// isColorFading the line takes currentColor, its alpha going from 1 toward 0 as it grows.
/// </summary>
public class DrawCircle : MonoBehaviour {

    public float radCircle = 1f;
    public int nbPoints = 60;
    public float endScale;
    public float stepScale = 1f;
    public bool isColorFading;
    public Color currentColor = Color.white;

    private LineRenderer lr;

    // Use this for initialization
    void Start () {
        lr = GetComponent<LineRenderer>();
        // Positions are local so the circle follows the object's position, rotation and scale.
        lr.useWorldSpace = false;
        // One extra vertex closes the circle on its first point.
        lr.SetVertexCount(nbPoints + 1);
        for (int i = 0; i <= nbPoints; i++)
        {
            float angle = i * Mathf.PI * 2f / nbPoints;
            lr.SetPosition(i, new Vector3(radCircle * Mathf.Cos(angle), radCircle * Mathf.Sin(angle), 0));
        }
    }

    // Update is called once per frame
    void Update () {
        if (endScale > 0)
        {
            transform.localScale += new Vector3(stepScale, stepScale, stepScale) * Time.deltaTime;
            if (isColorFading)
            {
                currentColor.a = 1 - transform.localScale.x / endScale;
                lr.SetColors(currentColor, currentColor);
            }
            if (transform.localScale.x >= endScale)
            {
                Destroy(gameObject);
            }
        }
    }
}
