/*
 * Lowers the fullscreen resolution on displays taller than targetResolution, keeping the aspect
 * ratio, and sets the target frame rate.
 */
using UnityEngine;

public class ScreenResolutionController : MonoBehaviour {
	public int targetResolution;
	public int targetFPS = 60;
	private float screenWidth;
	private float screenHeight;
	string deviceType;
	
	void Start () {
		screenWidth = Screen.currentResolution.width ;
		screenHeight = Screen.currentResolution.height;
		
		deviceType = screenHeight > targetResolution ? "jaguar" : "snail";
		
		setDeviceResolution();
		
		Application.targetFrameRate = targetFPS;
	}

	private void setDeviceResolution() {
		float scWidth = screenWidth;
		float scHeight = screenHeight;
		float aspectRatio = screenWidth / screenHeight;

		if (deviceType == "jaguar")
		{
			float newScreenHeight = targetResolution;
			// Equals aspectRatio times the new height: 1920x1080 with target 720 gives 1920 - 360
			// * 16/9 = 1280, so 1280x720.
			float newScreenWidth = screenWidth - (screenHeight - newScreenHeight) * aspectRatio;

			Screen.SetResolution((int)newScreenWidth, (int)newScreenHeight, true);

			Debug.Log("NewScreenWidth: " + (int)newScreenWidth + "\nScreenHeight: " + (int)newScreenHeight + "\ndeviceType: " + deviceType);
		}
	}
}
