/*
 * Plays the battle through the static Play helpers: most tests go to the menu, enter a stage, and
 * then feed timed commands (touches, drags, button presses, keys and messages) with Do and Wait.
 * They then check scene objects, component state, saved DataManager values and captured printed
 * output. Enemy, Beside and KillWave find enemies, hold one still at a chosen offset, or zero the
 * HP of every enemy. Several tests use reflection to set private fields, which shortens timers or
 * forces states that would otherwise take long play to reach.
 */
using System;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;
using static Play;

/// <summary>Jobs 20-27: the battle, played from the start.</summary>
public class BattleTests {

	/// <summary>
	/// Returns the first Enemy-tagged object or null. A test that dereferences it depends on the
	/// stage having spawned at least one enemy.
	/// </summary>
	static GameObject Enemy () { return GameObject.FindWithTag ("Enemy"); }

	/// <summary>The first enemy, held still beside the player (AI off) so that the player's moves are what is tested.</summary>
	static GameObject Beside (GameObject player, float dx = 1.2f) {
		GameObject enemy = Enemy ();
		enemy.GetComponent<EnemyAI> ().enabled = false;
		// The offset is along world x only: the default 1.2 puts the enemy where the melee tests
		// land hits, 4 and 6 leave a gap, and -10 puts it far to the player's left, out of the way
		// of a move to the right.
		enemy.transform.position = player.transform.position + new Vector3 (dx, 0f, 0f);
		// A short wait lets a frame run with the enemy in its new place before the test acts.
		Wait (0.1f);
		return enemy;
	}

	static void KillWave () {
		// Zeroing HP_ratio on every enemy ends the wave at once. The 1.5 s wait lets the game
		// react to the deaths before the next assertion.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy")) enemy.GetComponent<CharacterStats> ().HP_ratio = 0f;
		Wait (1.5f);
	}

	[Fact]
	public void AStageRunsItsWavesToTheCompleteWindowAndUnlocksTheNext () {
		ToMenu ();
		Do ("send PlayGames GPGLogin", "send Menu SelectCharacter Vegeta");
		GameObject player = ToStage (2);
		Assert.Equal ("Vegeta(Clone)", player.name);
		Assert.Equal (6, DataManager.GetGameEnergy ());
		Assert.NotNull (Find ("Wastelands(Clone)"));
		Assert.Equal ("Wave 1/2", Get<Text> ("UI-StageStatus(Clone)").text);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Enemy"));
		// The digits are checked with a trailing newline so that only a screen text that is
		// exactly 1 or 0 matches, not a longer text that contains the digit.
		string countdown = Output (() => { KillWave (); Wait (1.7f); });
		Assert.Contains ("[screen text] 1\n", countdown);
		Assert.Contains ("[screen text] 0\n", countdown);
		Assert.Contains ("[screen text] Wave 2/2", countdown);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Enemy"));
		KillWave ();
		Assert.NotNull (Find ("UI-Stage-Complete(Clone)"));
		// Stage 2 is not a tier's last stage, so completing it unlocks stage 3 but leaves the tier
		// at 0. It also reports the saved highscore to the leaderboard under
		// GooglePlayServicesController.leaderboardsID.
		Assert.True (DataManager.StageUnlocked (3));
		Assert.Null (Find ("UI_PlayerHub"));
		Assert.Contains ("onShowInteristitial", AndroidJavaClass.calls);
		Assert.Equal (DataManager.GetHighscore (), PlayGamesPlatform.Instance.scores [GooglePlayServicesController.leaderboardsID]);
		Assert.Equal (0, DataManager.GetStageTier ());
	}

	[Fact]
	public void ATiersLastStageRaisesTheTierAndDeathOrNoEnergyPickOtherWindows () {
		ToMenu ();
		ToStage (12);
		// Pressing N and waiting 1.2 s completes stage 12, and the asserts show that this raises
		// the tier from 0 to 1.
		Do ("key N", "wait 1.2");
		Assert.Equal (1, DataManager.GetStageTier ());
		Assert.NotNull (Find ("UI-Stage-Complete(Clone)"));
		// With one energy point left, NextLevel spends it: stage 13 loads and energy reads 0. A
		// death then opens the failed window with the E name, and stage 14 stays locked.
		DataManager.SetGameEnergy (1);
		Do ("send UI-Stage-Complete(Clone) NextLevel", "wait 0.2");
		Assert.Equal (13, DataManager.GetSelectedStage ());
		Assert.NotNull (Find ("stage-13(Clone)"));
		Assert.Equal (0, DataManager.GetGameEnergy ());
		GameObject.FindWithTag ("Player").GetComponent<CharacterStats> ().HP_ratio = 0f;
		Wait (1.2f);
		Assert.True (GameObject.FindWithTag ("Player").GetComponent<PlayerControls> ().dead);
		Assert.NotNull (Find ("UI-Stage-Failed-E(Clone)"));
		Assert.False (DataManager.StageUnlocked (14));
	}

