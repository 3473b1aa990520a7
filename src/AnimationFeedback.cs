/*
 * Steps through a sequence of panels one at a time, renaming the child Text called Text to SEND on
 * the last panel and calling SendFeedback.Send when Next is pressed there.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationFeedback : MonoBehaviour {
    public int step;
    public GameObject[] steps;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void Next()
    {
        // With three steps, calls move 0→1, then 1→2 and rename the label; the third call sends.
        if (step + 1 != steps.Length)
        {
            step++;
            steps[step-1].SetActive(false);
            steps[step].SetActive(true);
            if(step + 1 == steps.Length){
                Text[] texts = this.GetComponentsInChildren<Text>();
                foreach (Text text in texts)
                {
                    if (text.name == "Text")
                    {
                        text.text = "SEND";
                    }
                }
            }
        }
        else
        {
            GetComponent<SendFeedback>().Send();
        }
    }
}
