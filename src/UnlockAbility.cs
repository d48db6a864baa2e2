/*
 * Shows and sets the unlock state of a character action as a button with locked and unlocked
 * sprites. Unique actions are keyed per character and transformation, and other actions per
 * character only. Update reflects the key and UnlockAbiltiy writes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockAbility : MonoBehaviour
{
	public string characterName;
	public string actionType;
	public Sprite locked, unlocked;
	public Text status;
	public bool unique;
	public float cost;

	void Update ()
	{
		if (unique) {
			// The parts are joined without separators, so the key is the character, transformation
			// and actionType run together.
			if (PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + DataManager.GetCharacterTransformation () + actionType) == "Unlocked") {
				// Disabling the button stops a second unlock.
				GetComponent<Button> ().enabled = false;
				GetComponent<Image> ().sprite = unlocked;
				status.text = "ACTIVE";
			} else {
				GetComponent<Button> ().enabled = true;
				GetComponent<Image> ().sprite = locked;
				status.text = "UNLOCK";
			}
		} else {
			if (PlayerPrefs.GetString (DataManager.GetCurrnetCharacter () + actionType) == "Unlocked") {
				GetComponent<Button> ().enabled = false;
				GetComponent<Image> ().sprite = unlocked;
			} else {
				GetComponent<Button> ().enabled = true;
				GetComponent<Image> ().sprite = locked;
			}
		}
	}

	public void UnlockAbiltiy ()
	{
		if (unique) {
			PlayerPrefs.SetString (DataManager.GetCurrnetCharacter () + DataManager.GetCharacterTransformation () + actionType, "Unlocked");
		} else {
			PlayerPrefs.SetString (DataManager.GetCurrnetCharacter () + actionType, "Unlocked");
		}
	}
}
