/*
 * Runs the stat-allocation screen for the selected character. Point spends are first staged in the
 * *Plus fields and statPool, and only ConfirmStats writes them through DataManager. Start loads
 * saved values; AddStat and RemoveStat move single points between statPoints and the pending
 * buffers. CancelStats returns staged points, and ResetStats refunds all committed points in
 * exchange for pp. Update redraws every label, switches between the confirm panel and the reset
 * button depending on whether points are pending, and unlocks transformations from saved mastery.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationController : MonoBehaviour {

	public GameObject confirmationPanel;
	public GameObject resetButton;
	public Text resetButtonStatus;
	public GameObject statDiscriptionPanel;
	public Text discriptionPanelText;
	public Text powerBoost;
	public Text speed;
	public Text mastery;
	public Text curStatPoints;
	public Text curPowerLevel;
	public Text levelUpProgress;
	/// <summary>
	/// The 200 is replaced in Start by the saved "Stat Points" value.
	/// </summary>
	float statPoints = 200;
	float powerLevel;
	/// <summary>
	/// Count of staged, unconfirmed points. AddStat and RemoveStat change it together with one Plus
	/// field, and Cancel and Confirm zero them all, so it equals powBoostPlus + spdPlus + masPlus.
	/// </summary>
	float statPool;

	/// <summary>
	/// For each stat, the committed value and its pending addition. The committed value is reloaded
	/// from DataManager in Start, ConfirmStats and ResetStats.
	/// </summary>
	float powBoost, powBoostPlus;
	float spd, spdPlus;
	float mas, masPlus;

	public GameObject resetConfirmPanel;

	void Start () {
		statPoints = DataManager.GetStat ("Stat Points");
		powBoost = DataManager.GetStat ("power level boost");
		spd = DataManager.GetStat ("speed");
		mas = DataManager.GetStat ("mastery");
		resetConfirmPanel.SetActive (false);
		resetButtonStatus.text = "Reset Stats\ncost: " + DataManager.GetCurrentResetStatsCost () + " pp";

	}

	void Update () {
		// While points are pending, labels read "committed +pending" and the reset button is
		// hidden. With nothing pending, reset appears only if some saved stat is above zero.
		if (statPool != 0) {
			powerBoost.text = "" + powBoost + " +" + powBoostPlus;
			speed.text = "" + spd + " +" + spdPlus;
			mastery.text = "" + mas + " +" + masPlus;
			confirmationPanel.SetActive (true);
			resetButton.SetActive (false);
		} else {
			powerBoost.text = "" + powBoost;
			speed.text = "" + spd;
			mastery.text = "" + mas;
			confirmationPanel.SetActive (false);
			resetButton.SetActive (DataManager.ResetStatsAvailable ());
		}

		curStatPoints.text = "" + statPoints;
		// Shows the value computed on the previous frame or by ConfirmStats; Start does not set
		// powerLevel, so the first frame shows 0.
		curPowerLevel.text = "" + DataManager.ParsePowerLevel (powerLevel);
		powerLevel = DataManager.PowerLevelCalculator (DataManager.GetStat ("Level"), DataManager.GetStat ("power level boost"));
		// Progress toward the next level, rounded to two decimals. For example, Exp 3 of 8 shows
		// "37.5%".
		levelUpProgress.text = System.Math.Round (0 + 100 * (DataManager.GetStat ("Exp") / DataManager.GetStat ("Exp To Level Up")), 2) + "%";

		// Uses saved mastery, so staged points do not count. Mastery 15 unlocks OVERCHARGE and
		// OVERCHARGE X2. The unlock text fires only the first time each flag is set, so calling
		// this every frame shows it once per transformation.
		DataManager.UnlockTransformationLevel ("OVERCHARGE", 8, DataManager.GetStat ("mastery"));
		DataManager.UnlockTransformationLevel ("OVERCHARGE X2", 15, DataManager.GetStat ("mastery"));
		DataManager.UnlockTransformationLevel ("MAXIMUM OVERCHARGE", 20, DataManager.GetStat ("mastery"));
		DataManager.UnlockTransformationLevel ("SAGE FORM", 30, DataManager.GetStat ("mastery"));
		DataManager.UnlockTransformationLevel ("SAGE FORM 2", 40, DataManager.GetStat ("mastery"));
		DataManager.UnlockTransformationLevel ("SAGE FORM 3", 50, DataManager.GetStat ("mastery"));
		DataManager.UnlockTransformationLevel ("LEGENDARY SAGE FORM", 60, DataManager.GetStat ("mastery"));
	}

	/// <summary>
	/// Stages one point on the named stat if any points remain and committed plus pending is below
	/// the cap of 60. At the cap the stat label turns red instead. An unrecognised name changes
	/// nothing.
	/// </summary>
	public void AddStat (string statName) {
		if (statPoints > 0) {
			if (statName == "power level boost") {
				if (powBoost + powBoostPlus < DataManager.StatCap ()) {
					powBoostPlus += 1;
					statPool += 1;
					statPoints -= 1;
					powerBoost.color = Color.black;
				} else {
					powerBoost.color = Color.red;
				}
			} else if (statName == "speed") {
				if (spd + spdPlus < DataManager.StatCap ()) {
					spdPlus += 1;
					statPool += 1;
					statPoints -= 1;
					speed.color = Color.black;
				} else {
					speed.color = Color.red;
				}
			} else if (statName == "mastery") {
				if (mas + masPlus < DataManager.StatCap ()) {
					masPlus += 1;
					statPool += 1;
					statPoints -= 1;
					mastery.color = Color.black;
				} else {
					mastery.color = Color.red;
				}
			}
		}
	}

	/// <summary>
	/// Returns one staged point to statPoints. Only the Plus buffer shrinks, so a stat can never
	/// drop below its committed value. Also clears any red cap colour.
	/// </summary>
	public void RemoveStat (string statName) {
		if (statPool > 0) {
			if (statName == "power level boost") {
				if (powBoostPlus > 0) {
					powBoostPlus -= 1;
					statPoints += 1;
					statPool -= 1;
				}
				powerBoost.color = Color.black;
			} else if (statName == "speed") {
				if (spdPlus > 0) {
					spdPlus -= 1;
					statPoints += 1;
					statPool -= 1;
				}
				speed.color = Color.black;
			} else if (statName == "mastery") {
				if (masPlus > 0) {
					masPlus -= 1;
					statPoints += 1;
					statPool -= 1;
				}
				mastery.color = Color.black;
			}
		}
	}

	/// <summary>
	/// Commits the staged points: saves remaining points and the summed stats, reloads the
	/// committed fields from storage, clears the buffers and stores the new power level.
	/// </summary>
	public void ConfirmStats () {
		DataManager.SetStat ("Stat Points", statPoints);
		// "lsp" is the copy CheatingChecker compares with "Stat Points". It is updated here so a
		// legitimate spend does not look like a mismatch, unless the "ic" flag is already set.
		if (!DataManager.JeOznacenGoljufanja ()) {
			DataManager.SetStat ("lsp", statPoints);
		}
		DataManager.SetStat ("power level boost", powBoost + powBoostPlus);
		DataManager.SetStat ("speed", spd + spdPlus);
		DataManager.SetStat ("mastery", mas + masPlus);
		powBoost = DataManager.GetStat ("power level boost");
		spd = DataManager.GetStat ("speed");
		mas = DataManager.GetStat ("mastery");
		powBoostPlus = 0;
		spdPlus = 0;
		masPlus = 0;
		statPool = 0;
		// For example, level 0 with boost 0 gives ((1 + 1) / 1.25)^3 = 1.6^3 = 4.096.
		powerLevel = DataManager.PowerLevelCalculator (DataManager.GetStat ("Level"), powBoost);
		DataManager.SetStat ("Power Level", powerLevel);
	}

	/// <summary>
	/// Drops all staged points by returning them to the available pool.
	/// </summary>
	public void CancelStats () {
		statPoints += statPool;
		powBoostPlus = 0;
		spdPlus = 0;
		masPlus = 0;
		statPool = 0;
	}

	/// <summary>
	/// Refunds every committed point, zeroes the three stats, pays the current cost and raises it
	/// by 5. For example, the cost goes from 25 to 30, and "lsp" is kept in step as in
	/// ConfirmStats.
	/// </summary>
	public void ResetStats () {
		statPoints += powBoost + spd + mas;
		DataManager.SetStat ("Stat Points", statPoints);
		if (!DataManager.JeOznacenGoljufanja ()) {
			DataManager.SetStat ("lsp", statPoints);
		}
		DataManager.SetStat ("power level boost", 0);
		DataManager.SetStat ("speed", 0);
		DataManager.SetStat ("mastery", 0);
		powBoost = DataManager.GetStat ("power level boost");
		spd = DataManager.GetStat ("speed");
		mas = DataManager.GetStat ("mastery");
		DataManager.Pay (DataManager.GetCurrentResetStatsCost ());
		DataManager.AdjustResetStatsCost ();
		resetButtonStatus.text = "Reset Stats\ncost: " + DataManager.GetCurrentResetStatsCost () + " pp";
		resetConfirmPanel.SetActive (false);
	}

	public void OpenResetConfirmation () {
		resetConfirmPanel.SetActive (true);
	}

	public void CancelResetStats () {
		resetConfirmPanel.SetActive (false);
	}

	/// <summary>
	/// Shows the given text in the stat description panel.
	/// </summary>
	public void OpenDiscriptionPanel (string discription) {
		discriptionPanelText.text = discription;
		statDiscriptionPanel.SetActive (true);
	}

	public void CloseDiscriptionPanel () {
		statDiscriptionPanel.SetActive (false);
	}

}
