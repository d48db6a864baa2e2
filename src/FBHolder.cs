/*
 * Mirrors login state and three one-time reward claims onto pairs of GameObjects every frame, and
 * grants crystals for login, share and invite. Each grant is checked against its claim key before
 * AddCrystals and ClaimReward, paying 1, 2 and 3 respectively. SetInit, passed to FB.Init, either
 * grants the login reward or calls FBLogin. AuthCallback then grants it if FB.IsLoggedIn is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBHolder : MonoBehaviour {

	public GameObject facebookConnected;
	public GameObject facebookNotConnected;

	public GameObject fbConnectClaimed;
	public GameObject fbConnectNotClaimed;

	public GameObject fbShareClaimed;
	public GameObject fbShareNotClaimed;

	public GameObject fbInviteClaimed;
	public GameObject fbInviteNotClaimed;

	public Text cpCount;

	/// <summary>
	/// Claim keys for the three rewards, read by Update to choose which object of each pair is
	/// shown and by the Trigger methods before granting.
	/// </summary>
	public static string fbLoginReward = "fbLoginReward";
	public static string fbShareReward = "fbShareReward";
	public static string fbInviteReward = "fbInviteReward";

	void Update () {
		if (FB.IsLoggedIn == true) {
			facebookConnected.SetActive(true);
			facebookNotConnected.SetActive(false);
		} else {
			facebookConnected.SetActive(false);
			facebookNotConnected.SetActive(true);
		}

		if (DataManager.IsRewardClaimed(fbLoginReward)) {
			fbConnectClaimed.SetActive(true);
			fbConnectNotClaimed.SetActive(false);
		} else {
			fbConnectClaimed.SetActive(false);
			fbConnectNotClaimed.SetActive(true);
		}

		if (DataManager.IsRewardClaimed(fbShareReward)) {
			fbShareClaimed.SetActive(true);
			fbShareNotClaimed.SetActive(false);
		} else {
			fbShareClaimed.SetActive(false);
			fbShareNotClaimed.SetActive(true);
		}

		if (DataManager.IsRewardClaimed(fbInviteReward)) {
			fbInviteClaimed.SetActive(true);
			fbInviteNotClaimed.SetActive(false);
		} else {
			fbInviteClaimed.SetActive(false);
			fbInviteNotClaimed.SetActive(true);
		}

		// Rebuilt from GetCrystalCount every frame, so grants show up without an explicit refresh.
		cpCount.text = "" + DataManager.GetCrystalCount();
	}

	public void FacebookInit () {
		FB.Init(SetInit, OnHideUnity);
	}
	
	private void SetInit() {
		Debug.Log("FB Init done.");
		if(FB.IsLoggedIn) {
			TriggerFBLoginReward();
			Debug.Log ("FB Logged In");
		} else {
			FBLogin();
		}
	}
	
	/// <summary>
	/// A timeScale of 0 freezes time-based game updates while isGameShown is false; 1 restores
	/// normal speed.
	/// </summary>
	private void OnHideUnity(bool isGameShown) {
		if(!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
	
	private void FBLogin() {
		// AuthCallback decides by FB.IsLoggedIn, not by the result object it receives.
		FB.Login("email", AuthCallback);
	}
	
	void AuthCallback (FBResult result) {
		if(FB.IsLoggedIn) {
			TriggerFBLoginReward();
			Debug.Log ("FB login worked");
		} else {
			Debug.Log ("FB login failed");
		}
	}

	private void TriggerFBLoginReward() {
		if (!DataManager.IsRewardClaimed(fbLoginReward)) {
			DataManager.AddCrystals(DataManager.GetCrystalCount(), 1);
			DataManager.ClaimReward(fbLoginReward);
		}
	}

	public void FacebookShare() {

			FB.Feed(
			linkCaption: "Power Level Warrior",
			picture: "http://www.game-studio.example/uploads/plw-icon-2-256x256.png",
			link: "https://play.google.com/store/apps/details?id=com.example.powerlevelwarrior",
			linkName: "Power Level Warrior",
			linkDescription: "Download free on Google Play",
			callback: TriggerShareReward
			);


	}

	void TriggerShareReward(FBResult fbShared) {
		if (!DataManager.IsRewardClaimed(fbShareReward)) {
			// The grant depends only on the claim key; fbShared is not inspected.
			DataManager.AddCrystals(DataManager.GetCrystalCount(), 2);
			DataManager.ClaimReward(fbShareReward);
		}
	}
	
	public void FacebookInvite() {

		FB.AppRequest(
			message: "I'm playing Power Level Warrior! Join me in the fun!",
			title : "Power Level Warrior",
			to : null,
			filters: null,
			excludeIds: null,
			maxRecipients : null,
			data: "",
			callback: TriggerInviteReward
			);


	}

	void TriggerInviteReward(FBResult fbInvited) {
		if (!DataManager.IsRewardClaimed(fbInviteReward)) {
			DataManager.AddCrystals(DataManager.GetCrystalCount(), 3);
			DataManager.ClaimReward(fbInviteReward);
		}

		// Instantiated on every invite callback, also when the reward was already claimed.
		Instantiate(Resources.Load ("UI/UI-GetCrystalPoints"));
	}
}
