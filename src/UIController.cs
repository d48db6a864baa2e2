/*
 * Collects button handlers for the game's UI: pausing and resuming, which share the hidden HUD
 * objects through static fields; opening and closing windows loaded from Resources; scene loads
 * and restarts; music swaps on the object tagged Music; and calls into the Android SDK class for
 * ads, sharing, rating and exit. Pause and Continue must alternate, because Continue only re-shows
 * what the last pause stored.
 */
using System;
using UnityEngine;

public class UIController : MonoBehaviour
{
	public GameObject windowToClose;

	/// <summary>
	/// The player HUD hidden by the last pause, or null if none was found; Continue re-shows it.
	/// </summary>
	public static GameObject hub;

	/// <summary>
	/// The on-screen controls, hidden by either pause method and shown again by Continue.
	/// </summary>
	public static GameObject controls;

	public void PauseGame()
	{
		UIController.GlobalPauseGame();
	}

	public static void GlobalPauseGame()
	{
		// GameObject.Find only sees active objects, so a repeat pause before Continue finds
		// nothing here and stores null.
		UIController.controls = GameObject.Find("UI_Player_Controls");
		if (UIController.controls != null)
		{
			UIController.controls.SetActive(false);
		}
		GameObject playerHub = GameObject.Find("UI_PlayerHub");
		if (playerHub != null)
		{
			playerHub.SetActive(false);
		}
		UIController.hub = playerHub;
		// A time scale of zero stops deltaTime-driven movement until Continue sets it back to 1.
		Time.timeScale = 0f;
	}

	public void OpenWindow(string windowOpen)
	{
		// Loads the prefab at the Resources path "UI/" plus the name, for example
		// "UI/Canvas_PauseMenu". Renaming removes the "(Clone)" suffix so that Find by name works.
		GameObject window = UnityEngine.Object.Instantiate(Resources.Load("UI/" + windowOpen)) as GameObject;
		window.name = windowOpen;
	}

	public void CloseWindow(GameObject self)
	{
		UnityEngine.Object.Destroy(self);
	}

	public void Continue()
	{
		if (UIController.hub != null)
		{
			UIController.hub.SetActive(true);
		}
		if (UIController.controls != null)
		{
			UIController.controls.SetActive(true);
		}
		Time.timeScale = 1f;
	}

	public void NextLevel()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onGameNextLevel");
		// The stage is advanced before Restart so the reloaded scene reads the next stage; for
		// example, stage 3 becomes 4.
		DataManager.SetSelectedStage(DataManager.GetSelectedStage() + 1);
		this.PlayBattleMusic();
		this.Restart();
	}

	public void Restart()
	{
		// Reloads the current scene by its build index.
		Application.LoadLevel(Application.loadedLevel);
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onRestartGame");
	}

	public void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public void QuitGame()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onExit");
	}

	public void ResetGame()
	{
		// Wipes every PlayerPrefs key, including the save, the stored scroll position and the
		// stage set.
		PlayerPrefs.DeleteAll();
	}

	public void OpenURL(string url)
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onRate");
	}

	public void HideBannerAd()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onHideBanner");
	}

	public void ShowBannerAd()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onShowBanner");
	}

	public void TriggerInterstitialAd()
	{
		GameObject.Find("AdsController").GetComponent<AdsController>().ShowInterstitial();
	}

	/// <summary>
	/// Each share button calls the same SDK onShare entry.
	/// </summary>
	public void MenuFacebook()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onShare");
	}

	public void MenuGoogle()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onShare");
	}

	public void MenuTwitter()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.gamemenu.engine.SDK");
		androidJavaClass.CallStatic("onShare");
	}

	private void Update()
	{
		// Only the instance on the object named ButtonPause reacts, so other UIController copies
		// ignore Escape. On Android the back button also reports as Escape.
		if (base.gameObject.name == "ButtonPause" && Input.GetKeyDown(KeyCode.Escape))
		{
			this.PauseGame();
			this.OpenWindow("Canvas_PauseMenu");
			this.CloseWindow(this.windowToClose);
		}
	}

	public void SetStageSet(string stagePrefabName)
	{
		PlayerPrefs.SetString("StageSet", stagePrefabName);
	}

	public void SelectCharacter(string characterName)
	{
		DataManager.SetCurrentCharacter(characterName);
	}

	public void PlayBattleMusic()
	{
		// Integer Random.Range excludes 4, which gives each of the three battle tracks an equal
		// chance.
		int musicIndex = UnityEngine.Random.Range(1, 4);
		GameObject musicObject = GameObject.FindWithTag("Music");
		if (musicIndex == 1)
		{
			musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().battleMusic1;
		}
		else if (musicIndex == 2)
		{
			musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().battleMusic2;
		}
		else
		{
			musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().battleMusic3;
		}
		musicObject.GetComponent<GameMusicController>().audio.Play();
	}

	public void PlayMenuMusic()
	{
		GameObject musicObject = GameObject.FindWithTag("Music");
		musicObject.GetComponent<GameMusicController>().audio.clip = musicObject.GetComponent<GameMusicController>().mainManu;
		musicObject.GetComponent<GameMusicController>().audio.Play();
	}

	public void GooglePlayServicesLogin()
	{
		GooglePlayServicesController.GlobalGPGLogin();
	}
}
