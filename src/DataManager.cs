/*
 * Static facade over PlayerPrefs holding persistent game state: pp currency, crystals, energy,
 * stats, rewards, transformations, location and stage progress, along with combat tuning
 * constants. Per-character values go through GetStat/SetStat, which prefix each key with the
 * selected character name, so a character must be selected before stats are used. Counters are
 * read-modify-write on PlayerPrefs, clamped where a cap is defined. Anti-cheat keeps shadow copies
 * of highscore, level and stat points; CheatingChecker sets a persistent flag when a live value
 * differs from its shadow.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataManager : MonoBehaviour {

	const int RARE_CRYSTAL_CHANCE_REQUIREMENT = 3;

	/*
	 * G AME V ERSIONS
	 */
	public static bool GameVersionActive (string version) {
		if (PlayerPrefs.GetString (version) != "Active") {
			return false;
		}
		return true;
	}

	public static void ActivateGameVersion (string version) {
		PlayerPrefs.SetString (version, "Active");
	}

	/*
	 * C HARACTERS
	 */
	public static string GetCurrnetCharacter (){
		return PlayerPrefs.GetString ("Selected Character");
	}

	public static void SetCurrentCharacter (string characterName){
		PlayerPrefs.SetString ("Selected Character", characterName);
	}

	/// <summary>
	/// Reads through GetStat, so the key is the selected character name plus "Transformation
	/// Level", the same key SetCharacterTransformation writes.
	/// </summary>
	public static int GetCharacterTransformation (){
		return (int)GetStat ("Transformation Level");
	}

	public static void SetCharacterTransformation (int value){
		PlayerPrefs.SetInt (GetCurrnetCharacter () + "Transformation Level", value);
	}

	/*
	 * C RYSTALS
	 */
	public static int GetCrystalCount (){
		return PlayerPrefs.GetInt ("CP");
	}

	public static void SetCrystalCount (int value){
		PlayerPrefs.SetInt ("CP", value);
	}

	public static void AddCrystal (){
		int crystalCount = GetCrystalCount ();
		crystalCount++;
		SetCrystalCount (crystalCount);
	}

	/// <summary>
	/// Stores curCount + amount rather than re-reading the saved count, so the caller must pass the
	/// current value.
	/// </summary>
	public static void AddCrystals (int curCount, int amount){
		curCount = curCount + amount;
		SetCrystalCount (curCount);
	}

	/// <summary>
	/// Does nothing at zero, so the count never goes negative.
	/// </summary>
	public static void RemoveCrystal (){
		if (GetCrystalCount () > 0) {
			int crystalCount = GetCrystalCount ();
			crystalCount--;
			SetCrystalCount (crystalCount);
		}
	}

	/// <summary>
	/// Values below 3, including an unset key (read as 0), are first raised to 3 and stored.
	/// </summary>
	public static int GetReqCrystalDropChanceValue () {
		if (PlayerPrefs.GetInt ("RCCV") < RARE_CRYSTAL_CHANCE_REQUIREMENT)
		SetDefaultReqCrystalChance ();
		return PlayerPrefs.GetInt ("RCCV");
	}

	public static void SetDefaultReqCrystalChance () {
		PlayerPrefs.SetInt ("RCCV", RARE_CRYSTAL_CHANCE_REQUIREMENT);
	}

	/// <summary>
	/// Stores the passed value plus one, e.g. 3 becomes 4, so the caller passes the current value.
	/// </summary>
	public static void IncrementReqCrystalChance (int value) {
		value++;
		PlayerPrefs.SetInt ("RCCV", value);
	}

	/*
	 * C URRENCY
	 */
	public static int MaxCurrencyAmount () {
		return 999999;
	}

	/// <summary>
	/// Values above 999999 are replaced by the cap through one recursive call.
	/// </summary>
	public static void SetCurrency (int value){
		if (value > MaxCurrencyAmount ()) {
			SetCurrency (MaxCurrencyAmount ());
		} else {
			PlayerPrefs.SetInt ("PP", value);
		}
	}

	public static int GetCurrency (){
		return PlayerPrefs.GetInt ("PP");
	}

	public static void AddCurrency (int value){
		int current = GetCurrency ();
		current = current + value;
		SetCurrency (current);
	}

	public static void Pay (int value){
		int current = GetCurrency ();
		current = current - value;
		SetCurrency (current);
	}

	/// <summary>
	/// An unset or non-positive stored cost means the base cost of 25.
	/// </summary>
	public static int GetCurrentResetStatsCost () {
		int statCost = PlayerPrefs.GetInt ("Reset Stat Cost");
		if (statCost <= 0) {
			return 25;
		}
		return statCost;
	}

	public static int MaxResetStatsCost () {
		return 200;
	}

	/// <summary>
	/// Each reset adds 5 to the cost (25, 30, 35 …), stopping at 200.
	/// </summary>
	public static void AdjustResetStatsCost () {
		int statCost = GetCurrentResetStatsCost ();
		statCost += 5;
		if (statCost >= MaxResetStatsCost ()) {
			statCost = MaxResetStatsCost ();
		}
		PlayerPrefs.SetInt ("Reset Stat Cost", statCost);
	}

	public static bool ResetStatsAvailable () {
		if (GetStat ("power level boost") > 0 || GetStat ("speed") > 0 || GetStat ("mastery") > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// An unset stored cost means the base of 5; AdjustEnergyCost raises it by 1 per purchase, up
	/// to 100.
	/// </summary>
	public static int GetCurrentEnergyCost () {
		int energyCost = PlayerPrefs.GetInt ("Energy Cost");
		if (energyCost <= 0) {
			return 5;
		}
		return energyCost;
	}

	public static int MaxGameEnergyCost () {
		return 100;
	}

	public static void AdjustEnergyCost () {
		int energyCost = GetCurrentEnergyCost ();
		energyCost++;
		if (energyCost >= MaxGameEnergyCost ()) {
			energyCost = MaxGameEnergyCost ();
		}
		PlayerPrefs.SetInt ("Energy Cost", energyCost);
	}

	public static bool BuyEnergyAvailable () {
		if (GetGameEnergy () < MaxGameEnergy ()) {
			return true;
		}
		return false;
	}

	/*
	 * R EWARDS
	 */
	public static bool IsRewardClaimed (string reward) {
		if (PlayerPrefs.GetString (reward) == "True") {
			return true;
		}
		return false;
	}

	public static void ClaimReward (string reward) {
		PlayerPrefs.SetString (reward, "True");
	}

	/*
	 * S TATS
	 */
	public static float GetStat (string statName) {
		return PlayerPrefs.GetFloat (GetCurrnetCharacter() + statName);
	}

	public static void SetStat (string statName, float value) {
		PlayerPrefs.SetFloat (GetCurrnetCharacter() + statName, value);
	}

	/*
	 * G AME E NERGY
	 */
	public static int GetGameEnergy () {
		return PlayerPrefs.GetInt ("Game Energy");
	}

	public static int MaxGameEnergy () {
		return 7;
	}

	public static void SetGameEnergy (int value) {
		PlayerPrefs.SetInt ("Game Energy", value);
	}

	/// <summary>
	/// Adds only while below the cap of 7 and clamps the result. For example, 5 + 4 stores 7.
	/// </summary>
	public static void AddEnergy (int value) {
		if (GetGameEnergy () < MaxGameEnergy ()) {
			int current = GetGameEnergy ();
			current = current + value;
			if (current > MaxGameEnergy ()) {
				current = MaxGameEnergy ();
			}
			SetGameEnergy (current);
		}

	}

	/// <summary>
	/// Never lowers energy below 0.
	/// </summary>
	public static void ConsumeGameEnergy () {
		if (GetGameEnergy () > 0) {
			int current = GetGameEnergy ();
			current--;
			SetGameEnergy (current);
		}
	}

	/*
	 * C HEATING
	 */
	public static void DebugSavedData () {
	}

	public static int GetHighscore () {
		return PlayerPrefs.GetInt ("Highscore");
	}

	/// <summary>
	/// The shadow copy "aclbschr" follows only while the "ic" flag is unset; afterwards shadows
	/// stay frozen.
	/// </summary>
	public static void SetHighscore (int value) {
		PlayerPrefs.SetInt ("Highscore", value);
		if (!JeOznacenGoljufanja ()) {
			PlayerPrefs.SetInt ("aclbschr", value);
		}
	}

	public static int GetLastHighscore () {
		return PlayerPrefs.GetInt ("aclbschr");
	}

	public static float GetLastPlayerLevel () {
		return DataManager.GetStat ("llvl");
	}

	public static float GetLastStatPointCount () {
		return DataManager.GetStat ("lsp");
	}

	public static bool IsAntiCheatEnabled () {
		if (PlayerPrefs.GetString ("zascita") == "drzi") {
			return true;
		}
		return false;
	}

	public static void EnableAntiCheat () {
		PlayerPrefs.SetString ("zascita", "drzi");
	}

	/// <summary>
	/// Copies the current level, stat points and highscore into their shadows, so an immediate
	/// CheatingChecker finds no mismatch.
	/// </summary>
	public static void HandleAntiCheat () {
		DataManager.SetStat ("llvl", DataManager.GetStat ("Level"));
		DataManager.SetStat ("lsp", DataManager.GetStat ("Stat Points"));
		PlayerPrefs.SetInt ("aclbschr", DataManager.GetHighscore ());
	}

	/// <summary>
	/// Logs how far each live value is from its shadow copy.
	/// </summary>
	public static void DebugCheatingStats () {
		Debug.Log ("Level: " + (DataManager.GetStat ("Level") - GetLastPlayerLevel ()) + "\n" + "Stat Points: " + (DataManager.GetStat ("Stat Points") - GetLastStatPointCount ()) + "\n" + "Highscore: " + (DataManager.GetHighscore () - GetLastHighscore ()));
	}

	/// <summary>
	/// Spawns the UI-Cheating prefab from Resources and pauses the game by setting timeScale to 0.
	/// </summary>
	public static void OpenCheatWarning () {
		Instantiate (Resources.Load ("UI/UI-Cheating"));
		Time.timeScale = 0;
	}

	public static int HighscoreCap () {
		return 2100000000;
	}

	/// <summary>
	/// Flags when any of the three live values differs from its shadow; nothing in this class
	/// clears the flag.
	/// </summary>
	public static void CheatingChecker () {
		if (GetHighscore () != GetLastHighscore () || GetStat ("Level") != GetLastPlayerLevel () || GetStat ("Stat Points") != GetLastStatPointCount ()) {
			OznaciGoljufijo ();
		}
	}

	public static void OznaciGoljufijo () {
		PlayerPrefs.SetString ("ic", "ja");
	}

	/// <summary>
	/// True only when the "ic" key holds "ja".
	/// </summary>
	public static bool JeOznacenGoljufanja () {
		if (PlayerPrefs.GetString ("ic") != "ja") {
			return false;
		}
		return true;
	}


	//C OMBAT S YSTEM
	public static float PowerLevelCalculator (float level, float powerLevelBoostStat) {
		// Both multipliers are floored at 1. For example, level 10 with boost 2.07 gives
		// boostMultiplier 2 and levelMultiplier 11, so (13 / 1.25)^3 = 10.4^3 = 1124.864.
		float boostMultiplier = 1 + (powerLevelBoostStat / 2.07f);
		if (boostMultiplier <= 1) {
			boostMultiplier = 1;
		}
		float levelMultiplier = 1 + (level);
		if (levelMultiplier <= 1) {
			levelMultiplier = 1;
		}
		return Mathf.Pow ((boostMultiplier + levelMultiplier) / PowerLevelMultiplier (), PowerLevelBoostStatMultiplier ());
	}

	public static float PowerLevelMultiplier () {
		return 1.25f;
	}

	public static float PowerLevelBoostStatMultiplier () {
		return 3f;
	}

	public static float PowerLevelDifferenceStabilizer () {
		return 1.2f;
	}

	public static float MinimumCurrentPowerLevel (float powerLevel) {
		return (powerLevel * 0.2f);
	}

	public static float ExpToLevelUpMultiplier () {
		return 4;
	}

	public static float AddedLevelMultiplier () {
		return 3;
	}

	public static float DefaultExpToLevelUp () {
		return 1;
	}

	/// <summary>
	/// Truncates to a whole number, groups thousands with the current culture, then turns commas
	/// into dots. For example, 1124.864 becomes "1.124" under a culture that groups with commas.
	/// </summary>
	public static string ParsePowerLevel (float powerLevel) {
		return ((long)powerLevel).ToString ("n0").Replace (",", ".");
	}

	public static float HealthStatMultiplier () {
		return 1.5f;
	}

	public static float StrengthStatMultiplier () {
		return 0.15f;
	}

	public static float PowerStatMultiplier () {
		return 0.4f;
	}

	public static float DefenseStatMultiplier () {
		return 0.1f;
	}

	public static float SpeedStatMultiplier () {
		return 0.01f;
	}

	public static float MasteryStatMultiplier () {
		return 0.07f;
	}

	public static int LevelCap () {
		return 180;
	}

	public static int StatCap () {
		return 60;
	}

	public static float EnemyLevelCap () {
		return 1000;
	}

	public static float EnemyStatCap () {
		return 60;
	}

	/// <summary>
	/// Sets the name + "Available" flag once curValue reaches reqValue, and shows the unlock text
	/// only on the first set.
	/// </summary>
	public static void UnlockTransformationLevel (string transformationName, float reqValue, float curValue) {
		if (curValue >= reqValue) {
			if (PlayerPrefs.GetString (transformationName + "Available") != "True") {
				PlayerPrefs.SetString (transformationName + "Available", "True");
				BattleText.TriggerScreenText ("New Transformation Unlocked", 30);
			}
		}
	}

	/// <summary>
	/// Reads the name + "Unlocked" key, which is separate from the "Available" key set by
	/// UnlockTransformationLevel.
	/// </summary>
	public static bool IsTransformationUnlocked (string transformationName) {
		if (PlayerPrefs.GetString (transformationName + "Unlocked") != "True") {
			return false;
		}
		return true;
	}

	/// <summary>
	/// If UNSTABLE LEGEND is unlocked, this marks OVERCHARGE X2 unlocked and clears both UNSTABLE
	/// LEGEND flags; the reset text is shown either way.
	/// </summary>
	public static void ResetTransformations () {
		string unstableLegend = "UNSTABLE LEGEND";
		if (IsTransformationUnlocked ("UNSTABLE LEGEND")) {
			PlayerPrefs.SetString ("OVERCHARGE X2" + "Unlocked", "True");
			PlayerPrefs.SetString (unstableLegend + "Available", "False");
			PlayerPrefs.SetString (unstableLegend + "Unlocked", "False");
		}
		BattleText.TriggerScreenText ("Transformations Reset", 30);
	}

	//S ELECTION

	public static void SetDefaultLocation (string locationName) {
		// Acts only when no location is selected yet, marking the given one bought and selecting
		// it.
		if (GetCurrentLocation () == string.Empty) {
			PlayerPrefs.SetString (locationName + "Bought", "Bought");
			SetCurrentLocation (locationName);
		}
	}

	public static string GetCurrentLocation () {
		return PlayerPrefs.GetString ("Selected Location");
	}

	public static void SetCurrentLocation (string locationName) {
		PlayerPrefs.SetString ("Selected Location", locationName);
	}


	public static int StageCap () {
		return 156;
	}

	public static int DefaultSelectedStage () {
		return 1;
	}

	public static int GetSelectedStage () {
		return PlayerPrefs.GetInt ("Selected Stage");
	}

	public static void SetSelectedStage (int value) {
		PlayerPrefs.SetInt ("Selected Stage", value);
	}

	public static bool StageUnlocked (int stage) {
		// Each stage's unlock flag is keyed "Selected Stage" followed by the stage number.
		if (PlayerPrefs.GetString ("Selected Stage" + stage) != "Unlocked") {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unlocks the stage after the selected one, up to stage 156.
	/// </summary>
	public static void UnlockStage () {
		if (GetSelectedStage () < DataManager.StageCap ()) {
			PlayerPrefs.SetString ("Selected Stage" + (GetSelectedStage () + 1), "Unlocked");
		}
	}

	public static void SetStageTier (int value){
		PlayerPrefs.SetInt ("Selected Tier", value);
	}

	public static int GetStageTier () {
		return PlayerPrefs.GetInt ("Selected Tier");
	}

	public static void IncrementTier () {
		int tier = GetStageTier ();
		tier++;
		SetStageTier (tier);
	}

	public static bool RandomBool (int probabilityQuotient) {
		// Random.Range with ints excludes the upper bound, giving 1 to 99. A quotient of 30 is
		// true for 30 of those 99 values; 99 or more is always true and 0 or less never.
		int boolProbability = Random.Range (1, 100);
		if (boolProbability <= probabilityQuotient) {
			return true;
		}
		return false;
	}
}
