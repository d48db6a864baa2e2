/*
 * Plays a sound prefab loaded from the Audio folder. An object carrying this component starts its
 * AudioSource on Start and destroys itself once playback stops.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class Sfx : MonoBehaviour
{
	AudioSource clip;

	void Start ()
	{
		clip = GetComponent<AudioSource> ();
		clip.Play ();
	}

	void Update ()
	{
		if (!clip.isPlaying)
			Destroy (gameObject);
	}

	public static void PlaySoundEffect (string sfxName)
	{
		Instantiate (Resources.Load ("Audio/" + sfxName));
	}
}