	[Fact]
	public void TheStickMovesTheFighterAndTheButtonsAttackBlockAndPowerUp () {
		ToMenu ();
		GameObject player = ToStage (1);
		Assert.True (player.transform.position.y < 0.1f);
		// The enemy is held 10 units to the left, so the rightward drag below moves the player
		// away from it.
		Beside (player, -10f);
		PlayerControls controls = player.GetComponent<PlayerControls> ();
		float x = player.transform.position.x;
		// A drag from x 100 to 300 reads as Horizontal 1, and in half a second the fighter covers
		// more than one unit.
		Do ("touch 100 100", "drag 300 100", "wait 0.5");
		Assert.Equal (1f, CrossPlatformInputManager.GetAxis ("Horizontal"));
		Assert.True (player.transform.position.x > x + 1f);
		// Stunned on the ground, the fighter does not follow the stick.
		controls.stunned = true;
		Wait (0.05f);
		x = player.transform.position.x;
		Wait (0.3f);
		// Compared to two decimals: while stunned on the ground, x stays put across 0.3 s even
		// though the stick is still held right.
		Assert.Equal (x, player.transform.position.x, 2);
		controls.stunned = false;
		// Dragging the held stick upward lifts the fighter above y 1. An Attack press then gives
		// the secondary attack, while after lift the stick reads 0 and the same button gives the
		// primary attack.
		Do ("drag 100 300", "wait 0.5");
		Assert.True (player.transform.position.y > 1f);
		Do ("press Attack", "wait 0.05");
		Assert.Equal ("Secondary Attack", controls.currentAttack);
		Do ("lift", "wait 1");
		Assert.Equal (0f, CrossPlatformInputManager.GetAxis ("Horizontal"));
		Do ("press Attack", "wait 0.05");
		Assert.Equal ("Primary Attack", controls.currentAttack);
		Assert.True (controls.animation.GetCurrentAnimatorStateInfo (0).IsName ("Primary Attack_1"));
		Do ("wait 1", "press Block");
		Assert.True (controls.blocking);
		Do ("release Block");
		Assert.False (controls.blocking);
		float energy = player.GetComponent<CharacterStats> ().curEnergy;
		Do ("press Energy", "wait 1");
		Assert.True (controls.poweringUp);
		Assert.True (player.GetComponent<CharacterStats> ().curEnergy > energy);
		// Pressing Energy again while the stick is held to the right starts a power dash, in which
		// curSpeed becomes speed times 2.5 to three decimals.
		Do ("release Energy", "touch 100 100", "drag 300 100", "wait 0.1", "press Energy", "wait 0.2");
		Assert.True (controls.powerDashing);
		Assert.Equal (controls.GetComponent<CharacterStats> ().speed * 2.5f, controls.GetComponent<CharacterStats> ().curSpeed, 3);
	}

	[Fact]
	public void MeleeHitsCostStrengthLessDefenseStunAndFinishWithAFall () {
		ToMenu ();
		GameObject player = ToStage (1);
		GameObject enemy = Beside (player);
		CharacterStats target = enemy.GetComponent<CharacterStats> ();
		// The expected damage is read before the hit: for example, 10 curStrength against 4
		// defense must take exactly 6 off curHP.
		float damage = player.GetComponent<CharacterStats> ().curStrength - target.defense;
		float hp = target.curHP;
		Do ("press Attack", "wait 0.2");
		Assert.Equal (hp - damage, target.curHP, 2);
		Assert.True (enemy.GetComponent<EnemyAI> ().stunned);
		// Three more presses at these intervals carry the combo on until its last hit leaves the
		// enemy falling.
		Do ("press Attack", "wait 0.3", "press Attack", "wait 0.5", "press Attack", "wait 0.6");
		Assert.True (enemy.GetComponent<EnemyAI> ().falling);
		Wait (1f);
		// With blocking forced on and the enemy put back at 1.2 units, a hit must leave HP_ratio
		// unchanged and set hitBlocked.
		enemy.GetComponent<EnemyAI> ().blocking = true;
		hp = target.HP_ratio;
		enemy.transform.position = player.transform.position + new Vector3 (1.2f, 0f, 0f);
		Do ("press Attack", "wait 0.2");
		Assert.Equal (hp, target.HP_ratio);
		Assert.True (enemy.GetComponent<EnemyAI> ().hitBlocked);
	}

