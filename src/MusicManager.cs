using UnityEngine;

/// <summary>
/// Applies the saved MusicLevel (the music slider's value) to the music through the Music_Volume
/// RTPC. With nothing saved, the sound engine keeps its own level.
/// </summary>
public class MusicManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        UpdateVolume();
    }

    public void UpdateVolume()
    {
        if (PlayerPrefs.HasKey("MusicLevel"))
            AkSoundEngine.SetRTPCValue("Music_Volume", PlayerPrefs.GetFloat("MusicLevel"));
    }
}
