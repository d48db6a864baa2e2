using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 1-19: start-up and menus, played from the start.</summary>
public class MenuTests {

	[Fact]
	public void LaunchWaitsFiveSecondsThenLoadsTheMenuWithFirstRunDefaults () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetString ("UNSTABLE LEGENDUnlocked", "True");
		PlayerPrefs.SetInt ("Highscore", 2147000000);
		PlayerPrefs.SetString ("Reward", "Active");
		Launch (keepSave: true);
		Wait (4.9f);
		Assert.Equal ("Splash", Engine.SceneName (Engine.loadedLevel));
		Assert.DoesNotContain ("onShowVideo", AndroidJavaClass.calls);
		Wait (0.2f);
		Assert.Equal ("Main Menu", Engine.SceneName (Engine.loadedLevel));
		Assert.Contains ("onShowVideo", AndroidJavaClass.calls);
		Assert.Equal ("Rice", PlayerPrefs.GetString ("Selected Character"));
		Assert.Equal ("Wastelands", PlayerPrefs.GetString ("Selected Location"));
		Assert.Equal (1f, PlayerPrefs.GetFloat ("Music Volume"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Graphics Quality"));
		Assert.True (DataManager.GameVersionActive ("1.0") && DataManager.GameVersionActive ("1.1.0"));
		Assert.Equal ("True", PlayerPrefs.GetString ("OVERCHARGE X2Unlocked"));
		Assert.Equal ("False", PlayerPrefs.GetString ("UNSTABLE LEGENDUnlocked"));
		Assert.Equal (DataManager.HighscoreCap (), DataManager.GetHighscore ());
		Assert.IsType<PlayGamesPlatform> (Social.Active);
		Assert.False (AdsController.RewardActive ());
		Assert.NotNull (Find ("Music"));
	}

	[Fact]
	public void ASaveChangedBehindTheGamesBackIsMarkedAtTheNextStart () {
		ToMenu ();
		Assert.False (DataManager.JeOznacenGoljufanja ());
		Do ("key Space");
		Launch (keepSave: true);
		Wait (1f);
		Assert.True (DataManager.JeOznacenGoljufanja ());
		Assert.NotNull (Find ("UI-Cheating(Clone)"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("Splash", Engine.SceneName (Engine.loadedLevel));
		Do ("send UI-Cheating(Clone) Continue", "wait 5.2");
		Assert.Equal ("Locked Out", Text ("Play Games Status"));
		Do ("send Google Login");
		string printed = Output (() => GooglePlayServicesController.PostScore (99));
		Assert.Empty (PlayGamesPlatform.Instance.scores);
		Assert.DoesNotContain ("posted", printed);
	}

	[Fact]
	public void AnUntouchedSaveIsNotMarked () {
		ToMenu ();
		DataManager.SetHighscore (500);
		Do ("send Stats AddStat mastery");
		Launch (keepSave: true);
		Wait (5.1f);
		Assert.False (DataManager.JeOznacenGoljufanja ());
		Assert.Null (Find ("UI-Cheating(Clone)"));
	}

	[Fact]
	public void MenuMusicPlaysThenBattleMusicInAStageAndBackOnRequest () {
		ToMenu ();
		AudioSource music = Get<AudioSource> ("Music");
		Assert.Equal ("Menu Music", music.clip.name);
		Assert.True (music.isPlaying);
		ToStage (1);
		Assert.StartsWith ("Battle Music", music.clip.name);
		Do ("send BackButton PlayMenuMusic");
		Assert.Equal ("Menu Music", music.clip.name);
		Do ("send BackButton NextLevel");
		Assert.StartsWith ("Battle Music", music.clip.name);
	}

	[Fact]
	public void VolumeAndGraphicsQualityAreSavedAndApplied () {
		ToMenu ();
		Get<Slider> ("Volume").Set (0.4f);
		Assert.Equal (0.4f, PlayerPrefs.GetFloat ("Music Volume"));
		Assert.Equal (0.4f, Get<AudioSource> ("Music").volume);
		Do ("send Settings SetQuality 2", "wait 0.1");
		Assert.Equal (2, QualitySettings.GetQualityLevel ());
		Assert.Equal ((Color)Get<GameSettingsController> ("Settings").selectedColor, Get<Image> ("High").color);
		Assert.Equal ((Color)Get<GameSettingsController> ("Settings").unselectedColor, Get<Image> ("Medium").color);
		ToMenu (keepSave: true);
		Assert.Equal (0.4f, Get<AudioSource> ("Music").volume);
	}

	[Fact]
	public void StageOneIsOpenLaterStagesLockedAndAStageNeedsEnergy () {
		ToMenu ();
		Do ("send Menu OpenWindow UI-StageSelection", "wait 0.1");
		Assert.Equal ("1", Find ("Stage 1").transform.GetChild (0).GetComponent<Text> ().text);
		Assert.Equal ("", Find ("Stage 2").transform.GetChild (0).GetComponent<Text> ().text);
		Assert.True (Find ("Stage 2").GetComponent<StageSelectionController> ().lockIcon.enabled);
		Do ("send \"Stage 2\" SelectStage", "wait 0.1");
		Assert.Equal ("Main Menu", Engine.SceneName (Engine.loadedLevel));
		DataManager.SetGameEnergy (0);
		Do ("send \"Stage 1\" SelectStage", "wait 0.1");
		Assert.NotNull (Find ("UI-GetEnergy"));
		Assert.Null (Find ("UI-StageSelection"));
		DataManager.SetGameEnergy (3);
		Do ("send Menu OpenWindow UI-StageSelection", "wait 0.1", "send \"Stage 1\" SelectStage", "wait 0.1");
		Assert.Equal ("Game", Engine.SceneName (Engine.loadedLevel));
		Assert.StartsWith ("Battle Music", Get<AudioSource> ("Music").clip.name);
	}

	[Fact]
	public void TheSelectedCharacterIsShownAndFights () {
		ToMenu ();
		Do ("send Menu SelectCharacter Goku", "wait 0.1");
		Assert.Equal ("Character: Goku", Text ("Character"));
		Assert.Equal ("Goku(Clone)", ToStage (1).name);
	}
}
