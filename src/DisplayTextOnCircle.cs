using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the message "Draw", lays the characters of str on a circle of radius as child copies of
/// letter (which holds a Text), centred on angle and read clockwise, stepAngle degrees apart, each
/// turned to face outward. Each Draw replaces the letters of the previous one.
/// </summary>
public class DisplayTextOnCircle : MonoBehaviour {

    public string str = string.Empty;
    public GameObject letter;
    public float radius = 1f;
    public float angle = 90f;
    public float stepAngle = 10f;

    private GameObject[] letters = new GameObject[0];

    public void Draw()
    {
        foreach (GameObject l in letters)
        {
            Destroy(l);
        }
        letters = new GameObject[str.Length];
        for (int i = 0; i < str.Length; i++)
        {
            // For example 3 characters at 10 degrees around 90 sit at 100, 90 and 80.
            float charAngle = angle + (str.Length - 1) * stepAngle / 2 - i * stepAngle;
            GameObject ins = Instantiate(letter);
            ins.GetComponent<Text>().text = str[i].ToString();
            ins.transform.parent = transform;
            ins.transform.localPosition = new Vector3(radius * Mathf.Cos(charAngle * Mathf.Deg2Rad), radius * Mathf.Sin(charAngle * Mathf.Deg2Rad), 0);
            ins.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, transform.eulerAngles.z + charAngle - 90f));
            letters[i] = ins;
        }
    }
}
