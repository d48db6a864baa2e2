/*
 * Runs one stage. Awake resets the shared static flags, spends energy and spawns the stage's wave
 * data, a random location variant and the player. Update then drives the waves from
 * StageWaveObject's counts: a wave spawns once its count is positive, a countdown follows when the
 * count reaches zero, and passing the last wave ends the stage as completed. Once gameOver is set,
 * by completion or by the static failed flag from outside, a one-second delay comes before a
 * single result window, ad and score post.
 */
using UnityEngine;

public class StageController : MonoBehaviour
{	
	float nextWaveTimer;
	float secondsToNextWave = 3f;
	float stageCompleteTimer = 1f;
	float waveTextTimer;

	GameObject stageWaveGameobject;
	[HideInInspector]
	public StageWaveObject waveObject;
	public Transform[] spawnPoints;

	public static bool gameOver = false;
	private bool completed = false;
	public static bool failed = false;
	bool triggerWindow = false;
	public static bool initWave = false;

	GameObject player;
	public Transform playerSpawnPoint;

	public GameObject sky, floor, wallLeft, wallRight;
	public static float borderLeft, borderRight, borderSky, borderFloor; 

	public static float expBonusMultiplier;
	public static int currencyBonus;
	public static bool isCrystalLocation;

	GameObject location;

	public static int highscore;

	AdsController adsController;
	bool adTriggered;

	int lastSpawnPoint;
	int curSpawnPoint;

	bool findUI;

	void Awake ()
	{
		// Statics outlive scene loads, so they are reset for every new stage.
		failed = false;
		gameOver = false;
		initWave = false;
		nextWaveTimer = secondsToNextWave;

		//Calculate Borders
		borderLeft = wallLeft.transform.position.x;
		borderRight = wallRight.transform.position.x;
		borderSky = sky.transform.position.y;
		borderFloor = floor.transform.position.y;

		expBonusMultiplier = PlayerPrefs.GetFloat ("Stage Bonus Multiplier");

		DataManager.ConsumeGameEnergy ();

		// A selected stage of 0 or less falls back to the default stage in Tier-0.
		if (DataManager.GetSelectedStage() <= 0) {
			stageWaveGameobject = Instantiate (Resources.Load ("Stages/Tier-0/stage-" + DataManager.DefaultSelectedStage())) as GameObject;
		} else {
			stageWaveGameobject = Instantiate (Resources.Load ("Stages/Tier-" + DataManager.GetStageTier () +
			"/stage-" + DataManager.GetSelectedStage())) as GameObject;
		}

		waveObject = stageWaveGameobject.GetComponent<StageWaveObject> ();

		// Random.Range with ints excludes the maximum, so the variant is 1, 2 or 3.
		location = Instantiate (Resources.Load ("Locations/" + DataManager.GetCurrentLocation() + "_" + Random.Range(1, 4))) as GameObject;
		currencyBonus = location.GetComponent<LocationLogic> ().currencyBonus;
		expBonusMultiplier = location.GetComponent<LocationLogic> ().expBonus;
		isCrystalLocation = location.GetComponent<LocationLogic> ().isCrystalLocation;

		if (location.GetComponent<LocationLogic> ().skyLocation) {
			sky.collider.enabled = false;
			floor.collider.enabled = false;
		}

		player = Instantiate (Resources.Load ("Characters/" + DataManager.GetCurrnetCharacter ())) as GameObject;
		player.transform.position = playerSpawnPoint.position;

		if (waveObject == null) {
			Debug.LogError ("Wave Object is missing!");
		}

		// Labels are 1-based: with three wave entries WaveCount is 2, so the first banner reads
		// "Wave 1/3".
		BattleText.TriggerScreenText ("Wave " + (waveObject.CurrentWave () + 1) + "/" +
		(waveObject.WaveCount () + 1), 31);

		highscore = DataManager.GetHighscore();

		adsController = GameObject.Find ("AdsController").GetComponent<AdsController>();
		adsController.GetAds ();
	}

	void NewGameInit ()
	{
		// The flag in PlayerPrefs limits this to the first run, which pauses the game and shows
		// the moves list.
		if (PlayerPrefs.GetString ("NewGame") != "true") {
			UIController.GlobalPauseGame ();
			Instantiate (Resources.Load ("UI/UI-MovesList"));
			PlayerPrefs.SetString ("NewGame", "true");
		}
	}

