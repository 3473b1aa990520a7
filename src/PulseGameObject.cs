using UnityEngine;

/// <summary>
/// While isOn, the objects given to Run shrink to nothing and grow back once every period. It
/// stops, giving them back their scale, once their renderers are hidden.
/// </summary>
public class PulseGameObject : MonoBehaviour {

    public bool isOn;

    private GameObject[] objects;
    private Vector3[] scales;
    private float period;
    private float elapsedTime;

    // Update is called once per frame
    void Update () {
        if (isOn)
        {
            elapsedTime += Time.deltaTime;
            // 1 at the start of each period, 0 halfway.
            float factor = (1 + Mathf.Cos(Mathf.PI * 2f * elapsedTime / period)) / 2;
            if (!objects[0].GetComponent<Renderer>().enabled)
            {
                isOn = false;
                factor = 1;
            }
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].transform.localScale = scales[i] * factor;
            }
        }
    }

    public void Run(GameObject[] objects, bool isOn, float period)
    {
        this.objects = objects;
        this.isOn = isOn;
        this.period = period;
        elapsedTime = 0;
        scales = new Vector3[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            scales[i] = objects[i].transform.localScale;
        }
    }
}
