/*
 * Starts the MovieTexture on this RawImage and counts elapsed time. Once within 0.2 s of the end,
 * it sets the material colour to white as soon as the movie stops playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayVideo : MonoBehaviour {
    private float time;

    // Use this for initialization
    void Start () {
        MovieTexture movie = (MovieTexture)GetComponent<RawImage>().texture;
        movie.Play();
    }
	
	// Update is called once per frame
	void Update () {
        MovieTexture movie = (MovieTexture)GetComponent<RawImage>().texture;
        
        if (time >= movie.duration - 0.2f)
        {
            if (!movie.isPlaying)
            {
                GetComponent<RawImage>().material.color = Color.white;
            }
        }
        else
        {
            time += Time.deltaTime;
        }
	}
}
