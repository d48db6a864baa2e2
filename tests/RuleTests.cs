/*
 * Checks DataManager's formulas and caps by calling its statics on a cleared save, and checks
 * levelling, enemy scaling, kill exp, rewards and stage waves by running a stage, writing
 * component fields and letting short waits apply them. Tests that need no scene call Engine.Reset
 * and PlayerPrefs.DeleteAll themselves, and the rest start from ToMenu.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on: DataManager's formulas and caps, ads and rewards, levelling,
/// enemy stats and exp, the anti-cheat guards, the stage prefab's waves.</summary>
public class RuleTests {

	/// <summary>
	/// Inputs at or below zero give the same 4.096 as zero, so negatives count as zero.
	/// ParsePowerLevel drops the fraction of 1234567.9 instead of rounding it and groups thousands
	/// with dots.
	/// </summary>
	[Fact]
	public void PowerLevelGrowsWithLevelAndBoostAndPrintsWithDots () {
		Assert.Equal (4.096f, DataManager.PowerLevelCalculator (0, 0), 3);
		Assert.Equal (4.096f, DataManager.PowerLevelCalculator (-3, -5), 3);
		Assert.Equal (1124.864f, DataManager.PowerLevelCalculator (10, 2.07f), 1);
		Assert.Equal ("1.234.567", DataManager.ParsePowerLevel (1234567.9f));
	}

	/// <summary>
	/// Each value stops at its limit: 999990 + 100 pp stops at 999999, 40 raises take the reset
	/// cost from 25 to 200, and 200 raises take the energy cost from 5 to 100. Energy stays at 0
	/// when consumed at 0 and at 7 when added to at 7. Unlocking from stage 156 opens nothing
	/// further, while unlocking from 155 opens 156. Removing a crystal at 0 leaves 0.
	/// </summary>
	[Fact]
	public void CurrencyCostsEnergyAndStagesStayWithinTheirCaps () {
		Engine.Reset ();
		PlayerPrefs.DeleteAll ();
		DataManager.SetCurrency (999990);
		DataManager.AddCurrency (100);
		Assert.Equal (999999, DataManager.GetCurrency ());
		Assert.Equal (25, DataManager.GetCurrentResetStatsCost ());
		for (int i = 0; i < 40; i++) DataManager.AdjustResetStatsCost ();
		Assert.Equal (200, DataManager.GetCurrentResetStatsCost ());
		Assert.Equal (5, DataManager.GetCurrentEnergyCost ());
		for (int i = 0; i < 200; i++) DataManager.AdjustEnergyCost ();
		Assert.Equal (100, DataManager.GetCurrentEnergyCost ());
		DataManager.ConsumeGameEnergy ();
		Assert.Equal (0, DataManager.GetGameEnergy ());
		DataManager.SetGameEnergy (7);
		DataManager.AddEnergy (1);
		Assert.Equal (7, DataManager.GetGameEnergy ());
		Assert.False (DataManager.BuyEnergyAvailable ());
		DataManager.SetSelectedStage (156);
		DataManager.UnlockStage ();
		Assert.False (DataManager.StageUnlocked (157));
		DataManager.SetSelectedStage (155);
		DataManager.UnlockStage ();
		Assert.True (DataManager.StageUnlocked (156));
		DataManager.RemoveCrystal ();
		Assert.Equal (0, DataManager.GetCrystalCount ());
	}

	/// <summary>
	/// From the menu's 5, eight GetAds calls would reach 13, so the count stops at 10. A reset
	/// restarts it at 1 or 2. Completing a video while the exp bonus is already active prints no
	/// second bonus, and only the first ResetReward prints the end message.
	/// </summary>
	[Fact]
	public void TheAdTurnClampsAtTenAndRestartsAtOneOrTwoAndTheExpBonusDoesNotStack () {
		ToMenu ();
		AdsController ads = Get<AdsController> ("AdsController");
		for (int i = 0; i < 8; i++) ads.GetAds ();
		Assert.Equal (10, ads.AdTurn ());
		AdsController.ResetAdTurn ();
		Assert.InRange (ads.AdTurn (), 1, 2);
		Assert.Contains ("2x Exp Bonus", Output (() => Do ("send AdsController HeyzapRewardVideoListner incentivized_result_complete", "wait 0.1")));
		ads.rewardType = "ExpBonus";
		Assert.DoesNotContain ("2x Exp Bonus", Output (() => Do ("send AdsController HeyzapRewardVideoListner incentivized_result_complete", "wait 0.1")));
		Assert.True (AdsController.RewardActive ());
		AdsController.ResetReward ();
		Assert.Contains ("Exp Bonus Over!", Output (() => Wait (0.1f)));
		Assert.DoesNotContain ("Exp Bonus Over!", Output (() => { AdsController.ResetReward (); Wait (0.1f); }));
	}

	/// <summary>
	/// With exp 13, threshold 4 and multiplier 0, one frame gives level+1 with exp 9, threshold 8
	/// and multiplier 3. The 9 left over then needs a second frame: level+2 with exp 1 and
	/// threshold 15. The new level and threshold are saved, and "lsp" matches the saved stat
	/// points.
	/// </summary>
	[Fact]
	public void ALevelUpCarriesOverSurplusExpOneLevelAFrameAndIsSaved () {
		ToMenu ();
		CharacterStats stats = ToStage (1).GetComponent<CharacterStats> ();
		Wait (0.1f);
		int level = stats.level;
		stats.exp = 0f;
		stats.expToLevelUp = 4f;
		stats.addedExpToLevelUpMultiplier = 0f;
		stats.exp = 13f;
		Do ("wait 0.016");
		Assert.Equal (level + 1, stats.level);
		Assert.Equal (9f, stats.exp);
		Assert.Equal (8f, stats.expToLevelUp);
		Assert.Equal (3f, stats.addedExpToLevelUpMultiplier);
		Do ("wait 0.016");
		Assert.Equal (level + 2, stats.level);
		Assert.Equal (1f, stats.exp);
		Assert.Equal (15f, stats.expToLevelUp);
		Assert.Equal (level + 2, DataManager.GetStat ("Level"));
		Assert.Equal (15f, DataManager.GetStat ("Exp To Level Up"));
		Assert.Equal (DataManager.GetStat ("Stat Points"), DataManager.GetStat ("lsp"));
	}

	/// <summary>
	/// Sets statPoints on the new instance before the 0.05 s wait lets frames run, so the values
	/// read afterwards come from those points. Position x = -20 places the enemy at a fixed spot.
	/// </summary>
	static CharacterStats Spawn (string prefab, float statPoints) {
		GameObject enemy = (GameObject)Object.Instantiate (Resources.Load (prefab));
		enemy.transform.position = new Vector3 (-20f, 0f, 0f);
		enemy.GetComponent<CharacterStats> ().statPoints = statPoints;
		Wait (0.05f);
		return enemy.GetComponent<CharacterStats> ();
	}

	/// <summary>
	/// An elite with 5 points lands at level 6 to 8, with boost and mastery equal to its points. A
	/// boss with 5000 points is held to level 1000 and boost 60, and its power level matches the
	/// calculator for those values. The boss must also be worth more exp.
	/// </summary>
	[Fact]
	public void EnemyStatsFollowTheirPointsWithinTheCaps () {
		ToMenu ();
		ToStage (1);
		CharacterStats elite = Spawn ("Enemies/Elite", 5);
		Assert.InRange (elite.level, 6, 8);
		Assert.Equal (elite.statPoints, elite.enemyPowerLevelBoost);
		Assert.Equal (elite.statPoints, elite.enemyMastery);
		CharacterStats boss = Spawn ("Enemies/Boss", 5000);
		Assert.Equal (1000, boss.level);
		Assert.Equal (60f, boss.enemyPowerLevelBoost);
		Assert.Equal (DataManager.PowerLevelCalculator (1000, 60), boss.powerLevel, 0);
		Assert.True (boss.GetComponent<EnemyAI> ().fullExpValue > elite.GetComponent<EnemyAI> ().fullExpValue);
	}

	/// <summary>
	/// expToLevelUp 1000 keeps the player from levelling during the check. Zeroing energy and HP
	/// kills the boss, which stands 3 units from the player. The expected gain is full × 0.4 × 2.5
	/// × 2: for full 100 that is a floor of 40, 100 after the ×2.5, and 200 with the bonus, five
	/// times the floor.
	/// </summary>
	[Fact]
	public void ABossKilledUnderTheExpBonusGivesFiveTimesItsFloorExp () {
		ToMenu ();
		CharacterStats player = ToStage (1).GetComponent<CharacterStats> ();
		PlayerPrefs.SetString ("Reward", "Active");
		CharacterStats boss = Spawn ("Enemies/Boss", 3);
		boss.transform.position = player.transform.position + new Vector3 (3f, 0f, 0f);
		Wait (0.1f);
		player.expToLevelUp = 1000f;
		float exp = player.exp, full = boss.GetComponent<EnemyAI> ().fullExpValue;
		boss.curEnergy = 0f;
		boss.HP_ratio = 0f;
		Wait (0.05f);
		Assert.Equal (exp + full * 0.4f * 2.5f * 2f, player.exp, 2);
		Assert.Equal (player.exp, DataManager.GetStat ("Exp"), 2);
	}

	/// <summary>
	/// OznaciGoljufijo is called at highscore 10. After the highscore is raised to 20, the last
	/// highscore stays 10 while the current one is 20, and posting prints "Locked Out" even for an
	/// authenticated user.
	/// </summary>
	[Fact]
	public void AMarkedSaveKeepsItsSnapshotAndPostsNoScore () {
		Engine.Reset ();
		Scenes.Register ();
		PlayerPrefs.DeleteAll ();
		DataManager.SetHighscore (10);
		DataManager.OznaciGoljufijo ();
		DataManager.SetHighscore (20);
		Assert.Equal (10, DataManager.GetLastHighscore ());
		Assert.Equal (20, DataManager.GetHighscore ());
		Social.localUser.Authenticate (ok => { });
		Assert.Contains ("Locked Out", Output (() => { GooglePlayServicesController.PostScore (20); Do ("wait 0.02"); }));
	}

	/// <summary>
	/// Once every enemy in stage 2 is dead, the clone's first wave count is 0 while the prefab's is
	/// still 1, so the countdown changes only the instance.
	/// </summary>
	[Fact]
	public void AStagesWaveCountsDoNotLeakBackIntoItsPrefab () {
		ToMenu ();
		ToStage (2);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy")) enemy.GetComponent<CharacterStats> ().HP_ratio = 0f;
		Wait (1.5f);
		Assert.Equal (0, Get<StageWaveObject> ("stage-2(Clone)").waveCountAndSize [0]);
		Assert.Equal (1, Engine.Prefab ("Stages/Tier-0/stage-2").GetComponent<StageWaveObject> ().waveCountAndSize [0]);
	}
}
