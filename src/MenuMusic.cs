/*
 * Keeps one MenuMusic object alive across scene loads and applies the saved music and SFX volumes
 * to the mixer; it destroys itself when the scene with build index 2 loads.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MenuMusic : MonoBehaviour {

	static MenuMusic musicInstance;
	public AudioMixer mixer;
	private int muteTreshold = -60;
    public static MenuMusic instance
    {
        get
        {
            if (musicInstance == null)
            {
                musicInstance = FindObjectOfType<MenuMusic>();
                DontDestroyOnLoad(musicInstance.gameObject);
            }

            return musicInstance;
        }
    }



    void Awake()
    {
        if (musicInstance == null)
        {
            musicInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A second copy from a later scene destroys its own object, so only the first
            // registered one survives.
            if (this != musicInstance)
                Destroy(this.gameObject);
        }

		mixer.SetFloat ("MusicVolume", PlayerPrefs.GetFloat ("musicVolume"));
		mixer.SetFloat ("SFXVolume", PlayerPrefs.GetFloat ("sfxVolume"));

		// A saved volume at or below -60 is replaced with -80, so a slider near its minimum mutes
		// the group instead of leaving it faintly audible.
		if (PlayerPrefs.GetFloat ("musicVolume") <= muteTreshold) {
			mixer.SetFloat ("MusicVolume", -80);
		}

		if (PlayerPrefs.GetFloat ("sfxVolume") <= muteTreshold) {
			mixer.SetFloat ("SFXVolume", -80);
		}
    }

	private void OnLevelWasLoaded(int level){
		if (level == 2){
			Destroy (this.gameObject);
		}
	}
}
