/*
 * Prepares the save at scene start. Awake runs one-time setup steps guarded by version flags.
 * Start runs the cheat check, fills in default location, volume and graphics settings, clamps the
 * highscore to its cap and resets the ad reward.
 */
using UnityEngine;

public class InitGameData : MonoBehaviour
{
	private void Awake()
	{
		// On a fresh save both blocks run, the 1.1.0 block first. A save already marked 1.0 only
		// gets its transformations reset, and only once.
		if (!DataManager.GameVersionActive("1.1.0"))
		{
			DataManager.ResetTransformations();
			DataManager.ActivateGameVersion("1.1.0");
		}
		if (!DataManager.GameVersionActive("1.0"))
		{
			DataManager.SetCurrentCharacter("Rice");
			DataManager.SetStat("Exp", DataManager.DefaultExpToLevelUp());
			DataManager.ActivateGameVersion("1.0");
		}
	}

	private void Start()
	{
		// The save is snapshotted once; a save changed behind the game's back is marked and warned of.
		if (!DataManager.IsAntiCheatEnabled())
		{
			DataManager.HandleAntiCheat();
			DataManager.EnableAntiCheat();
		}
		DataManager.CheatingChecker();
		if (DataManager.JeOznacenGoljufanja())
		{
			DataManager.OpenCheatWarning();
		}
		DataManager.SetDefaultLocation("Wastelands");
		GameSettingsController.SetDefaultVolume();
		GameSettingsController.SetDefaultGraphicsQuality();
		Debug.Log(DataManager.GetCurrentLocation());
		Debug.Log(PlayerPrefs.GetString(DataManager.GetCurrentLocation() + "Bought"));
		Debug.Log(DataManager.GetCurrnetCharacter());
		GooglePlayServicesController.GPGActivate();
		// For example, a cap of 100 and a stored 150 leave 100 saved; scores at or below the cap
		// are untouched.
		if (DataManager.GetHighscore() > DataManager.HighscoreCap())
		{
			DataManager.SetHighscore(DataManager.HighscoreCap());
		}
		AdsController.ResetReward();
	}
}
