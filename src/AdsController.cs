/*
 * Sends ad and reward requests to a static Android plugin class and keeps ad pacing in
 * PlayerPrefs. An "AdTurn" counter, set to 5 at Start, capped at 10 and dropped to 1 or 2 after an
 * interstitial closes, gates GetAds so caching is only considered at 3 or more. A completed reward
 * video reaches TriggerReward through HeyzapRewardVideoListner. The reward depends on rewardType
 * and on the "Reward" flag that RewardActive reads and ResetReward clears.
 */
using UnityEngine;

public class AdsController : MonoBehaviour {

	/// <summary>
	/// Read by TriggerReward to pick the reward; RewardVideoController writes "Energy" or
	/// "ExpBonus" here every frame.
	/// </summary>
	public string rewardType;

	void Awake() {
		DontDestroyOnLoad(this);
		InitHeyzap();
	}

	void Start () {
		// Overwrites the stored turn on every launch, so the first GetAds call reaches 6, already
		// past the threshold of 3.
		SetAdTurn(5);
		CacheChartboostInterstitial();
	}
	
	public void GetAds() {
		IncrementAdTurn();
		// After ResetAdTurn the gate matters: from 1 it takes two more GetAds calls to reach 3,
		// from 2 it takes one.
		if (AdTurn() >= 3) {
			if (!IsChartboostInterstitialReady() && !IsHeyzapReady()) {
				//SET CACHE HEYZAP
				CacheHeyzapInterstitial();
			}
		}
	}

	public void ShowInterstitial () {
			ShowHeyzapInterstitial ();
	}

	// Chartboost Interstitial
	private void CacheChartboostInterstitial() {
		// Each plugin call builds a new AndroidJavaClass and invokes a static method with no
		// arguments; cache paths call "onShowBanner" and show paths "onShowInteristitial".
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic ("onShowBanner");
	}

	private bool IsChartboostInterstitialReady() {
		return true;
	}

	private void ShowChartboostInterstitial() {
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic ("onShowInteristitial");
	}

	/// <summary>
	/// Requests a new interstitial and lowers the turn count, so GetAds waits one or two calls
	/// before caching again.
	/// </summary>
	private void onChartboostInterstitialClose(ChartboostSDK.CBLocation location) {
		
		//Cache new Interstitial
		CacheChartboostInterstitial();
		ResetAdTurn();
	}	

