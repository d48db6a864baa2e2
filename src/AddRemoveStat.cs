/*
 * Forwards UI button events to the CustomizationController on statController, so buttons anywhere
 * in the scene can drive the stat screen. Every call looks the component up again, so
 * statController must carry it. Only OpenResetConfirmation adds its own logic, described below.
 */
using UnityEngine;

public class AddRemoveStat : MonoBehaviour {

	public GameObject statController;

	public void AddStat (string statName) {
		statController.GetComponent<CustomizationController> ().AddStat (statName);
	}

	public void RemoveStat (string statName) {
		statController.GetComponent<CustomizationController> ().RemoveStat (statName);
	}

	public void ConfirmStats () {
		statController.GetComponent<CustomizationController> ().ConfirmStats ();
	}

	public void CancelStats () {
		statController.GetComponent<CustomizationController> ().CancelStats ();
	}

	public void ResetStats () {
		statController.GetComponent<CustomizationController> ().ResetStats ();
	}

	/// <summary>
	/// Opens the confirmation only if current pp covers the reset cost. For example, a cost of 25
	/// with 20 pp writes "Not Enough pp" into the reset button label instead.
	/// </summary>
	public void OpenResetConfirmation () {
		if (DataManager.GetCurrentResetStatsCost () <= DataManager.GetCurrency ()) {
			statController.GetComponent<CustomizationController> ().resetConfirmPanel.SetActive (true);
		} else {
			statController.GetComponent<CustomizationController> ().resetButtonStatus.text = "Not Enough pp";
		}
	}
	public void CancelResetStats () {
		statController.GetComponent<CustomizationController> ().resetConfirmPanel.SetActive (false);
	}
}
