/*
 * Picks the reward offered for a rewarded video every frame and hands it to AdsController, whose
 * TriggerReward reads it after a completed view. It also shows the matching icon, button and
 * confirm window. Energy is offered when energy is 0 or the exp bonus is already active; otherwise
 * ExpBonus is offered.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardVideoController : MonoBehaviour {

	public GameObject playRewardVideoButton;
	public GameObject expBonusWindow;
	public GameObject plusEnergyWindow;

	public GameObject iconExpBonus;
	public GameObject iconPlusEnergy;

	private AdsController adsController;
	public static string rewardType;

	public Text rewardTurn;

	void Start() {
		// A GameObject named AdsController must exist at Start; if Find returns null, the
		// GetComponent call throws.
		adsController = GameObject.Find("AdsController").GetComponent<AdsController>();
		InitRewardType();
	}

	private void InitRewardType() {
		//REWARDS LIST (PLUS ENERGY FIRST, FOLLOWED BY EXP BONUS)

		if (DataManager.GetGameEnergy() == 0) {
			rewardType = "Energy";
		} else if (AdsController.RewardActive() == true) {
			rewardType = "Energy";
		} else {
			rewardType = "ExpBonus";
		}

		if (adsController != null) {
			adsController.rewardType = rewardType;
		}
	}

	void Update () {
		InitRewardType();

		if (adsController != null) {
			if (adsController.IsHeyzapRewardVideoReady() == true) {
				// Hidden when nothing is left to give: energy full and the bonus active. With
				// energy at max and no bonus, the button still shows and offers ExpBonus.
				if (DataManager.GetGameEnergy() == DataManager.MaxGameEnergy() && AdsController.RewardActive() == true) {
					playRewardVideoButton.SetActive(false);
				} else {
					playRewardVideoButton.SetActive(true);
				}
				
			} else {
				playRewardVideoButton.SetActive(false);
			}
		}

		if (rewardType == "Energy") {
			iconPlusEnergy.SetActive(true);
			iconExpBonus.SetActive(false);
		} else if (rewardType == "ExpBonus") {
			iconExpBonus.SetActive(true);
			iconPlusEnergy.SetActive(false);
		}
	}

	public void PlayRewardVideo() {
		adsController.PlayHeyzapRewardVideo();
	}

	public void OpenFonfirmationWindow() {
		if (rewardType == "Energy") {
			plusEnergyWindow.SetActive(true);
		} else if (rewardType == "ExpBonus") {
			expBonusWindow.SetActive(true);
		}
	}

	public void CloseExpBonusConfirm() {
		expBonusWindow.SetActive(false);
	}

	public void CloseEnergyBonusConfirm() {
		plusEnergyWindow.SetActive(false);
	}
}
