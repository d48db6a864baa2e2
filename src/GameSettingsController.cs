/*
 * Stores graphics quality and music volume in PlayerPrefs and applies them. Quality goes through
 * QualitySettings.SetQualityLevel and volume goes to the AudioSource on the object tagged "Music".
 * Update colors the low, medium and high buttons for stored levels 0, 1 and 2; other values leave
 * colors as they were. The static SetDefault methods write first-run values of 1 for both. They
 * are guarded by the "Init Music" and "Init Graphics" flags, so later runs keep the player's
 * choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingsController : MonoBehaviour {

	public Slider volumeControl;
	public Button high;
	public Button medium;
	public Button low;
	public Color32 selectedColor;
	public Color32 unselectedColor;

	private GameObject GameMusic;

	void Start () {
		GameMusic = GameObject.FindWithTag("Music");

		// GetFloat returns 0 for a missing key, so the slider starts at 0 unless SetDefaultVolume
		// has run.
		volumeControl.value = GetCurrentVolume();
	}

	void Update() {
		if (GetQuality() == 0) {
			low.GetComponent<Image>().color = selectedColor;
			medium.GetComponent<Image>().color = unselectedColor;
			high.GetComponent<Image>().color = unselectedColor;
		} else if (GetQuality() == 1) {
			low.GetComponent<Image>().color = unselectedColor;
			medium.GetComponent<Image>().color = selectedColor;
			high.GetComponent<Image>().color = unselectedColor;
		} else if (GetQuality() == 2) {
			low.GetComponent<Image>().color = unselectedColor;
			medium.GetComponent<Image>().color = unselectedColor;
			high.GetComponent<Image>().color = selectedColor;
		}
	}

	public void SetQuality(int quality) {
		PlayerPrefs.SetInt("Graphics Quality", quality);
		QualitySettings.SetQualityLevel(quality);
	}

	public int GetQuality() {
		return PlayerPrefs.GetInt("Graphics Quality");
	}

	public void SetVolume() {
		PlayerPrefs.SetFloat("Music Volume", volumeControl.value);
		GameMusic.GetComponent<AudioSource>().volume = volumeControl.value;
	}

	public static float GetCurrentVolume() {
		return PlayerPrefs.GetFloat("Music Volume");
	}

	public static void SetDefaultVolume() {
		if (PlayerPrefs.GetString("Init Music") != "True") {
			PlayerPrefs.SetFloat("Music Volume", 1);
			PlayerPrefs.SetString("Init Music", "True");
		}
	}

	public static void SetDefaultGraphicsQuality() {
		if (PlayerPrefs.GetString("Init Graphics") != "True") {
			PlayerPrefs.SetInt("Graphics Quality", 1);
			QualitySettings.SetQualityLevel(1);
			PlayerPrefs.SetString("Init Graphics", "True");
		}
	}
}
