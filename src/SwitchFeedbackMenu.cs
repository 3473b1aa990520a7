using UnityEngine;

public class SwitchFeedbackMenu : MonoBehaviour
{
    public GameObject[] steps;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Hides only the step at id and shows all the others. An out-of-range id shows every step.
    /// </summary>
    public void Switch(int id)
    {
        int i = 0;
        foreach (GameObject step in steps)
        {
            if (i == id)
                step.SetActive(false);
            else
                step.SetActive(true);
            i++;
        }
    }
}
