/*
 * Sends one screen-view entry to GoogleAnalytics.instance, built from power level, selected stage
 * and location, on the first frame that instance exists.
 */
using UnityEngine;

public class AnalyticsScreenTracker : MonoBehaviour {

	bool screenViewed;

	void Start () {
		screenViewed = true;
	}

	void Update () {
		if (GoogleAnalytics.instance && screenViewed) {
			GoogleAnalytics.instance.LogScreen ("PL: " + DataManager.ParsePowerLevel (DataManager.GetHighscore()) +
				" Stage: " + DataManager.GetSelectedStage() +
				" Location: " + DataManager.GetCurrentLocation());
			screenViewed = false;
		}
	}

}
