/*
 * Handles Play Games login, leaderboard display and score posting through Unity's Social API, and
 * pays one-time crystal rewards for login and for a successful score post.
 * DataManager.JeOznacenGoljufanja gates both the status label, which shows "Locked Out" when it is
 * true, and PostScore. GPGLogin also updates status, posts a positive highscore and opens the
 * leaderboard.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;


public class GooglePlayServicesController : MonoBehaviour {

	public Text status;

	public static string leaderboardsID = "YOUR_LEADERBOARD_ID";

	public static string googleLoginReward = "googleLoginReward";
	public static string googlePostScoreReward = "googleScoreReward";

	void Start () {
		if (DataManager.JeOznacenGoljufanja () == false) {
			if (Social.localUser.authenticated) {
				status.text = "World Strongest";
				status.resizeTextMinSize = 21;
			} else {
				status.text = "World Strongest\nLogin";
				// The two-line label gets a smaller best-fit minimum, 16 instead of 21.
				status.resizeTextMinSize = 16;
			}
		} else {
			status.text = "Locked Out";
			status.resizeTextMinSize = 21;
		}
	}

	public static void GPGActivate(){
		
		// Makes Play Games the platform behind Social, so it has to run before the Authenticate
		// calls here.
		PlayGamesPlatform.Activate ();
		
	}

	public void GPGLogin() {
		Social.localUser.Authenticate((bool success) => {
			if(success) {
				ClaimLoginReward();
				status.text = "World Strongest";
				status.resizeTextMinSize = 21;
				if (DataManager.GetHighscore() > 0) {
					PostScore(DataManager.GetHighscore());
				}
				ShowLeaderboardsUI();
			}else {
				status.text = "Login Failed";
				status.resizeTextMinSize = 21;
			}
		});
	}

	public static void ClaimLoginReward() {
		if (!DataManager.IsRewardClaimed(googleLoginReward)) {
			DataManager.AddCrystals(DataManager.GetCrystalCount(), 1);
			DataManager.ClaimReward(googleLoginReward);
		}
	}

	public static void GlobalGPGLogin() {
		Social.localUser.Authenticate((bool success) => {
			if(success) {
				ClaimLoginReward();
			}
		});
	}

	public static void ShowLeaderboardsUI() {
		if (Social.localUser.authenticated) {
			PlayGamesPlatform.Instance.ShowLeaderboardUI (leaderboardsID);
		}
	}

	public static void PostScore(int value) {
		if (!DataManager.JeOznacenGoljufanja ()) {
				if (Social.localUser.authenticated) {
						// Without authentication nothing is sent and nothing is shown; the 2
						// crystals and "+2 cp" text follow only a successful report, once.
						Social.ReportScore (value,
                              			leaderboardsID,
                               				(bool success) => {
												//reward and feedback
												if (success && !DataManager.IsRewardClaimed(googlePostScoreReward)) {
													DataManager.AddCrystals(DataManager.GetCrystalCount(), 2);
													BattleText.TriggerScreenText("+2 cp", 25);
													DataManager.ClaimReward(googlePostScoreReward);
												}
										});
				}
		} else {
			BattleText.TriggerScreenText("Locked Out", 32);
		}
	}


}