	[Fact]
	public void BlastsCostEnergyFlyAndHitOrFailWhenEnergyIsLow () {
		ToMenu ();
		GameObject player = ToStage (1);
		GameObject enemy = Beside (player, 4f);
		CharacterStats stats = player.GetComponent<CharacterStats> ();
		float hp = enemy.GetComponent<CharacterStats> ().HP_ratio;
		Do ("press Blast", "wait 0.1");
		Assert.Equal (15f, stats.curEnergy, 0);
		Assert.NotNull (Find ("Primary Blast(Clone)"));
		// The hub refreshed every frame: the enemy's HP bar shows what each frame left.
		typeof (CharacterStats).GetField ("hubUpdateTimerReset", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (stats, 0f);
		string printed = Output (() => {
			// Runs 36 frames of 1/60 s, about 0.6 s, while the blast flies. Each frame compares
			// the Enemy HP fill, to three decimals, with the ratio read just before that frame.
			for (int i = 0; i < 36; i++) {
				float left = enemy.GetComponent<CharacterStats> ().HP_ratio;
				Wait (1f / 60f);
				Assert.Equal (left, Get<Image> ("Enemy HP").fillAmount, 3);
			}
		});
		Assert.Contains ("Enemy", printed);
		Assert.True (enemy.GetComponent<CharacterStats> ().HP_ratio < hp);
		Assert.True (enemy.GetComponent<EnemyAI> ().falling);
		Assert.NotNull (Find ("Effect-Explosion(Clone)"));
		// With curEnergy at 5 a blast fails: Energy Low is printed, BlastFail appears and no
		// Primary Blast clone exists.
		stats.curEnergy = 5f;
		printed = Output (() => Do ("wait 1", "press Blast", "wait 0.1"));
		Assert.Contains ("[text] Energy Low", printed);
		Assert.NotNull (Find ("BlastFail"));
		Assert.Null (Find ("Primary Blast(Clone)"));
	}

	[Fact]
	public void ATappedBlockTeleportsBehindTheAttacker () {
		ToMenu ();
		GameObject player = ToStage (1);
		GameObject enemy = Beside (player);
		// The enemy is turned to face negative x, toward the player on its left, before AttackHit
		// is called directly.
		enemy.transform.rotation = Quaternion.LookRotation (new Vector3 (-1f, 0f, 0f));
		player.GetComponent<CharacterStats> ().curEnergy = 50f;
		float hp = player.GetComponent<CharacterStats> ().HP_ratio;
		// Pressing and releasing Block at once is the tap. The checks that follow show it avoids
		// the hit, puts the player past the enemy on the x axis, and takes energy from 50 to 40.
		Do ("press Block", "release Block");
		enemy.GetComponent<EnemyAI> ().AttackHit ();
		Wait (0.1f);
		Assert.Equal (hp, player.GetComponent<CharacterStats> ().HP_ratio);
		Assert.True (player.transform.position.x > enemy.transform.position.x);
		Assert.Equal (40f, player.GetComponent<CharacterStats> ().curEnergy, 0);
	}

	[Fact]
	public void TransformingNeedsTheShopLevelAndTheFormsMastery () {
		Saved (() => DataManager.SetStat ("mastery", 5));
		GameObject player = ToStage (1);
		Beside (player, 10f);
		PlayerControls controls = player.GetComponent<PlayerControls> ();
		player.GetComponent<CharacterStats> ().curEnergy = 100f;
		// With mastery saved at 5 and no shop level, powering up for 1.1 s prints Transformation
		// Locked. After Transformation Level is set to 1, it prints the need for mastery 8.
		Assert.Contains ("[text] Transformation Locked", Output (() => Do ("press Energy", "wait 1.1")));
		DataManager.SetStat ("Transformation Level", 1);
		Assert.Contains ("[text] Required Mastery: 8", Output (() => Wait (1.1f)));
		player.GetComponent<CharacterStats> ().playerMastery = 8;
		// The flags hit and stunned are set and the private timeToTransform is zeroed, so the
		// transformation runs on the next frame in that state. The output must not contain
		// Exception.
		controls.hit = controls.stunned = true;
		typeof (CharacterActions).GetField ("timeToTransform", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (controls, 0f);
		Assert.DoesNotContain ("Exception", Output (() => Wait (0.1f)));
		Assert.Equal (1, controls.transformationLevel);
		Assert.Equal ("OVERCHARGE", controls.transformationName);
		Assert.True (controls.transformations [1].activeSelf && !controls.transformations [0].activeSelf);
		// At the last index of transformations, a new power-up prints Maximum Power instead of
		// moving further.
		controls.transformationLevel = controls.transformations.Length - 1;
		Assert.Contains ("[text] Maximum Power", Output (() => Do ("wait 1", "release Energy", "press Energy", "wait 1.1")));
	}

	[Fact]
	public void EnemiesCloseInAttackAndOnDeathGiveExpAndADrop () {
		ToMenu ();
		GameObject player = ToStage (1);
		GameObject enemy = Enemy ();
		float distance = Vector3.Distance (enemy.transform.position, player.transform.position);
		Wait (4f);
		// With its AI on, the enemy closes more than 3 units in 4 s, and within 6 s more it has
		// hurt the player.
		Assert.True (Vector3.Distance (enemy.transform.position, player.transform.position) < distance - 3f);
		Wait (6f);
		Assert.True (player.GetComponent<CharacterStats> ().HP_ratio < 1f);
		// Aware again: it heads for the player, an action holds a second, a retreat moves away.
		EnemyAI ai = enemy.GetComponent<EnemyAI> ();
		enemy.transform.position = player.transform.position + new Vector3 (9f, 0f, 0f);
		Wait (0.5f);
		// Nine units to the player's right, the enemy steers left (inputX -1 to two decimals) and
		// holds an action for a time in (0, 1] s.
		Assert.Equal (-1f, ai.inputX, 2);
		Assert.InRange (ai.actionTime, 0.001f, 1f);
		distance = Vector3.Distance (enemy.transform.position, player.transform.position);
		// Forcing the private retreatState on makes the enemy gain more than half a unit of
		// distance in 0.3 s.
		typeof (EnemyAI).GetField ("retreatState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (ai, true);
		Wait (0.3f);
		Assert.True (Vector3.Distance (enemy.transform.position, player.transform.position) > distance + 0.5f);
		float exp = player.GetComponent<CharacterStats> ().exp;
		float value = ai.fullExpValue * 0.4f;
		enemy.GetComponent<CharacterStats> ().curEnergy = 0f;
		// Zeroing energy and HP kills the enemy: the player's exp rises within 0.1 s. After 1 s
		// more the enemy compares equal to null, as a destroyed object does.
		enemy.GetComponent<CharacterStats> ().HP_ratio = 0f;
		Wait (0.1f);
		Assert.True (player.GetComponent<CharacterStats> ().exp > exp);
		Wait (1f);
		Assert.True (enemy == null);
		// The drop is either a PowerPoint still in the scene or one already collected into
		// currency, so either outcome passes.
		Assert.True (Find ("PowerPoint(Clone)") != null || DataManager.GetCurrency () > 0);
	}

	[Fact]
	public void TheHubShowsStatsLevelsUpAndKeepsTheHighscore () {
		ToMenu ();
		GameObject player = ToStage (1);
		Wait (1.2f);
		Assert.StartsWith ("Pl: ", Text ("Power Level"));
		Assert.Equal ("100%", Text ("HP %"));
		Assert.True (DataManager.GetHighscore () > 0);
		// The highscore is stored as an int under this PlayerPrefs key, so the two values must
		// match exactly.
		Assert.Equal (DataManager.GetHighscore (), PlayerPrefs.GetInt ("aclbschr"));
		int level = player.GetComponent<CharacterStats> ().level;
		// Space triggers a level-up: Level rises by one, llvl mirrors it and currency reads 1000.
		string printed = Output (() => Do ("key Space", "wait 0.1"));
		Assert.Contains ("[text] Level Up", printed);
		Assert.Equal (level + 1, DataManager.GetStat ("Level"));
		Assert.Equal (DataManager.GetStat ("Level"), DataManager.GetStat ("llvl"));
		Assert.Equal (1000, DataManager.GetCurrency ());
		Beside (player, 10f);
		Assert.NotNull (Find ("Enemy Panel"));
		// The Enemy Panel is shown with the enemy at 10 units and is gone once it stands at x 20.
		Enemy ().transform.position = new Vector3 (20f, 0f, 0f);
		Wait (0.1f);
		Assert.Null (Find ("Enemy Panel"));
	}

	[Fact]
	public void PowerPointsFlyToThePlayerAndCrystalsAddOne () {
		ToMenu ();
		GameObject player = ToStage (1);
		Beside (player, 10f);
		GameObject point = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Bonuses/PowerPoint"));
		point.transform.position = player.transform.position + new Vector3 (3f, 1f, 0f);
		Wait (2f);
		Assert.True (point == null);
		// The point starts 3 units to the side and 1 unit up. Within 2 s it is destroyed and adds
		// between 1 and twice StageController.currencyBonus to currency.
		Assert.InRange (DataManager.GetCurrency (), 1, 2 * StageController.currencyBonus);
		GameObject crystal = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Bonuses/Crystal"));
		crystal.transform.position = player.transform.position + new Vector3 (0.5f, 0.5f, 0f);
		Wait (0.1f);
		Assert.Equal (1, DataManager.GetCrystalCount ());
	}

	[Fact]
	public void TheCameraFollowsBothFightersAndPointsAtAFarTarget () {
		ToMenu ();
		GameObject player = ToStage (1);
		GameObject enemy = Beside (player, 6f);
		Wait (3f);
		Transform camera = Find ("Main Camera").transform;
		// The camera's x settles between one unit past the player and the enemy 6 units away,
		// which shows that it frames both fighters.
		Assert.InRange (camera.position.x, player.transform.position.x + 1f, enemy.transform.position.x);
		Assert.Null (Find ("PointToTarget(Clone)"));
		Assert.NotNull (Find ("SelectedTargetIndicator(Clone)"));
		enemy.transform.position = player.transform.position + new Vector3 (20f, 0f, 0f);
		Wait (0.1f);
		Assert.NotNull (Find ("PointToTarget(Clone)"));
		// The position is kept so that a power-up can be shown to move the camera from where it
		// rested.
		Vector3 still = camera.position;
		Do ("press Energy", "wait 0.1");
		Assert.NotEqual (still, camera.position);
	}

	[Fact]
	public void EffectsSoundsAuraWaterFogAndBakedParticles () {
		ToMenu ();
		Wait (1f);
		// The water's _MainTex offset is compared at one decimal only, so only a rough match with
		// 0.05 is needed.
		Assert.Equal (new Vector2 (0.05f, 0.025f).x, Get<Renderer> ("Water").material.offsets ["_MainTex"].x, 1);
		Assert.Equal (3, Get<AnimatedMeshParticle> ("MeshParticles").mesh.vertices.Length);
		GameObject player = ToStage (1);
		Assert.Equal ((Color)Find ("Wastelands(Clone)").GetComponent<LocationLogic> ().fogColor, RenderSettings.fogColor);
		Beside (player);
		Do ("press Attack", "wait 0.2");
		Assert.NotNull (Find ("Sfx-punchHit(Clone)"));
		Assert.NotNull (Find ("Effect-PunchHit(Clone)"));
		Wait (0.5f);
		Assert.Null (Find ("Sfx-punchHit(Clone)"));
		ParticleSystem aura = player.GetComponent<PlayerControls> ().powerAura.GetComponent<ParticleSystem> ();
		Do ("press Energy", "wait 0.2");
		// Powering up raises the aura's emissionRate to 25 and turns on the player's AudioSource.
		Assert.Equal (25f, aura.emissionRate);
		Assert.True (player.GetComponent<AudioSource> ().enabled);
		Assert.NotNull (Find ("Effect-Teleport(Clone)"));
		Assert.NotNull (Find ("sfx-power-dash-start(Clone)"));
		// A leftward drag walks the player, which creates a footstep sound clone.
		Do ("release Energy", "touch 300 100", "drag 100 100", "wait 0.1");
		Assert.NotNull (Find ("sfx-footstep(Clone)"));
	}
}
