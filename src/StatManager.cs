using System.Collections.Generic;
using UnityEngine;

public class StatManager : MonoBehaviour
{
    Dictionary<string, int> values;

    // Use this for initialization
    void Start()
    {
        values = new Dictionary<string, int>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Adds value to the running total for key, starting it at value on first use.
    /// </summary>
    public void AddStat(string key, int value)
    {
        if (values.ContainsKey(key))
            values[key] += value;
        else
            values.Add(key, value);
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<string, int> GetStat()
    {
        return values;
    }

    /// <summary>
    /// Totals restart on every level load.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        values = new Dictionary<string, int>();
    }
}
