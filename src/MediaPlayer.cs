/*
 * A scene-persistent audio singleton with one source for one-shot effects and another for music.
 * The music volume is faded by coroutines, and musicVolumeCoroutine holds the one fade that is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MediaPlayer : MonoBehaviour
{
	public AudioClip tap;
	public AudioSource audioSource;
	public AudioSource musicSource;

	private static MediaPlayer instance = null;
	private Coroutine musicVolumeCoroutine;

	public static MediaPlayer Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<MediaPlayer> ();
			}
			return instance;
		}
	}

	internal void SetSoundVolume (float value)
	{
		audioSource.volume = value;
	}

	internal void SetMusicVolume (float value)
	{
		musicSource.volume = value;
	}

	void Awake ()
	{
		if (instance != null && instance != this) {
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}

		DontDestroyOnLoad (this.gameObject);
	}

	public void Click ()
	{
		audioSource.PlayOneShot (tap);
	}

	public void PlaySound (AudioClip audioClip)
	{
		audioSource.PlayOneShot (audioClip);
	}

	internal void StopMusic ()
	{
		musicSource.Stop ();
	}

	internal void PlayMusic ()
	{
		musicSource.Play ();
	}

	/// <summary>
	/// The stored fade is stopped first, so a new fade replaces the running one instead of
	/// competing with it.
	/// </summary>
	public void LowerMusicVolume()
	{
		if (musicVolumeCoroutine != null) {
			StopCoroutine (musicVolumeCoroutine);
		}
		musicVolumeCoroutine = StartCoroutine (LowerMusicSlowly ());
	}

	public void IncreaseMusicVolume()
	{
		if (musicVolumeCoroutine != null) {
			StopCoroutine (musicVolumeCoroutine);
		}
		musicVolumeCoroutine = StartCoroutine (IncreaseMusicVolumeSlowly ());
	}

	IEnumerator IncreaseMusicVolumeSlowly()
	{
		StopCoroutine (LowerMusicSlowly ());
		// Adds 0.01 every 0.1 s. Rising from 0.1 to the default target of 0.5 takes 40 steps,
		// about 4 seconds. The target is read again on each pass, so changing the setting during a
		// fade moves the end point.
		while (musicSource.volume < PrefUtils.GetMusicVolume()) {
			yield return new WaitForSeconds (0.1f);
			musicSource.volume += 0.01f;
		}
	}

	IEnumerator LowerMusicSlowly()
	{
		StopCoroutine (IncreaseMusicVolumeSlowly ());
		// Stops near 0.1, not at silence. Falling from 0.5 takes about 40 steps, roughly 4
		// seconds.
		while (musicSource.volume > 0.1f) {
			yield return new WaitForSeconds (0.1f);
			musicSource.volume -= 0.01f;
		}
	}
}
