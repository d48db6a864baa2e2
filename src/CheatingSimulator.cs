/*
 * Pressing Space sets Level and Stat Points to 15 and the highscore to 15000.
 */
using UnityEngine;

public class CheatingSimulator : MonoBehaviour {

	void Update () {
		if (Input.GetKeyDown(KeyCode.Space)) {
			DataManager.SetStat("Level", 15);
			DataManager.SetStat("Stat Points", 15);
			DataManager.SetHighscore(15000);
		}
	}
}
