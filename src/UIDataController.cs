/*
 * Rewrites its Text each frame. When scoreOnly is set it shows the highscore, overriding
 * character. Otherwise it shows the character name, or the currency count prefixed with "x ".
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDataController : MonoBehaviour
{
	public bool character;

	public bool scoreOnly;

	private void Update()
	{
		if (!this.scoreOnly)
		{
			if (!this.character)
			{
				base.GetComponent<Text>().text = "x " + DataManager.ParsePowerLevel(DataManager.GetCurrency());
			}
			else
			{
				base.GetComponent<Text>().text = "Character: " + DataManager.GetCurrnetCharacter();
			}
		}
		else
		{
			base.GetComponent<Text>().text = string.Empty + DataManager.ParsePowerLevel(DataManager.GetHighscore());
		}
	}
}
