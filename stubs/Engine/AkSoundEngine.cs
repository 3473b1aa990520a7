// Stand-in for the sound engine's API (AkSoundEngine): no audio; each call is kept, as a line such as
// "PostEvent Play_Music_Level", in a list that the host can read.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    public static readonly List<string> calls = new List<string>();
    public static uint PostEvent(string eventName, GameObject gameObject) { calls.Add("PostEvent " + eventName); return 1; }
    public static void PostTrigger(string trigger, GameObject gameObject) => calls.Add("PostTrigger " + trigger);
    public static void SetSwitch(string switchGroup, string switchState, GameObject gameObject) => calls.Add("SetSwitch " + switchGroup + " " + switchState);
    public static void SetRTPCValue(string name, float value) => calls.Add("SetRTPCValue " + name + " " + value);
    public static void StopAll() => calls.Add("StopAll");
    public static void StopAll(GameObject gameObject) => calls.Add("StopAll " + gameObject.name);
}
