/*
 * Runs a shop panel where the player spends pp on energy, or spends crystals (cp) to refill energy
 * or convert them to pp. All values are read from and written to DataManager's PlayerPrefs-backed
 * statics. Update rewrites the pp and cp counters every frame. It restores the buy, refill and
 * convert buttons only after updateTimer has run down. A click handler that writes an error such
 * as "Not Enough pp" sets updateTimer to 0.75 seconds, so the message stays visible before Update
 * overwrites it. PlayRewardVideo sets a PlayerPrefs flag that Update reads to relabel the video
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddPlaytimeEnergyController : MonoBehaviour {

	public Text powerPoints;
	public Text crystalPoints;
	public Button rewardVideoButton;
	public Text rewardVideoButtonText;
	public Button buyEnergyButton;
	public Text buyEnergyButtonText;
	public Button energyRefillButton;
	public Text energyRefillText;
	public Button convertCrystalButton;
	public Text convertCrystalText;
	public Color32 energyFull;
	public Color32 energyBuy;
	public Color32 notEnoughPP;
	/// <summary>
	/// Seconds left before Update redraws the purchase buttons. Handlers set it to
	/// defaultUpdateTimer after writing a status message. When no message is pending it keeps
	/// falling below zero, so the buttons are redrawn every frame.
	/// </summary>
	float updateTimer;
	float defaultUpdateTimer = 0.75f;

	void Update () {
		powerPoints.text = "x " + DataManager.ParsePowerLevel (DataManager.GetCurrency ());
		crystalPoints.text = "x " + DataManager.ParsePowerLevel (DataManager.GetCrystalCount ());
		updateTimer -= Time.deltaTime;
		if (updateTimer <= 0) {
			buyEnergyButton.GetComponent<Image> ().color = energyBuy;
			buyEnergyButtonText.text = "" + DataManager.GetCurrentEnergyCost () + " pp";
			// Below the energy cap of 7 the button shows the current price, "5 pp" on a fresh
			// save. At the cap it turns energyFull and reads "Energy Full".
			if (DataManager.BuyEnergyAvailable ()) {
				buyEnergyButton.GetComponent<Image> ().color = energyBuy;
				buyEnergyButtonText.text = "" + DataManager.GetCurrentEnergyCost () + " pp";
			} else {
				buyEnergyButton.GetComponent<Image> ().color = energyFull;
				buyEnergyButtonText.text = "Energy Full";
			}

			// Refill and conversion each cost exactly one crystal, so their labels are fixed at "1
			// cp".
			energyRefillButton.GetComponent<Image> ().color = energyBuy;
			energyRefillText.text = "" + 1 + " cp";

			convertCrystalButton.GetComponent<Image> ().color = energyBuy;
			convertCrystalText.text = "" + 1 + " cp";
		}
		// Checked every frame regardless of the timer. The flag is set by PlayRewardVideo and is
		// never cleared in this class.
		if (PlayerPrefs.GetString ("Reward Video Exp Bonus") != "True") {
			rewardVideoButton.GetComponent<Image> ().color = notEnoughPP;
			rewardVideoButtonText.text = "Watch";
		} else {
			rewardVideoButton.GetComponent<Image> ().color = energyFull;
			rewardVideoButtonText.text = "Watch\n(exp bonus)";
		}
	}

	/// <summary>
	/// Spends one crystal to fill energy to the cap. For example, energy 3 of 7 gains 4. If energy
	/// is already full or no crystal is held, nothing is spent and a status shows for 0.75 s.
	/// </summary>
	public void RefillEnergy () {
		if (DataManager.GetGameEnergy () < DataManager.MaxGameEnergy ()) {
			if (DataManager.GetCrystalCount () >= 1) {

				int fill = DataManager.MaxGameEnergy () - DataManager.GetGameEnergy ();
				DataManager.AddEnergy (fill);
				DataManager.RemoveCrystal ();
			} else {
				energyRefillButton.GetComponent<Image> ().color = notEnoughPP;
				energyRefillText.text = "Not Enough cp";
				updateTimer = defaultUpdateTimer;
			}
		} else {
			energyRefillButton.GetComponent<Image> ().color = energyFull;
			energyRefillText.text = "Energy Full";
			updateTimer = defaultUpdateTimer;
		}
	}

	/// <summary>
	/// One crystal becomes 15 pp. SetCurrency clamps the total at 999999, so pp above the cap is
	/// dropped while the crystal is still removed.
	/// </summary>
	public void Conversion () {
		if (DataManager.GetCrystalCount () >= 1) {
			DataManager.AddCurrency (15);
			DataManager.RemoveCrystal ();
		} else {
			convertCrystalButton.GetComponent<Image> ().color = notEnoughPP;
			convertCrystalText.text = "Not Enough cp";
			updateTimer = defaultUpdateTimer;
		}
	}

	/// <summary>
	/// Pays the current price, raises the price by 1 for the next purchase (up to 100), then adds a
	/// single energy point.
	/// </summary>
	public void BuyEnergy () {
		if (DataManager.BuyEnergyAvailable ()) {
			if (DataManager.GetCurrentEnergyCost () <= DataManager.GetCurrency ()) {
				DataManager.Pay (DataManager.GetCurrentEnergyCost ());
				DataManager.AdjustEnergyCost ();
				DataManager.AddEnergy (1);
				// Written without the "x " prefix or number formatting; Update replaces it with
				// the formatted value on the next frame.
				powerPoints.text = DataManager.GetCurrency () + " pp";
			} else {
				updateTimer = defaultUpdateTimer;
				buyEnergyButton.GetComponent<Image> ().color = notEnoughPP;
				buyEnergyButtonText.text = "Not Enough pp";
			}
		} else {
			// A negative timer makes the next Update redraw the button immediately, which then
			// shows "Energy Full".
			updateTimer = -1;
		}
	}

	public void PlayRewardVideo () {
		PlayerPrefs.SetString ("Reward Video Exp Bonus", "True");
	}
}
