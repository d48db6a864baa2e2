/*
 * Opens the pause window and pauses on Escape, which Android's back button also raises.
 */
using UnityEngine;

public class BackButtonLogic : MonoBehaviour {

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GetComponent<UIController>().OpenWindow("UI-PauseMenu");
			GetComponent<UIController>().PauseGame();
		}
	}

}
