using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchOnClick : MonoBehaviour
{

    public GameObject gameObject1;
    public GameObject gameObject2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each object is flipped on its own, so two objects in the same state stay in step rather than
    /// swap.
    /// </summary>
    public void switchActi()
    {
        gameObject1.SetActive(!gameObject1.activeSelf);
        gameObject2.SetActive(!gameObject2.activeSelf);
    }

    /// <summary>
    /// Forces exactly one of the two to be visible, whatever the current state.
    /// </summary>
    public void activateFirst()
    {
        gameObject1.SetActive(true);
        gameObject2.SetActive(false);
    }

    public void activateSecond()
    {
        gameObject1.SetActive(false);
        gameObject2.SetActive(true);
    }
}