	void Update ()
	{
		NewGameInit ();

		if (Input.GetKeyDown (KeyCode.N)) {
			gameOver = true;
			completed = true;
		}

		if (waveObject.CurrentWave () > waveObject.WaveCount ()) {
			gameOver = true;
			completed = true;
		} else if (waveObject.NumberOfEnemiesToSpawn () <= 0) {
			// The last wave skips the countdown; incrementing here makes the first branch fire on
			// the next frame.
			if (waveObject.CurrentWave () != waveObject.WaveCount ()) {
				nextWaveTimer -= Time.deltaTime;
				waveTextTimer -= Time.deltaTime;

				// waveTextTimer starts at 0, so the first whole-second value shows at once, and
				// then a new value shows once per second.
				if (waveTextTimer <= 0) {
					BattleText.TriggerScreenText ("" + (int)nextWaveTimer, 28);
					waveTextTimer = 1f;
				}

				if (nextWaveTimer <= 0) {
					nextWaveTimer = secondsToNextWave;
					waveTextTimer = 1f;

					waveObject.IncrementCurrentWave ();

					BattleText.TriggerScreenText ("Wave " + (waveObject.CurrentWave () + 1) + "/" +
					(waveObject.WaveCount () + 1), 31);

					// Clearing initWave lets the next wave spawn once its count is positive.
					initWave = false;
				}
			} else {
				waveObject.IncrementCurrentWave ();
			}
		} else {
			// initWave makes a wave's enemies spawn only once while its count stays above zero.
			if (!initWave) {
				InitWave ();
				initWave = true;
			}
		}

		if (gameOver) {
			stageCompleteTimer -= Time.deltaTime;

			if (stageCompleteTimer < 0) {
				if (completed) {
					// triggerWindow keeps the result window to a single instance across frames.
					if (!triggerWindow) {
						// Below the stage cap the next stage follows, with a separate window
						// variant for zero energy; at the cap the final window shows instead.
						if (DataManager.GetSelectedStage() < DataManager.StageCap ()) {
							if (DataManager.GetGameEnergy () > 0) {
								Instantiate (Resources.Load ("UI/UI-Stage-Complete"));
							} else {
								Instantiate (Resources.Load ("UI/UI-Stage-Complete-E"));
							}

							if (waveObject.endOfTier) {
								DataManager.IncrementTier ();
							}
						} else {
							Instantiate (Resources.Load ("UI/UI-Stage-Complete-Final"));
						}

						DataManager.UnlockStage ();
						triggerWindow = true;
					}
				}
				if (failed) {
					if (!triggerWindow) {
						if (DataManager.GetGameEnergy () > 0) {
							Instantiate (Resources.Load ("UI/UI-Stage-Failed"));
						} else {
							Instantiate (Resources.Load ("UI/UI-Stage-Failed-E"));
						}

						triggerWindow = true;
					}
				}

				if (!adTriggered) {
					adsController.ShowInterstitial ();
					GooglePlayServicesController.PostScore(DataManager.GetHighscore());
					adTriggered = true;
				}
			}

			// These run every frame while gameOver is set, including during the delay, so objects
			// tagged PlayerUI stay hidden.
			CloseUI ();
			AdsController.ResetReward ();
		}
	}

	void InitWave ()
	{
		// Spawn points are used in turn, starting one past a random pick: with 3 points and a pick
		// of 2, enemies land at 0, 1, 2, 0 and so on.
		curSpawnPoint = Random.Range (0, spawnPoints.Length);

		for (int i = waveObject.NumberOfEnemiesToSpawn(); i > 0; i--) {
			GameObject newEnemy = Instantiate (waveObject.Enemy ()) as GameObject;
			newEnemy.GetComponent<CharacterStats> ().statPoints = waveObject.EnemyLevel ();

			if (spawnPoints != null) {
				curSpawnPoint++;
				if (curSpawnPoint > spawnPoints.Length - 1) {
					curSpawnPoint = 0;
				}

				newEnemy.transform.position = spawnPoints [curSpawnPoint].position;
			}
		}
	}

	GameObject[] ui;

	void CloseUI ()
	{
		ui = GameObject.FindGameObjectsWithTag ("PlayerUI");

		foreach (GameObject go in ui) {
			go.SetActive (false);
		}
	}
}
