/*
 * Drives start-up and the menus end to end through Play: each test launches the game (or plants a
 * save first with Saved), lets simulated time pass with waits, sends commands to named objects,
 * then checks the loaded scene, the save through DataManager and PlayerPrefs, UI text, and what
 * was recorded by AndroidJavaClass, PlayGamesPlatform, FB and GoogleAnalytics. The engine, the
 * save and those recorders are static and shared, so every test starts from Launch, ToMenu, Saved
 * or Engine.Reset, and the assembly runs tests one at a time. A "wait" after a command lets frames
 * run, so UI that refreshes in Update is read only after it has caught up.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 1-19: start-up and menus, played from the start.</summary>
public class MenuTests {

	/// <summary>
	/// The save is seeded before the first run and Launch keeps it, so start-up meets an unlocked
	/// UNSTABLE LEGEND, a highscore above the cap and an active reward. The test expects start-up
	/// to set each back: the form to "False", the highscore down to HighscoreCap, the reward to
	/// inactive. Waiting 4.9 s and then 0.2 s more brackets the five-second splash, and the video
	/// call must show up only once the menu has loaded.
	/// </summary>
	[Fact]
	public void LaunchWaitsFiveSecondsThenLoadsTheMenuWithFirstRunDefaults () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetString ("UNSTABLE LEGENDUnlocked", "True");
		// An amount close to int.MaxValue, far above the cap that the last checks compare against.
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

	/// <summary>
	/// The first ToMenu runs on a cleared save. The test presses Space, then relaunches with the
	/// save kept. One second in, still on the splash, the save is expected to be marked, the
	/// cheating window open and time frozen at 0. After Continue and 5.2 s the menu shows "Locked
	/// Out". Even after a Google login, PostScore(99) must record no score and print nothing
	/// containing "posted".
	/// </summary>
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

	/// <summary>
	/// Changes made through the game's own calls during a run (a new highscore, a confirmed mastery
	/// point) must not mark the save after a full relaunch, unlike the change in the previous test.
	/// </summary>
	[Fact]
	public void AnUntouchedSaveIsNotMarked () {
		ToMenu ();
		DataManager.SetHighscore (500);
		Do ("send Menu OpenWindow UI-Customization", "wait 0.1", "send Stats AddStat mastery");
		Launch (keepSave: true);
		Wait (5.1f);
		Assert.False (DataManager.JeOznacenGoljufanja ());
		Assert.Null (Find ("UI-Cheating(Clone)"));
	}

	/// <summary>
	/// The AudioSource is fetched once in the menu and read again after the stage loads, so the
	/// same Music object has to survive the scene change. Its clip switches to the battle track in
	/// the stage, back to the menu track on PlayMenuMusic, and to the battle track again on
	/// NextLevel.
	/// </summary>
	[Fact]
	public void MenuMusicPlaysThenBattleMusicInAStageAndBackOnRequest () {
		ToMenu ();
		AudioSource music = Get<AudioSource> ("Music");
		Assert.Equal ("Menu Music", music.clip.name);
		Assert.True (music.isPlaying);
		ToStage (1);
		Assert.StartsWith ("Battle Music", music.clip.name);
		Do ("send ButtonPause PlayMenuMusic");
		Assert.Equal ("Menu Music", music.clip.name);
		Do ("send ButtonPause NextLevel");
		Assert.StartsWith ("Battle Music", music.clip.name);
	}

	/// <summary>
	/// Setting the slider writes the pref and changes the playing volume at once. SetQuality 2
	/// gives "High" the selected colour and "Medium" the unselected one. The relaunch with the save
	/// kept has to bring back 0.4 as the volume.
	/// </summary>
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

	/// <summary>
	/// On a fresh save stage 2 has an empty label and shows its lock icon, and selecting it leaves
	/// the menu scene loaded. With zero energy, selecting stage 1 replaces the selection window
	/// with UI-GetEnergy. With 3 energy, reopening the window and selecting stage 1 loads Game with
	/// battle music.
	/// </summary>
	[Fact]
	public void StageOneIsOpenLaterStagesLockedAndAStageNeedsEnergy () {
		ToMenu ();
		Do ("send Menu OpenWindow UI-StageSelection", "wait 0.1");
		Assert.Equal ("1", Child ("Stage 1", "Label").GetComponent<Text> ().text);
		Assert.Equal ("", Child ("Stage 2", "Label").GetComponent<Text> ().text);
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

	/// <summary>
	/// The name of the spawned player object shows that the stage uses the selected character's
	/// prefab.
	/// </summary>
	[Fact]
	public void TheSelectedCharacterIsShownAndFights () {
		ToMenu ();
		Do ("send Menu SelectCharacter Goku", "wait 0.1");
		Assert.Equal ("Character: Goku", Text ("Character"));
		Assert.Equal ("Goku(Clone)", ToStage (1).name);
	}

	/// <summary>
	/// Saved gives Rice 3 points before the first run. Goku shows 0, so points are kept per
	/// character. Adding mastery twice and speed once spends all 3, and the label shows the saved
	/// value with the pending amount ("0 +2"). Removing speed returns one point, so confirming
	/// stores mastery 2 with 1 point left. Spending that point on the boost and confirming
	/// recalculates the power level with boost 1. A reset costs 25 pp. With 0 pp the button text
	/// changes and no confirmation opens. With 100 pp the reset clears mastery, returns all 3
	/// points, leaves 75 pp and raises the next cost to 30.
	/// </summary>
	[Fact]
	public void StatPointsAreSpentConfirmedAndResetForPp () {
		Saved (() => DataManager.SetStat ("Stat Points", 3));
		Assert.True (Find ("NewStatIndicator").activeSelf);
		Do ("send Menu SelectCharacter Goku", "send Menu OpenWindow UI-Customization", "wait 0.1");
		Assert.Equal ("0", Text ("Stat Points"));
		Do ("send UI-Customization CloseWindow UI-Customization", "send Menu SelectCharacter Rice", "wait 0.1", "send Menu OpenWindow UI-Customization", "wait 0.1");
		Assert.Equal ("3", Text ("Stat Points"));
		Do ("send Stats AddStat mastery", "send Stats AddStat mastery", "send Stats AddStat speed", "wait 0.1");
		Assert.Equal ("0 +2", Text ("Mastery"));
		Assert.Equal ("0", Text ("Stat Points"));
		Do ("send Stats RemoveStat speed", "send ConfirmStats ConfirmStats", "wait 0.1");
		Assert.Equal (2f, DataManager.GetStat ("mastery"));
		Assert.Equal (1f, DataManager.GetStat ("Stat Points"));
		Do ("send Stats AddStat \"power level boost\"", "wait 0.1", "send ConfirmStats ConfirmStats", "wait 0.1");
		Assert.Equal (DataManager.PowerLevelCalculator (DataManager.GetStat ("Level"), 1f), DataManager.GetStat ("Power Level"));
		Assert.Equal ("Reset Stats\ncost: 25 pp", Get<CustomizationController> ("UI-Customization").resetButtonStatus.text);
		Do ("send ResetStats OpenResetConfirmation", "wait 0.1");
		Assert.Equal ("Not Enough pp", Get<CustomizationController> ("UI-Customization").resetButtonStatus.text);
		Assert.Null (Find ("ResetConfirm"));
		DataManager.SetCurrency (100);
		Do ("send ResetStats OpenResetConfirmation", "wait 0.1", "send ResetConfirm ResetStats", "wait 0.1");
		Assert.Equal (0f, DataManager.GetStat ("mastery"));
		Assert.Equal (3f, DataManager.GetStat ("Stat Points"));
		Assert.Equal (75, DataManager.GetCurrency ());
		Assert.Equal (30, DataManager.GetCurrentResetStatsCost ());
	}

	/// <summary>
	/// Mastery starts at 59 with 5 points. Of the two adds only one is taken ("59 +1"), and the
	/// label turns red at the limit. Confirming reaches 60, which must make every form listed in
	/// Scenes.Forms available.
	/// </summary>
	[Fact]
	public void AStatStopsAtSixtyAndMasteryMakesTransformationsAvailable () {
		Saved (() => { DataManager.SetStat ("mastery", 59); DataManager.SetStat ("Stat Points", 5); });
		Do ("send Menu OpenWindow UI-Customization", "wait 0.1", "send Stats AddStat mastery", "send Stats AddStat mastery", "wait 0.1");
		Assert.Equal ("59 +1", Text ("Mastery"));
		Assert.Equal (Color.red, Get<Text> ("Mastery").color);
		Do ("send ConfirmStats ConfirmStats", "wait 0.1");
		foreach (string form in Scenes.Forms) Assert.Equal ("True", PlayerPrefs.GetString (form + "Available"));
	}

	/// <summary>
	/// On a fresh save only the first form is shown, with its requirement panel, and it has no buy
	/// button yet. With mastery 8 and 300 pp, buying it costs 250 (300 to 50), sets Transformation
	/// Level to 1, shows its Bought panel and reveals OVERCHARGE X2. The X2 attempt is then made
	/// with 50 pp and mastery 15, and the level stays at 1.
	/// </summary>
	[Fact]
	public void AFormShowsWhenThePreviousIsOwnedAndIsBoughtWithPp () {
		ToMenu ();
		Do ("wait 0.1");
		Assert.True (Get<Image> ("OVERCHARGE").enabled);
		Assert.True (Child ("OVERCHARGE", "Requirement Panel").activeSelf);
		Assert.False (Get<Image> ("OVERCHARGE X2").enabled);
		Assert.Null (Find ("Buy OVERCHARGE"));
		DataManager.SetStat ("mastery", 8);
		DataManager.SetCurrency (300);
		Do ("send Menu OpenWindow UI-Customization", "wait 0.1", "send \"Buy OVERCHARGE\" Unlock", "wait 0.1");
		Assert.Equal (1f, DataManager.GetStat ("Transformation Level"));
		Assert.Equal (50, DataManager.GetCurrency ());
		Assert.True (Child ("OVERCHARGE", "Bought Panel").activeSelf);
		Assert.True (Get<Image> ("OVERCHARGE X2").enabled);
		DataManager.SetStat ("mastery", 15);
		Do ("wait 0.1", "send \"Buy OVERCHARGE X2\" Unlock", "wait 0.1");
		Assert.Equal (1f, DataManager.GetStat ("Transformation Level"));
	}

	/// <summary>
	/// Glacier costs 300 pp (500 to 200). The first press, made without pp, only changes the button
	/// text. The first paid press buys the location and leaves Wastelands "Selected". The next
	/// press selects Glacier. The stage then spawns the Glacier prefab and sets the
	/// crystal-location flag.
	/// </summary>
	[Fact]
	public void ALocationIsBoughtWithPpThenUsed () {
		ToMenu ();
		Do ("send Glacier BuyLocation", "wait 0.1");
		Assert.Equal ("Not Enough pp!", Get<BuyLocationController> ("Glacier").buyButtonText.text);
		DataManager.SetCurrency (500);
		Do ("wait 1", "send Glacier BuyLocation", "wait 0.1");
		Assert.Equal (200, DataManager.GetCurrency ());
		Assert.Equal ("Use", Get<BuyLocationController> ("Glacier").buyButtonText.text);
		Assert.Equal ("Selected", Get<BuyLocationController> ("Wastelands").buyButtonText.text);
		Do ("send Glacier BuyLocation", "wait 0.1");
		Assert.Equal ("Glacier", DataManager.GetCurrentLocation ());
		Assert.Equal ("Selected", Get<BuyLocationController> ("Glacier").buyButtonText.text);
		ToStage (1);
		Assert.NotNull (GameObject.Find ("Glacier(Clone)"));
		Assert.True (StageController.isCrystalLocation);
	}

	/// <summary>
	/// Unlocking disables the Rush button and swaps its sprite. Form Burst reads ACTIVE at
	/// transformation level 0 but UNLOCK again at level 1, so it is unlocked per form. Equipped
	/// abilities are saved under keys and values prefixed with the character name. The printed
	/// ground list has the unlocked abilities, the locked basic attack, and nothing that belongs to
	/// another character.
	/// </summary>
	[Fact]
	public void AbilitiesUnlockPerCharacterOrPerFormAndAreEquippedAndListed () {
		ToMenu ();
		Do ("send Rush UnlockAbiltiy", "send \"Fire Crush\" UnlockAbiltiy", "send \"Form Burst\" UnlockAbiltiy", "wait 0.1");
		Assert.False (Get<Button> ("Rush").enabled);
		Assert.Equal ("Unlocked", Get<Image> ("Rush").sprite.name);
		Assert.Equal ("ACTIVE", Child ("Form Burst", "Status").GetComponent<Text> ().text);
		DataManager.SetStat ("Transformation Level", 1);
		Do ("wait 0.1");
		Assert.Equal ("UNLOCK", Child ("Form Burst", "Status").GetComponent<Text> ().text);
		Do ("send Rush EquipPrimaryGroundAbility", "send Roundhouse EquipSecondaryAirAbility");
		Assert.Equal ("Rice Rush", PlayerPrefs.GetString ("Rice Idle Ground Ability"));
		Assert.Equal ("Rice Roundhouse", PlayerPrefs.GetString ("Rice Moving Air Ability"));
		string listed = Output (() => Do ("send Abilities InitGroundAbilityCollection"));
		Assert.Contains ("Rice Rush\n", listed);
		Assert.Contains ("Rice Fire Crush\n", listed);
		Assert.Contains ("Rice Basic Attack Locked", listed);
		Assert.DoesNotContain ("Sonic Kick", listed);
	}

	/// <summary>
	/// At full energy both buying and refilling report "Energy Full". At 2 energy with no cp and no
	/// pp each action reports what is missing. Two crystals then pay for a refill up to 7 and a
	/// conversion to 15 pp. From 5 energy, two purchases cost 5 and then 6 pp (15 to 10 to 4) and
	/// bring energy to 7. The next cost is 7.
	/// </summary>
	[Fact]
	public void TheEnergyShopRefillsConvertsAndSellsEnergy () {
		ToMenu ();
		Do ("send EnergyShop BuyEnergy", "send EnergyShop RefillEnergy", "wait 0.1");
		Assert.Equal ("Energy Full", Get<AddPlaytimeEnergyController> ("EnergyShop").buyEnergyButtonText.text);
		Assert.Equal ("Energy Full", Get<AddPlaytimeEnergyController> ("EnergyShop").energyRefillText.text);
		DataManager.SetGameEnergy (2);
		Do ("send EnergyShop RefillEnergy", "send EnergyShop Conversion", "send EnergyShop BuyEnergy");
		AddPlaytimeEnergyController shop = Get<AddPlaytimeEnergyController> ("EnergyShop");
		Assert.Equal ("Not Enough cp", shop.energyRefillText.text);
		Assert.Equal ("Not Enough cp", shop.convertCrystalText.text);
		Assert.Equal ("Not Enough pp", shop.buyEnergyButtonText.text);
		DataManager.SetCrystalCount (2);
		Do ("send EnergyShop RefillEnergy", "send EnergyShop Conversion");
		Assert.Equal (7, DataManager.GetGameEnergy ());
		Assert.Equal (0, DataManager.GetCrystalCount ());
		Assert.Equal (15, DataManager.GetCurrency ());
		DataManager.SetGameEnergy (5);
		Do ("send EnergyShop BuyEnergy", "send EnergyShop BuyEnergy", "send EnergyShop PlayRewardVideo", "wait 1");
		Assert.Equal (7, DataManager.GetGameEnergy ());
		Assert.Equal (4, DataManager.GetCurrency ());
		Assert.Equal (7, DataManager.GetCurrentEnergyCost ());
		Assert.Equal ("Watch\n(exp bonus)", shop.rewardVideoButtonText.text);
	}

	/// <summary>
	/// The last fill is stamped 11 minutes before the first run with 5 energy, so one ten-minute
	/// step has passed. That gives 6, shown as "6/7" with a 6/7 fill, and the timer left at about
	/// nine minutes. The pattern allows 8:50 to 9:09 for time passing while the test runs. At 7
	/// energy a fill stamped 30 minutes back adds nothing, and the timer text is empty.
	/// </summary>
	[Fact]
	public void EnergyComesBackEveryTenMinutesUpToSeven () {
		Saved (() => {
			PlayerPrefs.SetString ("Init Energy", "True");
			PlayerPrefs.SetInt ("Game Energy", 5);
			PlayerPrefs.SetString ("lastEnergyFill", DateTime.Now.AddMinutes (-11).ToString ());
		});
		Assert.Equal (6, DataManager.GetGameEnergy ());
		Assert.Equal ("6/7", Text ("Energy Text"));
		Assert.Equal (6f / 7f, Get<Image> ("Energy").fillAmount, 3);
		Assert.Matches ("^0?8:5[0-9]$|^0?9:0[0-9]$", Get<PlaytimeEnergySystem> ("Energy").timer.text);
		PlayerPrefs.SetString ("lastEnergyFill", DateTime.Now.AddMinutes (-30).ToString ());
		DataManager.SetGameEnergy (7);
		Wait (0.5f);
		Assert.Equal (7, DataManager.GetGameEnergy ());
		Assert.Equal ("", Get<PlaytimeEnergySystem> ("Energy").timer.text);
	}

	/// <summary>
	/// The first reward type is ExpBonus. An incomplete result shows an interstitial in its place
	/// and grants nothing. A complete result activates the reward, switches the type to Energy and
	/// removes the play button. A later complete result while the energy window is open adds one
	/// energy (3 to 4). Pressing N in a stage and waiting 1.2 s leaves the reward inactive.
	/// </summary>
	[Fact]
	public void ARewardVideoGivesTheExpBonusOrEnergyWhenWatchedToTheEnd () {
		ToMenu ();
		Wait (0.1f);
		Assert.Equal ("ExpBonus", RewardVideoController.rewardType);
		Assert.True (Find ("IconExpBonus").activeSelf);
		AndroidJavaClass.calls.Clear ();
		Do ("send RewardVideo PlayRewardVideo", "send AdsController HeyzapRewardVideoListner incentivized_result_incomplete");
		Assert.Contains ("onShowInteristitial", AndroidJavaClass.calls);
		Assert.False (AdsController.RewardActive ());
		Do ("send AdsController HeyzapRewardVideoListner incentivized_result_complete", "wait 0.1");
		Assert.True (AdsController.RewardActive ());
		Assert.Equal ("Energy", RewardVideoController.rewardType);
		Assert.Null (Find ("PlayRewardVideo"));
		Do ("send RewardVideo OpenFonfirmationWindow");
		Assert.NotNull (Find ("PlusEnergyWindow"));
		DataManager.SetGameEnergy (3);
		Do ("wait 0.1", "send AdsController HeyzapRewardVideoListner incentivized_result_complete");
		Assert.Equal (4, DataManager.GetGameEnergy ());
		ToStage (1);
		Do ("key N", "wait 1.2");
		Assert.False (AdsController.RewardActive ());
	}

	/// <summary>
	/// The menu start leaves AdTurn at 5, and TriggerInterstitialAd makes exactly one call.
	/// Entering a stage counts one more turn (6). After N the interstitial must not appear within
	/// 0.9 s but must appear exactly once by 1.1 s.
	/// </summary>
	[Fact]
	public void TheAdTurnIsCountedPerStageAndTheInterstitialShownAtItsEnd () {
		ToMenu ();
		Assert.Equal (5, PlayerPrefs.GetInt ("AdTurn"));
		AndroidJavaClass.calls.Clear ();
		Do ("send Menu TriggerInterstitialAd");
		Assert.Equal (new[] { "onShowInteristitial" }, AndroidJavaClass.calls);
		ToStage (1);
		Assert.Equal (6, PlayerPrefs.GetInt ("AdTurn"));
		AndroidJavaClass.calls.Clear ();
		Do ("key N", "wait 0.9");
		Assert.DoesNotContain ("onShowInteristitial", AndroidJavaClass.calls);
		Wait (0.2f);
		Assert.Single (AndroidJavaClass.calls, c => c == "onShowInteristitial");
	}

	/// <summary>
	/// A cancelled first login pays nothing and shows the not-connected panel. The next two inits
	/// pay one crystal in total. Two shares take the count from 1 to 3. The first invite takes it
	/// from 3 to 6 and opens the crystal window. A second invite pays nothing, and the label still
	/// reads 6.
	/// </summary>
	[Fact]
	public void FacebookConnectShareAndInvitePayCrystalsOnce () {
		ToMenu ();
		FB.cancelNextLogin = true;
		Do ("send Facebook FacebookInit", "wait 0.1");
		Assert.Equal (0, DataManager.GetCrystalCount ());
		Assert.NotNull (Find ("FB Not Connected"));
		Do ("send Facebook FacebookInit", "send Facebook FacebookInit", "wait 0.1");
		Assert.Equal (1, DataManager.GetCrystalCount ());
		Assert.NotNull (Find ("FB Connected"));
		Assert.NotNull (Find ("FB Connect Claimed"));
		Do ("send Facebook FacebookShare", "send Facebook FacebookShare");
		Assert.Equal (3, DataManager.GetCrystalCount ());
		Do ("send Facebook FacebookInvite", "wait 0.1");
		Assert.Equal (6, DataManager.GetCrystalCount ());
		Assert.NotNull (Find ("UI-GetCrystalPoints(Clone)"));
		Do ("send Facebook FacebookInvite", "wait 0.1");
		Assert.Equal (6, DataManager.GetCrystalCount ());
		Assert.Equal ("6", Text ("FB CP"));
		Assert.NotNull (Find ("FB Invite Claimed"));
	}

	/// <summary>
	/// A failed login changes the status text and pays nothing. Two successful logins pay 3
	/// crystals once and post the 1234 highscore under leaderboardsID. The printed board shows the
	/// local entry.
	/// </summary>
	[Fact]
	public void PlayGamesLogInPostsTheHighscoreOnceAndShowsTheBoard () {
		ToMenu ();
		Assert.Equal ("World Strongest\nLogin", Text ("Play Games Status"));
		PlayGamesPlatform.failNextLogin = true;
		Do ("send PlayGames GPGLogin");
		Assert.Equal ("Login Failed", Text ("Play Games Status"));
		Assert.Equal (0, DataManager.GetCrystalCount ());
		DataManager.SetHighscore (1234);
		string printed = Output (() => Do ("send PlayGames GPGLogin", "send PlayGames GPGLogin", "wait 0.1"));
		Assert.Equal ("World Strongest", Text ("Play Games Status"));
		Assert.Equal (3, DataManager.GetCrystalCount ());
		Assert.Equal (1234, PlayGamesPlatform.Instance.scores [GooglePlayServicesController.leaderboardsID]);
		Assert.Contains ("1. you 1234", printed);
		Assert.NotNull (Find ("Google Connected"));
		Assert.NotNull (Find ("Google Score Claimed"));
	}

	/// <summary>
	/// One screen is logged for the menu. The highscore 2500 is printed with a dot separator, next
	/// to the stage and location from the save.
	/// </summary>
	[Fact]
	public void TheMenuLogsOneAnalyticsScreen () {
		Saved (() => { DataManager.SetHighscore (2500); PlayerPrefs.SetInt ("Selected Stage", 4); });
		Wait (1f);
		Assert.Equal (new[] { "PL: 2.500 Stage: 4 Location: Wastelands" }, GoogleAnalytics.screens);
	}

	/// <summary>
	/// Escape pauses: time stops, the HUD and controls are removed, and a button press finds no
	/// button. Continue restores both. NextLevel reloads Game at stage 2, calls onGameNextLevel
	/// then onRestartGame, and destroys the old player, which Unity's overloaded == then reports as
	/// null. The five button commands that follow add their calls in the same order they were sent.
	/// In the menu, Escape opens UI-PauseMenu, ResetGame clears the selected character without
	/// throwing, and QuitGame sets quitRequested.
	/// </summary>
	[Fact]
	public void PauseContinueRestartNextLevelAndTheMenuButtons () {
		ToMenu ();
		GameObject player = ToStage (1);
		Do ("key Escape", "wait 0.1");
		Assert.NotNull (Find ("Canvas_PauseMenu"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Null (Find ("UI_PlayerHub"));
		Assert.Null (Find ("UI_Player_Controls"));
		Assert.Contains ("no on-screen button", Output (() => Do ("press Attack")));
		Do ("send Canvas_PauseMenu Continue", "wait 0.1", "press Attack");
		Assert.Equal (1f, Time.timeScale);
		Assert.NotNull (Find ("UI_PlayerHub"));
		Assert.True (player.GetComponent<PlayerControls> ().attacking);
		AndroidJavaClass.calls.Clear ();
		Assert.Contains ("[scene] Game", Output (() => Do ("send Canvas_PauseMenu NextLevel", "wait 0.1")));
		Assert.Equal (2, DataManager.GetSelectedStage ());
		Assert.Equal (new[] { "onGameNextLevel", "onRestartGame" }, AndroidJavaClass.calls);
		Assert.True (player == null);
		Assert.NotNull (GameObject.Find ("stage-2(Clone)"));
		Do ("send ButtonPause Restart", "wait 0.1", "send ButtonPause OpenURL x", "send ButtonPause MenuGoogle", "send ButtonPause ShowBannerAd", "send ButtonPause HideBannerAd");
		Assert.Equal (new[] { "onGameNextLevel", "onRestartGame", "onRestartGame", "onRate", "onShare", "onShowBanner", "onHideBanner" }, AndroidJavaClass.calls);
		Do ("send ButtonPause LoadLevel \"Main Menu\"", "wait 0.1");
		Assert.DoesNotContain ("Exception", Output (() => Do ("key Escape", "wait 0.1", "send Menu ResetGame", "wait 0.1")));
		Assert.NotNull (Find ("UI-PauseMenu"));
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("Main Menu", Engine.SceneName (Engine.loadedLevel));
		Assert.Equal ("", PlayerPrefs.GetString ("Selected Character"));
		Do ("send Menu QuitGame");
		Assert.True (Engine.quitRequested);
	}

	/// <summary>
	/// The counter reads 60 or 61 after 1.2 s at the fixed 60 fps. Currency gets a dot separator.
	/// The camera must have drifted, but by less than 10 units. The scrollbar position set here has
	/// to survive the relaunch with the save kept.
	/// </summary>
	[Fact]
	public void ResolutionFrameRateCounterScrollLabelsAndCameraDrift () {
		ToMenu ();
		Assert.Equal (1280, Screen.width);
		Assert.Equal (720, Screen.height);
		Assert.Equal (60, Application.targetFrameRate);
		DataManager.SetCurrency (1234);
		Vector3 camera = Find ("Main Camera").transform.position;
		Get<Scrollbar> ("StageScroll").Set (0.3f);
		Wait (1.2f);
		Assert.Matches ("^FPS: 6[01]$", Text ("FPS"));
		Assert.Equal ("x 1.234", Text ("Currency"));
		Assert.Equal ("Character: Rice", Text ("Character"));
		Assert.Equal ("0", Text ("Highscore"));
		Assert.NotEqual (camera, Find ("Main Camera").transform.position);
		Assert.True (Vector3.Distance (camera, Find ("Main Camera").transform.position) < 10f);
		ToMenu (keepSave: true);
		Assert.Equal (0.3f, Get<Scrollbar> ("StageScroll").value);
	}
}
