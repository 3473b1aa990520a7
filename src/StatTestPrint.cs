using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatTestPrint : MonoBehaviour
{
    StatManager sm;

    // Use this for initialization
    void Start()
    {
        // Needs an object named "GameManager" that carries a StatManager.
        sm = GameObject.Find("GameManager").GetComponent<StatManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame: one "key: value" line per stat, in dictionary order.
        string text = "Stats:";
        foreach (KeyValuePair<string, int> pair in sm.GetStat())
        {
            text += "\n" + pair.Key + ": " + pair.Value;
        }
        Text txt = GetComponent<Text>();
        txt.text = text;
    }
}
