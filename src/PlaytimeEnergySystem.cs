/*
 * Refills game energy by one unit for every ten minutes of wall-clock time, saving the last refill
 * moment in PlayerPrefs so time away still counts. One persistent instance (isUI false) does the
 * timing and publishes the countdown. UI instances only draw the bar and the count, and hand their
 * timer Text to that instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlaytimeEnergySystem : MonoBehaviour
{
	public bool isUI;
	public Image energyBar;
	public Text energyBarText;
	public Text timer;

	int minutesToRefill = 10;
	TimeSpan timeSinceEnergyFill;
	TimeSpan timeToEnergyRefill;
	DateTime lastEnergyFill;

	public string debug;

	static PlaytimeEnergySystem instanceRef;

	void Awake()
	{
		if (!isUI) {
			// Only the first non-UI instance survives scene loads; later copies are destroyed at
			// once.
			if (instanceRef == null) {
				instanceRef = this;
				DontDestroyOnLoad (this.gameObject);
			} else {
				DestroyImmediate (this.gameObject);
			}
		}
	}

	void Start ()
	{
		if (!isUI) {
			if (PlayerPrefs.GetString ("Init Energy") != "True") {
				DataManager.SetGameEnergy (DataManager.MaxGameEnergy ());
				PlayerPrefs.SetString ("lastEnergyFill", DateTime.Now.ToString());
				PlayerPrefs.SetString ("Init Energy", "True");
			}
			
			lastEnergyFill = DateTime.Parse (PlayerPrefs.GetString ("lastEnergyFill", DateTime.Now.ToString ()));
			Debug.Log (PlayerPrefs.GetString ("lastEnergyFill"));
		} else {
			if (energyBar != null) {
				energyBar.fillAmount = 1;
			}

			energyBarText.text = "" + DataManager.GetGameEnergy () + "/" + DataManager.MaxGameEnergy ();

			// Gives the persistent "GameTimeController" instance this scene's timer Text so that
			// instance can write the countdown into it.
			if (timer != null) {
				GameObject gameController = GameObject.Find ("GameTimeController");
				gameController.GetComponent<PlaytimeEnergySystem> ().timer = timer;
			}
		}
	}

	void Update ()
	{
		if (!isUI) {
			timeSinceEnergyFill = DateTime.Now - lastEnergyFill;
			lastEnergyFill = DateTime.Parse (PlayerPrefs.GetString ("lastEnergyFill", DateTime.Now.ToString ()));

			timeToEnergyRefill = TimeSpan.FromMinutes (minutesToRefill) -
				timeSinceEnergyFill;
			PlayerPrefs.SetString ("Energy Timer", string.Format ("{0:D2}:{1:D2}", timeToEnergyRefill.Minutes, timeToEnergyRefill.Seconds));

			if (DataManager.GetGameEnergy () < DataManager.MaxGameEnergy ()) {
				if (timeSinceEnergyFill > TimeSpan.FromMinutes (minutesToRefill)) {
					DataManager.AddEnergy (1);
					// Advancing by exactly ten minutes, not to now, keeps the leftover time. Being
					// away 25 minutes adds one unit on each of two frames and leaves 5 minutes
					// counted.
					lastEnergyFill += TimeSpan.FromMinutes (minutesToRefill);
					PlayerPrefs.SetString ("lastEnergyFill", lastEnergyFill.ToString ());
				}

				if (timer != null) {
					timer.text = PlayerPrefs.GetString ("Energy Timer");
				}
			} else {
				// At full energy the stamp tracks now, so the countdown starts fresh when energy
				// drops.
				PlayerPrefs.SetString ("lastEnergyFill", DateTime.Now.ToString ());
				if (timer != null) {
					timer.text = string.Empty;
				}
			}
		} else {
			if (energyBar != null) {
				// The float casts avoid integer division, so 3 of 5 gives 0.6 instead of 0.
				energyBar.fillAmount = (float)DataManager.GetGameEnergy () / (float)DataManager.MaxGameEnergy ();
			}

			energyBarText.text = "" + DataManager.GetGameEnergy () + "/" + DataManager.MaxGameEnergy ();
		}

		debug = Convert.ToString (TimeSpan.FromMinutes (minutesToRefill) -
				timeSinceEnergyFill);
	}
}
