/*
 * Counts down time each frame. At zero it loads the main menu and asks the Android SDK class to
 * show a video.
 */
using UnityEngine;

public class SplashScreenController : MonoBehaviour
{
	public float time = 5f;

	private void Update()
	{
		this.time -= Time.deltaTime;
		if (this.time <= 0f)
		{
			Application.LoadLevel("Main Menu");
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
			androidJavaClass.CallStatic("onShowVideo");
		}
	}
}
