/*
 * Saves which ability the current character has equipped in each slot, taking the ability name
 * from the name of the GameObject this component sits on. Primary slots write the "Idle" key and
 * secondary slots write the "Moving" key, for ground or air. Each stores "<character> <ability>",
 * the same label form AbilityCollection builds, and then logs the stored value read back.
 */
using UnityEngine;

public class AbilityManager : MonoBehaviour
{
	public void EquipPrimaryGroundAbility ()
	{
		string abilityName = transform.name;
		// For character "Rice" on an object named "Rush", the key "Rice Idle Ground Ability" gets
		// the value "Rice Rush".
		PlayerPrefs.SetString (DataManager.GetCurrnetCharacter () + " Idle Ground Ability", DataManager.GetCurrnetCharacter () + " " + abilityName);
		Debug.Log (DataManager.GetCurrnetCharacter () + " Primary Ground Ability: " + PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + " Idle Ground Ability"));
	}

	public void EquipSecondaryGroundAbility ()
	{
		string abilityName = transform.name;
		PlayerPrefs.SetString (DataManager.GetCurrnetCharacter () + " Moving Ground Ability", DataManager.GetCurrnetCharacter () + " " + abilityName);
		Debug.Log (DataManager.GetCurrnetCharacter () + " Secondary Ground Ability: " + PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + " Moving Ground Ability"));
	}

	public void EquipPrimaryAirAbility ()
	{
		string abilityName = transform.name;
		PlayerPrefs.SetString (DataManager.GetCurrnetCharacter () + " Idle Air Ability", DataManager.GetCurrnetCharacter () + " " + abilityName);
		Debug.Log (DataManager.GetCurrnetCharacter () + " Primary Air Ability: " + PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + " Idle Air Ability"));
	}

	public void EquipSecondaryAirAbility ()
	{
		string abilityName = transform.name;
		PlayerPrefs.SetString (DataManager.GetCurrnetCharacter () + " Moving Air Ability", DataManager.GetCurrnetCharacter () + " " + abilityName);
		Debug.Log (DataManager.GetCurrnetCharacter () + " Secondary Air Ability: " + PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + " Moving Air Ability"));
	}
}
