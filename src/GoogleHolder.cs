/*
 * Each frame, shows one GameObject of each pair: connected or not by
 * Social.localUser.authenticated, and claimed or not for the login and score-posting rewards whose
 * keys GooglePlayServicesController holds.
 */
using UnityEngine;

public class GoogleHolder : MonoBehaviour {

	public GameObject googleConnected;
	public GameObject googleNotConnected;

	public GameObject connectedClaimed;
	public GameObject connectedNotClaimed;

	public GameObject scorePostedClaimed;
	public GameObject scorePostedNotClaimed;

	void Update () {
		//Check if user is authenticared
		if (Social.localUser.authenticated) {
			googleConnected.SetActive(true);
			googleNotConnected.SetActive(false);
		} else {
			googleConnected.SetActive(false);
			googleNotConnected.SetActive(true);
		}

		//Check for reward claim status
		if (DataManager.IsRewardClaimed(GooglePlayServicesController.googleLoginReward)) {
			connectedClaimed.SetActive(true);
			connectedNotClaimed.SetActive(false);
		} else {
			connectedClaimed.SetActive(false);
			connectedNotClaimed.SetActive(true);
		}

		//Check for reward claim status
		if (DataManager.IsRewardClaimed(GooglePlayServicesController.googlePostScoreReward)) {
			scorePostedClaimed.SetActive(true);
			scorePostedNotClaimed.SetActive(false);
		} else {
			scorePostedClaimed.SetActive(false);
			scorePostedNotClaimed.SetActive(true);
		}
	}

	public void Login() {
		// The static login only claims the login reward; unlike GPGLogin it updates no status text
		// and posts no score.
		GooglePlayServicesController.GlobalGPGLogin();
	}
}
