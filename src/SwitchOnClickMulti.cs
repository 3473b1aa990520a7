using UnityEngine;

public class SwitchOnClickMulti : MonoBehaviour
{

    public GameObject[] gameObjects;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows only the object at newActi. An out-of-range index hides them all.
    /// </summary>
    public void switchActi(int newActi)
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (i == newActi)
                gameObjects[i].SetActive(true);
            else
                gameObjects[i].SetActive(false);
        }
    }
}
