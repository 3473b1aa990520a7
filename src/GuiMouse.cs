using UnityEngine;

/// <summary>
/// Hides this sprite while an object named Menu Panel is active, since Find skips inactive objects.
/// </summary>
public class GuiMouse : MonoBehaviour {



	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
       GameObject menuPanel= GameObject.Find("Menu Panel");
        if (menuPanel != null)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (!GetComponent<SpriteRenderer>().enabled)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
