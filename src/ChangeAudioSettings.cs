/*
 * Stores audio volume settings from menu sliders in PlayerPrefs. Start restores a slider from its
 * saved key when one exists. The music change is applied at once through MusicManager, while the
 * effect level is only saved here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeAudioSettings : MonoBehaviour {
    public bool isMusicSlider;
    public bool isEffectSlider;
	// Use this for initialization
	void Start () {
        if (isMusicSlider)
        {
            if (PlayerPrefs.HasKey("MusicLevel"))
                GetComponent<Slider>().value = PlayerPrefs.GetFloat("MusicLevel");
        }
        // Both flags may be set, in which case the effect value, read second, wins.
        if (isEffectSlider)
        {
            if (PlayerPrefs.HasKey("EffectLevel"))
                GetComponent<Slider>().value = PlayerPrefs.GetFloat("EffectLevel");
        }
    }
	
    public void ChangeMusicLevel(float val)
    {
        PlayerPrefs.SetFloat("MusicLevel", val);
        GameObject.Find("GameManager").GetComponent<MusicManager>().UpdateVolume();
    }

    public void ChangeEffectLevel(float val)
    {
        // Only saves the value. Nothing here applies it to playing sounds.
        PlayerPrefs.SetFloat("EffectLevel", val);
    }
}
