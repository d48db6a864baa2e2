/*
 * Shows the number of frames counted over each one-second window, so the display trails by up to a
 * second and reads 0 during the first second.
 */
using UnityEngine;
using UnityEngine.UI;

public class FramerateCounter : MonoBehaviour
{
	public Text fpsCounterText;

	int fps;
	int frameCounter;
	float counterTimer = 1;

	void Update ()
	{
		counterTimer -= Time.deltaTime;
		frameCounter++;
		if (counterTimer < 0) {
			counterTimer = 1f;
			fps = frameCounter;
			frameCounter = 0;
		}

		fpsCounterText.text = "FPS: " + fps;
	}
}
