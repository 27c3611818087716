/*
 * Keeps one sound object alive across scenes: the first instance survives scene loads, and later
 * copies destroy themselves. Background music is started only when Awake runs in SplashScene.
 * After each load, the volume becomes 0.05 in build index 2 and 1 everywhere else. One-shot clips
 * play through the object's own AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioSource BgSound;
	public AudioSource otherSound;

	public AudioClip ButtonClickedSound;
	public AudioClip LevelCOmpleteSound;
	public AudioClip LevelFailSound;

	public static SoundManager instance = null;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}

		if(Application.loadedLevelName == "SplashScene")
		{
			BgSound.Play();
		}
	}

	void OnLevelWasLoaded(int level)
	{
		// The level parameter is the build index of the scene just loaded.
		if(level == 2)
			BgSound.volume = 0.05f;
		else
			BgSound.volume = 1;
	}

	public void OnButtonPressedSound()
	{
		GetComponent<AudioSource>().PlayOneShot(ButtonClickedSound);
	}

	public void OnLevelComplete()
	{
		GetComponent<AudioSource>().PlayOneShot(LevelCOmpleteSound);
	}

	public void OnLevelFail()
	{
		GetComponent<AudioSource>().PlayOneShot(LevelFailSound);
	}
	
}
