/*
 * Spawns short-lived text popups from Resources prefabs and keeps each one turned to face the main
 * camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleText : MonoBehaviour
{
	public Text popUp;

	void Update ()
	{
		// Matching the camera's forward direction keeps the text readable from any viewing angle.
		transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);
	}

	public static void TriggerFloatText (string text, Vector3 position)
	{
		GameObject newUIText = Instantiate (Resources.Load ("UI/UI-BattleText")) as GameObject;
		newUIText.transform.position = position;
		newUIText.GetComponent<BattleText> ().popUp.text = text;
		// World popups vanish after 0.75 seconds, which is shorter than the 1.2 seconds that
		// screen text lasts.
		Destroy (newUIText, 0.75f);
	}

	public static void TriggerScreenText (string text, int textSize)
	{
		GameObject newStageText = Instantiate (Resources.Load ("UI/UI-StageStatus")) as GameObject;
		newStageText.GetComponent<BattleText> ().popUp.text = text;
		newStageText.GetComponent<BattleText> ().popUp.resizeTextMaxSize = textSize;
		Destroy (newStageText, 1.2f);
	}
}
