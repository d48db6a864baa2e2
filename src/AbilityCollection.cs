/*
 * Builds lists of ability labels for the current character, one list per category, and logs each
 * label. Each Init method replaces its list, fills it through a Get method that checks a fixed
 * roster, then prints every entry. CheckUnlockedAbilities reads the saved unlock flag and writes
 * into the ground list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AbilityCollection : MonoBehaviour
{
	ArrayList groundAbilities;
	ArrayList airAbilities;
	ArrayList energyAbilities;
	bool unlocked;

	public Text results;

	public void InitGroundAbilityCollection ()
	{
		// A new list on each call keeps repeated calls from doubling the entries.
		groundAbilities = new ArrayList ();
		
		GetGroundAbilityCollection ();

		foreach (string name in groundAbilities) {
			DisplayResults (name);
		}
	}

	public void InitAirAbilityCollection ()
	{
		airAbilities = new ArrayList ();
		
		GetAirAbilityCollection ();
		
		foreach (string name in airAbilities) {
			DisplayResults (name);
		}
	}

	public void InitEnergyAbilityCollection ()
	{
		energyAbilities = new ArrayList ();
		
		GetEnergyAbilityCollection ();
		
		foreach (string name in energyAbilities) {
			DisplayResults (name);
		}
	}

	void DisplayResults (string abilityName)
	{
		Debug.Log (abilityName);
	}

	/// <summary>
	/// Abilities of other characters are skipped. For "Rice" with "Rush" the key is "Rice Rush": a
	/// stored "Unlocked" adds "Rice Rush", and any other value adds "Rice Rush Locked".
	/// </summary>
	void CheckUnlockedAbilities (string characterName, string abilityName)
	{
		if (characterName == DataManager.GetCurrnetCharacter()) {
			if (PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + " " + abilityName) == "Unlocked") {
				groundAbilities.Add (DataManager.GetCurrnetCharacter () + " " + abilityName);
			} else {
				groundAbilities.Add (DataManager.GetCurrnetCharacter () + " " + abilityName + " Locked");
			}
		}
	}

	void GetGroundAbilityCollection ()
	{
		CheckUnlockedAbilities ("Rice", "Basic Attack");
		CheckUnlockedAbilities ("Rice", "Rush");
		CheckUnlockedAbilities ("Rice", "Roundhouse");
		CheckUnlockedAbilities ("Rice", "Comet Punch");
		CheckUnlockedAbilities ("Rice", "Fire Crush");

		CheckUnlockedAbilities ("Goku", "Simple Rush");

		CheckUnlockedAbilities ("Vegeta", "Sonic Kick");
	}

	void GetAirAbilityCollection ()
	{

	}

	void GetEnergyAbilityCollection ()
	{

	}
}
