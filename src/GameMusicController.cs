using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMusicController : MonoBehaviour {

	//main menu music components
	public AudioClip mainManu;
	//battle music components
	public AudioClip battleMusic1;
	public AudioClip battleMusic2;
	public AudioClip battleMusic3;
	public AudioSource audio;
	private static GameMusicController instanceRef;

	void Awake () {
		if (instanceRef == null) {
			instanceRef = this;
			DontDestroyOnLoad (gameObject);
		}
		else
			DestroyImmediate (gameObject);
	}

	void Start () {
		DontDestroyOnLoad (this);
		audio = GetComponent<AudioSource>();
		audio.clip = mainManu;
		audio.volume = GameSettingsController.GetCurrentVolume ();
		audio.Play ();
	}

	void DestroyInstanceOfSelf () {
		GameObject originalInstance = GameObject.Find (gameObject.name);
		if (originalInstance != null) {
			if (originalInstance == gameObject) { // Check if it's itself that has been found...
				originalInstance = null; // Set as null so we won't destroy ourselves.
			} else {
				Destroy (originalInstance); // Original is gone !!
			}
		}
	}
}
