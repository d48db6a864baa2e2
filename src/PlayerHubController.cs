/*
 * Holds the HUD's image, text and object references as serialized public fields. Each frame it
 * writes the player's currency and crystal count into the two counter labels, each formatted by
 * DataManager.ParsePowerLevel and prefixed with "x ".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHubController : MonoBehaviour
{
	public Image ScreenHP;

	public Text ScreenHP_Percentage;

	public Image ScreenEN;

	public Image ScreenExp;

	public Text textPowerLevel;

	public Text textExp;

	public Text textTransformationName;

	public GameObject enemyHub;

	public Image enemyHP;

	public Text enemyHP_Percentage;

	public Image enemyEN;

	public Text enemyPL;

	public Text enemyTransformationName;

	public Text ppText;

	public Text cpText;

	public GameObject highscore;

	private void Update()
	{
		// Rebuilt every frame so currency and crystal counts stay current.
		this.ppText.text = "x " + DataManager.ParsePowerLevel(DataManager.GetCurrency());
		this.cpText.text = "x " + DataManager.ParsePowerLevel(DataManager.GetCrystalCount());
	}
}