	private void onChartboostFailedToLoad(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {

	}

	//HEYZAP INTERSTITIAL

	private void InitHeyzap() {
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic("onRequestAds");
	}

	//PROVIDE INTERSTITIAL STATUS; returns TRUE if HeyzapInterstitial is ready, otherwise returns FALSE
	private bool IsHeyzapReady() {
		return true;
	}

	//Call this method to start loading the ads again
	private void CacheHeyzapInterstitial() {
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic ("onShowBanner");
	}

	//TRIGGER IT WHEN READY
	private void ShowHeyzapInterstitial() {
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic ("onShowInteristitial");
	}


	//### REWARD VIDEOS ###

	//returns current reward turn
	public int GetRewardTurn() {
		return PlayerPrefs.GetInt("Reward Video Turn");
	}

	//reset reward turn
	private void ResetRewardTurn() {
		PlayerPrefs.SetInt("Reward Video Turn", 0);
	}

	//increment current reward turn
	private void IncrementRewardTurn() {
		int currentRewardTurn = PlayerPrefs.GetInt("Reward Video Turn");

		currentRewardTurn++;
		
		PlayerPrefs.SetInt("Reward Video Turn", currentRewardTurn);
	}

	public void CacheHeyzapRewardVideo() {
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic ("onShowBanner");
	}

	public bool IsHeyzapRewardVideoReady() {
		return true;
	}

	public void PlayHeyzapRewardVideo() {
		AndroidJavaClass pluginClass = new AndroidJavaClass ("com.gamemenu.engine.SDK");
		pluginClass.CallStatic ("onShowInteristitial");
	}

	/// <summary>
	/// Only the two incentivized result strings are handled; any other adState does nothing. Both
	/// request a new video when none is ready, and only a complete view grants the reward.
	/// </summary>
	private void HeyzapRewardVideoListner(string adState, string adTag = "") {
//			Reward watched complition listner
			if (adState.Equals ("incentivized_result_complete")) {
				if (!IsHeyzapRewardVideoReady ()) {
						CacheHeyzapRewardVideo ();
				}
				
				Debug.Log ("HEYZAP REWARD WATCHED!");
				TriggerReward ();
			}

			//Reward watched incomlite
			if (adState.Equals ("incentivized_result_incomplete")) {
				if (!IsHeyzapRewardVideoReady ()) {
						CacheHeyzapRewardVideo ();
				}
				
				Debug.Log ("HEYZAP REWARD NOT WATCHED!");
			}
	}

	public static bool RewardActive() {
		// Any stored value other than "Active", including an absent key, counts as no active
		// bonus.
		if (PlayerPrefs.GetString ("Reward") != "Active") {
			return false;
		} else {
			return true;
		}
	}

	private void TriggerReward() {
		// The exp bonus does not stack: a grant while it is active is skipped, while "Energy" adds
		// 1 on every completed video. Any other rewardType grants nothing.
		if (rewardType  == "ExpBonus") {
			if (!RewardActive ()) {
				PlayerPrefs.SetString ("Reward", "Active");
				BattleText.TriggerScreenText("2x Exp Bonus", 30);
			}
			
		} else if (rewardType == "Energy") {
			DataManager.AddEnergy(1);
			BattleText.TriggerScreenText("+1 Energy", 31);
		}
	}

	public static void ResetReward() {
		if (RewardActive () == true) {
			PlayerPrefs.SetString ("Reward", "Inactive");
			BattleText.TriggerScreenText ("Exp Bonus Over!", 30);
		}
	}


	//### AD TURN LOGIC ###

	//increment current ad turn
	public void IncrementAdTurn() {
		int currentAdTurn = PlayerPrefs.GetInt("AdTurn");
		
		if (currentAdTurn == 0) {
			currentAdTurn = 0;
		}

		// Values below 10 go up by one, and 10 or more are stored as 10, so 9 becomes 10 and 12
		// becomes 10.
		if (currentAdTurn < 10) {
			currentAdTurn++;
		} else {
			currentAdTurn = 10;
		}
		
		PlayerPrefs.SetInt("AdTurn", currentAdTurn);
		Debug.Log(currentAdTurn);
	}
	
	//returns current ad turn
	public int AdTurn() {
		return PlayerPrefs.GetInt("AdTurn");
	}
	
	//reset ad turn
	public static void ResetAdTurn() {
		// With int bounds Random.Range excludes the maximum, so the turn becomes 1 or 2.
		PlayerPrefs.SetInt("AdTurn", Random.Range(1, 3));
	}

	//set ad turn
	public static void SetAdTurn(int value) {
		PlayerPrefs.SetInt("AdTurn", value);
	}



	//### LAUNCH AD TURN LOGIC ###
	
	//increment current ad turn for lunch
	public void IncrementLaunchAdTurn() {
		int currentLaunchAdTurn = PlayerPrefs.GetInt("LaunchAdTurn");
		
		if (currentLaunchAdTurn == 0) {
			currentLaunchAdTurn = 0;
		}

		if (currentLaunchAdTurn < 10) {
			currentLaunchAdTurn++;
		} else {
			currentLaunchAdTurn = 10;
		}
		
		PlayerPrefs.SetInt("LaunchAdTurn", currentLaunchAdTurn);
		Debug.Log(currentLaunchAdTurn);
	}
	
	//returns current ad turn
	private int LaunchAdTurn() {
		return PlayerPrefs.GetInt("LaunchAdTurn");
	}
	
	//reset ad turn
	private void ResetLaunchAdTurn() {
		PlayerPrefs.SetInt("LaunchAdTurn", 2);
	}

}
