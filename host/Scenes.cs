// The start's scenes and prefabs: Unity's scene and prefab assets, built in code from the game's
// own components and wired the way the scripts look them up. Placeholder values, blank art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Index i is transformation level i + 1 in the shop and skin i + 1 on every fighter, where
	/// skin 0 is the base form.
	/// </summary>
	public static readonly string[] Forms = { "OVERCHARGE", "OVERCHARGE X2", "MAXIMUM OVERCHARGE", "SAGE FORM", "SAGE FORM 2", "SAGE FORM 3", "LEGENDARY SAGE FORM" };
	/// <summary>
	/// Parallel to Forms and the same length: the same index gives that form's mastery requirement,
	/// so "SAGE FORM" at index 3 needs 30.
	/// </summary>
	public static readonly int[] FormMastery = { 8, 15, 20, 30, 40, 50, 60 };
	/// <summary>
	/// Each name becomes a player fighter prefab at Characters/NAME.
	/// </summary>
	public static readonly string[] Characters = { "Rice", "Goku", "Vegeta" };
	/// <summary>
	/// A location's index sets its shop cost and its bonuses; each location has three prefab paths,
	/// _1 to _3.
	/// </summary>
	public static readonly string[] Locations = { "Wastelands", "Glacier", "Skyland" };
	/// <summary>
	/// Each name becomes a prefab at UI/NAME built by Window; only UI-StageSelection gets extra
	/// content.
	/// </summary>
	public static readonly string[] Windows = { "UI-StageSelection", "UI-GetEnergy", "UI-PauseMenu", "Canvas_PauseMenu", "UI-MovesList", "UI-Cheating",
		"UI-GetCrystalPoints", "UI-Stage-Complete", "UI-Stage-Complete-E", "UI-Stage-Complete-Final", "UI-Stage-Failed", "UI-Stage-Failed-E" };
	/// <summary>
	/// Each name is both the prefab path under Audio/ and the name of that prefab's clip.
	/// </summary>
	public static readonly string[] Sounds = { "sfx-level-up", "sfx-blast", "sfx-blast-fail", "Sfx-punchHit", "Sfx-punchBlock", "sfx-teleport",
		"sfx-power-dash-start", "sfx-explosion", "sfx-pickUp", "sfx-footstep" };
	/// <summary>
	/// Registered under Effects/; the fighter clips' TriggerGfx event names one of these.
	/// </summary>
	public static readonly string[] Effects = { "Effect-PunchHit", "Effect-PunchBlock", "Effect-Teleport", "Effect-Explosion", "Effect-PickUp" };
	/// <summary>
	/// Stages 1 to 12 are tier 0 and 13 to 24 tier 1; stages 12, 24 and so on end a tier.
	/// </summary>
	public const int StagesPerTier = 12;

	/// <summary>Registers the three scenes and every prefab path the scripts load.</summary>
	public static void Register () {
		// Scenes are registered in this order, which makes Splash index 0, the one Program loads
		// first.
		Engine.RegisterScene ("Splash", Splash);
		Engine.RegisterScene ("Main Menu", MainMenu);
		Engine.RegisterScene ("Game", Game);
		// Each path here is the key a script loads a prefab by; the factory runs again for every
		// load, so each instance is a fresh object tree.
		Engine.RegisterPrefab ("UI/UI_PlayerHub", PlayerHub);
		Engine.RegisterPrefab ("UI/UI-Customization", Customization);
		Engine.RegisterPrefab ("UI/UI-BattleText", () => TextPopup ("UI-BattleText"));
		Engine.RegisterPrefab ("UI/UI-StageStatus", () => TextPopup ("UI-StageStatus"));
		Engine.RegisterPrefab ("UI/Templates/SelectedTargetIndicator", () => Make ("SelectedTargetIndicator"));
		Engine.RegisterPrefab ("UI/Templates/PointToTarget", () => Make ("PointToTarget"));
		// A foreach variable is fresh on each pass in C#, so each lambda builds its own window
		// name.
		foreach (string window in Windows) Engine.RegisterPrefab ("UI/" + window, () => Window (window));
		// Players get a power level multiplier of 1; normal enemies 0.5, elites 0.75, the boss 1.
		foreach (string name in Characters) Engine.RegisterPrefab ("Characters/" + name, () => Fighter (name, "Player", 1f));
		Engine.RegisterPrefab ("Enemies/Normal", () => Fighter ("Enemy", "Enemy", 0.5f));
		Engine.RegisterPrefab ("Enemies/Elite", () => Fighter ("Elite Enemy", "Enemy", 0.75f));
		Engine.RegisterPrefab ("Enemies/Boss", () => Fighter ("Boss", "Enemy", 1f));
		for (int s = 1; s <= DataManager.StageCap (); s++) {
			// The for variable is shared by every pass, so without this copy each factory would
			// read the final value, StageCap() + 1.
			int stage = s;
			// Stage 13 is registered as Stages/Tier-1/stage-13.
			Engine.RegisterPrefab ("Stages/Tier-" + Tier (stage) + "/stage-" + stage, () => Stage (stage));
		}
		foreach (string location in Locations)
			for (int k = 1; k <= 3; k++) Engine.RegisterPrefab ("Locations/" + location + "_" + k, () => Location (location));
		// The same names are used by the blast clips' InitBlastType event.
		foreach (string name in new[] { "Primary Blast", "Secondary Blast", "BlastFail" }) Engine.RegisterPrefab ("Blasts/" + name, () => Blast (name));
		foreach (string name in Effects) Engine.RegisterPrefab ("Effects/" + name, () => Make (name));
		foreach (string name in Sounds) Engine.RegisterPrefab ("Audio/" + name, () => Sound (name));
		// Crystal sets isCrystal; PowerPoint leaves it false.
		Engine.RegisterPrefab ("Bonuses/Crystal", () => Bonus ("Crystal", true));
		Engine.RegisterPrefab ("Bonuses/PowerPoint", () => Bonus ("PowerPoint", false));
	}

	/// <summary>
	/// Integer division: stages 1 and 12 give 0, 13 gives 1; stage 0 gives (-1) / 12, which C#
	/// truncates to 0.
	/// </summary>
	public static int Tier (int stage) { return (stage - 1) / StagesPerTier; }

	// ---------- helpers: one per kind of object ----------

	static GameObject Make (string name, GameObject parent = null, string tag = "Untagged", bool active = true) {
		// Tag defaults to "Untagged"; passing active false leaves the object and its children
		// inactive until a script activates it.
		GameObject go = new GameObject (name) { tag = tag };
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive (active);
		return go;
	}

	static Text Label (string name, GameObject parent) { return Make (name, parent).AddComponent<Text> (); }

	static Image Picture (string name, GameObject parent) { return Make (name, parent).AddComponent<Image> (); }

	/// <summary>
	/// The Image and Button sit on one object and the label on a child named "Text"; the label
	/// comes back through the out parameter.
	/// </summary>
	static Button ButtonWithText (string name, GameObject parent, out Text text) {
		GameObject go = Make (name, parent);
		go.AddComponent<Image> ();
		text = Label ("Text", go);
		return go.AddComponent<Button> ();
	}

	static GameObject Camera (string name) {
		// Tagged MainCamera, the tag Unity's Camera.main looks for.
		GameObject go = Make (name, null, "MainCamera");
		go.AddComponent<Camera> ();
		return go;
	}

	static GameObject Point (string name, GameObject parent, float x, float y) {
		GameObject go = Make (name, parent);
		go.transform.position = new Vector3 (x, y, 0f);
		return go;
	}

	/// <summary>
	/// A Border-tagged box scaled to width by height: the Floor is 1 high centred at y = -0.5, so
	/// its top is at y = 0, the height of the spawn points.
	/// </summary>
	static GameObject Border (string name, GameObject parent, float x, float y, float width, float height) {
		GameObject go = Point (name, parent, x, y);
		go.tag = "Border";
		go.transform.localScale = new Vector3 (width, height, 4f);
		go.AddComponent<BoxCollider> ();
		return go;
	}

	/// <summary>
	/// A clip with only a name and a length; no sound data.
	/// </summary>
	static AudioClip Audio (string name, float length) { return new AudioClip { name = name, length = length }; }

	static readonly Color32 Grey = new Color32 (128, 128, 128, 255), Green = new Color32 (0, 160, 0, 255), Red = new Color32 (200, 0, 0, 255), Gold = new Color32 (255, 200, 0, 255);

	// ---------- scenes ----------

	static void Splash () {
		Camera ("Main Camera");
		GameObject splash = Make ("Splash");
		splash.AddComponent<SplashScreenController> ();
		splash.AddComponent<InitGameData> ();
		// Target resolution of 720 for ScreenResolutionController.
		splash.AddComponent<ScreenResolutionController> ().targetResolution = 720;
		// Tagged "Music" with one AudioSource; GameMusicController gets a menu clip and three
		// battle clips, all 120 seconds.
		GameObject music = Make ("Music", null, "Music");
		music.AddComponent<AudioSource> ();
		GameMusicController songs = music.AddComponent<GameMusicController> ();
		// The field name mainManu is used as it stands.
		songs.mainManu = Audio ("Menu Music", 120f);
		songs.battleMusic1 = Audio ("Battle Music 1", 120f);
		songs.battleMusic2 = Audio ("Battle Music 2", 120f);
		songs.battleMusic3 = Audio ("Battle Music 3", 120f);
		Make ("AdsController").AddComponent<AdsController> ();
		Make ("GameTimeController").AddComponent<PlaytimeEnergySystem> ();
		GameObject analytics = Make ("GoogleAnalytics");
		analytics.AddComponent<GoogleAnalytics> ();
		// The analytics object carries DontDestroyOnLoad as well.
		analytics.AddComponent<DontDestroyOnLoad> ();
	}

	static void MainMenu () {
		Camera ("Main Camera").AddComponent<MainMenuCamera> ();
		Make ("Menu").AddComponent<UIController> ();
		// The back button's pause window lives here: in Game, ButtonPause already answers Escape.
		Make ("BackButton").AddComponent<UIController> ().gameObject.AddComponent<BackButtonLogic> ();
		// Three UIDataController labels: Currency with defaults, Character with character set,
		// Highscore with scoreOnly set.
		Label ("Currency", null).gameObject.AddComponent<UIDataController> ();
		Label ("Character", null).gameObject.AddComponent<UIDataController> ().character = true;
		Label ("Highscore", null).gameObject.AddComponent<UIDataController> ().scoreOnly = true;
		Text fps = Label ("FPS", null);
		// The counter writes to the Text on its own object.
		fps.gameObject.AddComponent<FramerateCounter> ().fpsCounterText = fps;
		// The new-stat badge; the Customization panel opens as a window (UI-Customization).
		Make ("NewStatIndicator").AddComponent<NewStatIndicator> ();
		TransformationShop ();
		LocationShop ();
		Abilities ();
		EnergyShop ();
		Settings ();
		Social ();
		GameObject scroll = Make ("StageScroll");
		Scrollbar bar = scroll.AddComponent<Scrollbar> ();
		ScrollMemory memory = scroll.AddComponent<ScrollMemory> ();
		// Each value change saves the scroll position; the value v is not used, so
		// SaveScrollPosition reads it itself.
		bar.onValueChanged = v => memory.SaveScrollPosition ();
		Make ("Analytics").AddComponent<AnalyticsScreenTracker> ();
		Make ("CheatingSimulator").AddComponent<CheatingSimulator> ();
		GameObject water = Make ("Water");
		water.AddComponent<Renderer> ();
		WaterAnimation flow = water.AddComponent<WaterAnimation> ();
		// Flow speeds along x and y for WaterAnimation.
		flow.flowMainX = 0.1f;
		flow.flowMainY = 0.05f;
		GameObject particles = Make ("MeshParticles");
		AnimatedMeshParticle baked = particles.AddComponent<AnimatedMeshParticle> ();
		baked.meshRenderer = particles.AddComponent<SkinnedMeshRenderer> ();
		// The renderer's shared mesh gets three vertices; the component's own mesh is a separate
		// empty one named "Baked".
		baked.meshRenderer.sharedMesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
		baked.mesh = new Mesh { name = "Baked" };
	}

	/// <summary>The Customization panel, a window, so that each opening reads the current character's stats.</summary>
	static GameObject Customization () {
		// The panel is its own windowToClose, so closing it removes the whole panel.
		GameObject root = Make ("UI-Customization");
		root.AddComponent<UIController> ().windowToClose = root;
		CustomizationController c = root.AddComponent<CustomizationController> ();
		c.powerBoost = Label ("Power Level Boost", root);
		c.speed = Label ("Speed", root);
		c.mastery = Label ("Mastery", root);
		c.curStatPoints = Label ("Stat Points", root);
		c.curPowerLevel = Label ("Power Level", root);
		c.levelUpProgress = Label ("Level Progress", root);
		c.confirmationPanel = Make ("ConfirmStats", root);
		c.resetButton = Make ("ResetStats", root);
		c.resetButtonStatus = Label ("Text", c.resetButton);
		c.resetConfirmPanel = Make ("ResetConfirm", root);
		// The stat description panel starts inactive.
		c.statDiscriptionPanel = Make ("StatDescription", root, "Untagged", false);
		c.discriptionPanelText = Label ("Text", c.statDiscriptionPanel);
		// Four objects each get an AddRemoveStat pointing back to the panel root: the Stats
		// holder, the confirm panel, the reset button and the reset confirm panel.
		foreach (GameObject buttons in new[] { Make ("Stats", root), c.confirmationPanel, c.resetButton, c.resetConfirmPanel })
			buttons.AddComponent<AddRemoveStat> ().statController = root;
		return root;
	}

	static void TransformationShop () {
		GameObject shop = Make ("Transformations");
		// Form i has level i + 1 and costs 250 × (i + 1): OVERCHARGE 250, LEGENDARY SAGE FORM (i =
		// 6) 1750 with "Mastery 60".
		for (int i = 0; i < Forms.Length; i++) {
			GameObject form = Make (Forms [i], shop);
			form.AddComponent<Image> ();
			TransformationCustomizationController t = form.AddComponent<TransformationCustomizationController> ();
			t.transformationName = Forms [i];
			t.transformationLevel = i + 1;
			t.cost = 250 * (i + 1);
			t.requirementInfo = "Mastery " + FormMastery [i];
			t.nameText = Label ("Name", form);
			t.costInfo = Label ("Cost", form);
			t.requirementText = Label ("Requirement", form);
			t.requirementPanel = Make ("Requirement Panel", form);
			t.unlockPanel = Make ("Unlock Panel", form);
			t.buyPanel = Make ("Buy Panel", form);
			t.boughtPanel = Make ("Bought Panel", form);
			// Named "Buy " plus the form, so a command can reach it as send "Buy SAGE FORM" with
			// quotes, since the name has spaces.
			t.unlockButton = Make ("Buy " + Forms [i], t.buyPanel);
			t.unlockButton.AddComponent<UnlockTransformation> ();
		}
	}

	static void LocationShop () {
		for (int i = 0; i < Locations.Length; i++) {
			GameObject go = Make (Locations [i]);
			BuyLocationController b = go.AddComponent<BuyLocationController> ();
			b.locationName = Locations [i];
			// Cost is 300 × index: Wastelands 0, Glacier 300, Skyland 600.
			b.cost = 300 * i;
			b.locationNameText = Label ("Name", go);
			b.ppStatus = Label ("PP", go);
			// A field can be passed as out, so the button's label lands straight in buyButtonText.
			b.buyButton = ButtonWithText ("Button", go, out b.buyButtonText);
			b.buyColor = Grey;
			b.selectColor = Green;
			b.selectedColor = Gold;
			b.notEnoughPPColor = Red;
		}
	}

	static void Abilities () {
		GameObject root = Make ("Abilities");
		root.AddComponent<AbilityCollection> ().results = Label ("Results", root);
		// Both sprites are shared by every ability.
		Sprite locked = new Sprite { name = "Locked" }, open = new Sprite { name = "Unlocked" };
		// Each row is character then ability; the ability name also names its object.
		string[,] abilities = { { "Rice", "Basic Attack" }, { "Rice", "Rush" }, { "Rice", "Roundhouse" }, { "Rice", "Comet Punch" }, { "Rice", "Fire Crush" },
			{ "Goku", "Simple Rush" }, { "Vegeta", "Sonic Kick" }, { "Rice", "Form Burst" } };
		for (int i = 0; i < abilities.GetLength (0); i++) {
			GameObject go = Make (abilities [i, 1], root);
			go.AddComponent<Image> ();
			go.AddComponent<Button> ();
			UnlockAbility u = go.AddComponent<UnlockAbility> ();
			u.characterName = abilities [i, 0];
			// actionType is the ability name with a leading space, such as " Rush".
			u.actionType = " " + abilities [i, 1];
			u.locked = locked;
			u.unlocked = open;
			u.status = Label ("Status", go);
			// Unlocked per form; the ground list does not name it.
			u.unique = abilities [i, 1] == "Form Burst";
			// Each ability costs 100.
			u.cost = 100;
			go.AddComponent<AbilityManager> ();
		}
	}

	static void EnergyShop () {
		GameObject root = Make ("EnergyShop");
		AddPlaytimeEnergyController e = root.AddComponent<AddPlaytimeEnergyController> ();
		e.powerPoints = Label ("PP", root);
		e.crystalPoints = Label ("CP", root);
		e.rewardVideoButton = ButtonWithText ("Watch", root, out e.rewardVideoButtonText);
		e.buyEnergyButton = ButtonWithText ("BuyEnergy", root, out e.buyEnergyButtonText);
		e.energyRefillButton = ButtonWithText ("Refill", root, out e.energyRefillText);
		e.convertCrystalButton = ButtonWithText ("Convert", root, out e.convertCrystalText);
		e.energyFull = Gold;
		e.energyBuy = Green;
		e.notEnoughPP = Red;
		GameObject bar = Make ("Energy");
		// This energy system is marked isUI and holds the bar, text and timer; the one built in
		// Splash sets none of these.
		PlaytimeEnergySystem p = bar.AddComponent<PlaytimeEnergySystem> ();
		p.isUI = true;
		p.energyBar = bar.AddComponent<Image> ();
		p.energyBarText = Label ("Energy Text", bar);
		p.timer = Label ("Energy Timer", bar);
		GameObject video = Make ("RewardVideo");
		RewardVideoController r = video.AddComponent<RewardVideoController> ();
		r.playRewardVideoButton = Make ("PlayRewardVideo", video);
		// Both reward windows start inactive.
		r.expBonusWindow = Make ("ExpBonusWindow", video, "Untagged", false);
		r.plusEnergyWindow = Make ("PlusEnergyWindow", video, "Untagged", false);
		r.iconExpBonus = Make ("IconExpBonus", video);
		r.iconPlusEnergy = Make ("IconPlusEnergy", video);
		r.rewardTurn = Label ("RewardTurn", video);
	}

	static void Settings () {
		GameObject root = Make ("Settings");
		GameSettingsController g = root.AddComponent<GameSettingsController> ();
		g.volumeControl = Make ("Volume", root).AddComponent<Slider> ();
		// The slider's value is not passed on; SetVolume is called on each change.
		g.volumeControl.onValueChanged = v => g.SetVolume ();
		// The discard drops the button labels, which Settings does not use.
		g.low = ButtonWithText ("Low", root, out _);
		g.medium = ButtonWithText ("Medium", root, out _);
		g.high = ButtonWithText ("High", root, out _);
		g.selectedColor = Gold;
		g.unselectedColor = Grey;
	}

	static void Social () {
		GameObject fb = Make ("Facebook");
		FBHolder f = fb.AddComponent<FBHolder> ();
		f.facebookConnected = Make ("FB Connected", fb);
		f.facebookNotConnected = Make ("FB Not Connected", fb);
		f.fbConnectClaimed = Make ("FB Connect Claimed", fb);
		f.fbConnectNotClaimed = Make ("FB Connect +1 cp", fb);
		f.fbShareClaimed = Make ("FB Share Claimed", fb);
		f.fbShareNotClaimed = Make ("FB Share +2 cp", fb);
		f.fbInviteClaimed = Make ("FB Invite Claimed", fb);
		f.fbInviteNotClaimed = Make ("FB Invite +3 cp", fb);
		f.cpCount = Label ("FB CP", fb);
		GameObject google = Make ("Google");
		GoogleHolder g = google.AddComponent<GoogleHolder> ();
		g.googleConnected = Make ("Google Connected", google);
		g.googleNotConnected = Make ("Google Not Connected", google);
		g.connectedClaimed = Make ("Google Connect Claimed", google);
		g.connectedNotClaimed = Make ("Google Connect +1 cp", google);
		g.scorePostedClaimed = Make ("Google Score Claimed", google);
		g.scorePostedNotClaimed = Make ("Google Score +2 cp", google);
		GameObject play = Make ("PlayGames");
		play.AddComponent<GooglePlayServicesController> ().status = Label ("Play Games Status", play);
	}

	static void Game () {
		GameObject camera = Camera ("Main Camera");
		// The camera sits at (0, 1, -6).
		camera.transform.position = new Vector3 (0f, 1f, -6f);
		camera.AddComponent<CameraController> ().UICamera = Make ("UI Camera", camera);
		GameObject controller = Make ("GameController", null, "GameController");
		StageController stage = controller.AddComponent<StageController> ();
		// Sky at y = 12 and floor at y = -0.5, both 60 wide; walls at x = ±25 and 14 high around y
		// = 6, so they span y = -1 to 13.
		stage.sky = Border ("Sky", controller, 0f, 12f, 60f, 1f);
		stage.floor = Border ("Floor", controller, 0f, -0.5f, 60f, 1f);
		stage.wallLeft = Border ("WallLeft", controller, -25f, 6f, 1f, 14f);
		stage.wallRight = Border ("WallRight", controller, 25f, 6f, 1f, 14f);
		// Two enemy spawns stand on the floor eight units either side of the player's spawn at the
		// origin; the third is raised at (12, 4).
		stage.spawnPoints = new[] { Point ("Spawn 1", controller, 8f, 0f).transform, Point ("Spawn 2", controller, -8f, 0f).transform, Point ("Spawn 3", controller, 12f, 4f).transform };
		stage.playerSpawnPoint = Point ("PlayerSpawn", controller, 0f, 0f).transform;
		// Program looks for an active object with this name before a press or release.
		GameObject controls = Make ("UI_Player_Controls", null, "PlayerUI");
		// The stick sits at (150, 150) under "Analog"; Joystick records its start position when it
		// is enabled.
		GameObject stick = Point ("Joystick", Make ("Analog", controls), 150f, 150f);
		stick.AddComponent<Joystick> ();
		// AnalogTrigger goes on the stick's parent and holds the stick itself.
		stick.transform.parent.gameObject.AddComponent<AnalogTrigger> ().joysticObject = stick;
		// Pause button with its own UIController.
		Make ("ButtonPause", controls).AddComponent<UIController> ();
	}

	// ---------- prefabs ----------

	static GameObject PlayerHub () {
		// Tagged PlayerUI like the on-screen controls.
		GameObject hub = Make ("UI_PlayerHub", null, "PlayerUI");
		PlayerHubController p = hub.AddComponent<PlayerHubController> ();
		p.textPowerLevel = Label ("Power Level", hub);
		p.ScreenHP = Picture ("HP", hub);
		p.ScreenHP_Percentage = Label ("HP %", hub);
		p.ScreenEN = Picture ("Energy", hub);
		p.ScreenExp = Picture ("Exp", hub);
		p.textExp = Label ("Exp Text", hub);
		p.textTransformationName = Label ("Form", hub);
		p.ppText = Label ("PP", hub);
		p.cpText = Label ("CP", hub);
		p.highscore = Make ("New Highscore", hub);
		// The enemy's labels and bars are children of the Enemy Panel.
		p.enemyHub = Make ("Enemy Panel", hub);
		p.enemyPL = Label ("Enemy Power Level", p.enemyHub);
		p.enemyHP = Picture ("Enemy HP", p.enemyHub);
		p.enemyHP_Percentage = Label ("Enemy HP %", p.enemyHub);
		p.enemyEN = Picture ("Enemy Energy", p.enemyHub);
		p.enemyTransformationName = Label ("Enemy Form", p.enemyHub);
		return hub;
	}

	static GameObject TextPopup (string name) {
		GameObject go = Make (name);
		// BattleText's popUp is the Text on its own object; Report prints that text.
		go.AddComponent<BattleText> ().popUp = go.AddComponent<Text> ();
		return go;
	}

	static GameObject Window (string name) {
		GameObject window = Make (name);
		window.AddComponent<UIController> ().windowToClose = window;
		if (name == "UI-StageSelection") {
			// One button per stage from 1 to StageCap(), each with its stage, tier and lock icon.
			for (int s = 1; s <= DataManager.StageCap (); s++) {
				GameObject button = Make ("Stage " + s, window);
				Label ("Label", button);
				StageSelectionController c = button.AddComponent<StageSelectionController> ();
				c.stage = s;
				c.tier = Tier (s);
				c.lockIcon = Picture ("Lock", button);
			}
		}
		return window;
	}

	/// <summary>
	/// Built once by FighterClips, then one list shared by every fighter's animators.
	/// </summary>
	static List<AnimationClip> fighterClips;

	static AnimationEvent Event (string function, float time, string text = null, float number = 0f) {
		return new AnimationEvent { functionName = function, time = time, stringParameter = text, floatParameter = number };
	}

	static AnimationClip Clip (string name, float length, params AnimationEvent[] events) {
		return new AnimationClip { name = name, length = length, events = new List<AnimationEvent> (events) };
	}

	/// <summary>Melee combos of three and a final, blasts, the hit reaction, power-up and running, with the events the skins relay.</summary>
	static List<AnimationClip> FighterClips () {
		if (fighterClips != null) return fighterClips;
		fighterClips = new List<AnimationClip> ();
		// Each attack has three combo clips of 0.3 s, each followed by an _end clip of 0.15 s; the
		// hit and stun events fire at 0.15 s with a stun value of 1, 2 or 3.
		foreach (string attack in new[] { "Primary Attack", "Secondary Attack" }) {
			for (int n = 1; n <= 3; n++) {
				fighterClips.Add (Clip (attack + "_" + n, 0.3f, Event ("OrientTarget", 0f), Event ("SetStepInSpeed", 0f, null, 2f), Event ("TriggerStepIn", 0f, null, 0.1f),
					Event ("AttackHit", 0.15f), Event ("TriggerStun", 0.15f, null, n)));
				fighterClips.Add (Clip (attack + "_" + n + "_end", 0.15f));
			}
			// The final takes 0.4 s and sets the target falling at speed 4 for 0.5 s.
			fighterClips.Add (Clip (attack + "_final", 0.4f, Event ("AttackHit", 0f), Event ("SetFallSpeed", 0f, null, 4f), Event ("TriggerFall", 0f, null, 0.5f)));
		}
		foreach (string blast in new[] { "Primary Blast", "Secondary Blast" }) {
			// InitBlastType at 0.05 s names the blast prefab; ReleaseBlast fires at 0.3 s.
			fighterClips.Add (Clip (blast + "_1", 0.4f, Event ("InitBlastType", 0.05f, blast), Event ("ReleaseBlast", 0.3f)));
			fighterClips.Add (Clip (blast + "_1_end", 0.2f));
		}
		// Step-in speed -1 for 0.25 s.
		fighterClips.Add (Clip ("Hit", 0.3f, Event ("SetStepInSpeed", 0f, null, -1f), Event ("TriggerStepIn", 0f, null, 0.25f)));
		// Played again while their bools hold: a power-up burst, and a run's two steps.
		fighterClips.Add (Clip ("PoweringUp", 0.3f, Event ("TriggerGfx", 0f, "Effect-Teleport"), Event ("TriggerSfx", 0f, "sfx-power-dash-start")));
		// Two footsteps per 0.3 s run cycle, at 0 and 0.15 s.
		fighterClips.Add (Clip ("Running", 0.3f, Event ("TriggerFootstepSfx", 0f), Event ("TriggerFootstepSfx", 0.15f)));
		// In all 21 clips: 7 per attack, 2 per blast, plus Hit, PoweringUp and Running.
		return fighterClips;
	}

	/// <summary>A fighter facing +x (the scripts turn fighters along x): one skin per transformation, each with its animator, blast pivot and power aura.</summary>
	static GameObject Fighter (string name, string tag, float powerLevelMultiplier) {
		GameObject fighter = Make (name, null, tag);
		// LookRotation along +x turns the fighter's forward to the right.
		fighter.transform.rotation = Quaternion.LookRotation (Vector3.right);
		fighter.AddComponent<CharacterController> ();
		fighter.AddComponent<CharacterStats> ().addedPowerLevelMultiplier = powerLevelMultiplier;
		fighter.AddComponent<CharacterTargetting> ();
		// The cast gives both branches a common type for the conditional.
		CharacterActions actions = tag == "Player" ? (CharacterActions)fighter.AddComponent<PlayerControls> () : fighter.AddComponent<EnemyAI> ();
		fighter.AddComponent<AudioSource> ();
		if (actions is EnemyAI ai) {
			// Elite by the name prefix, boss only for the exact name "Boss".
			ai.isElite = name.StartsWith ("Elite");
			ai.isBoss = name == "Boss";
		}
		// One slot per form plus the base: slot 0 base, slots 1 to 7 the forms.
		actions.transformations = new GameObject[Forms.Length + 1];
		for (int i = 0; i <= Forms.Length; i++) {
			// Only the base skin starts active.
			GameObject skin = Make (i == 0 ? "Base" : Forms [i - 1], fighter, "Untagged", i == 0);
			CharacterSkinController s = skin.AddComponent<CharacterSkinController> ();
			s.transformationName = i == 0 ? "" : Forms [i - 1];
			s.requirement = i == 0 ? 0 : FormMastery [i - 1];
			// Skin 3 (MAXIMUM OVERCHARGE) gets power multiplier 2.5, speed multiplier 1.3 and form
			// cost 5.
			s.formMultiplier = 1f + i * 0.5f;
			s.formSpeedMultiplier = 1f + i * 0.1f;
			s.formCost = 2f + i;
			// Placed one unit above the origin, the fighter's position while it is being built.
			s.blastPivot = Point ("Blast Pivot", skin, 0f, 1f).transform;
			GameObject aura = Make ("Power Aura", skin);
			aura.AddComponent<ParticleSystem> ();
			s.powerAura = aura.transform;
			skin.AddComponent<Animator> ().clips = FighterClips ();
			actions.transformations [i] = skin;
		}
		return fighter;
	}

	/// <summary>Stage S: waves growing in size and level with the stage; a tier's last stage ends the tier with a boss.</summary>
	static GameObject Stage (int s) {
		GameObject root = Make ("stage-" + s);
		StageWaveObject w = root.AddComponent<StageWaveObject> ();
		// Waves = min(4, 1 + s / 2): stage 1 has 1, stage 2 has 2, stage 6 and later have 4.
		int waves = Math.Min (4, 1 + s / 2);
		// Stages 12, 24 and so on end their tier.
		w.endOfTier = s % StagesPerTier == 0;
		w.waveCountAndSize = new int[waves];
		w.waveLevels = new float[waves];
		w.waveCollection = new EnemyWaveCollection[waves];
		for (int i = 0; i < waves; i++) {
			// Size grows with the wave and every 26 stages: stage 30, wave 3 (i = 2) gives 1 + 1 +
			// 1 = 3.
			w.waveCountAndSize [i] = 1 + i / 2 + s / 26;
			// Integer division before the float store: stage 5, wave 2 (i = 1) gives level 2.
			w.waveLevels [i] = (s - 1 + i) / 2;
			w.waveCollection [i] = Make ("Wave " + (i + 1), root).AddComponent<EnemyWaveCollection> ();
			// A boss fills only the last wave of a tier-ending stage.
			bool boss = w.endOfTier && i == waves - 1;
			w.waveCollection [i].enemies = boss ? new[] { Engine.Prefab ("Enemies/Boss") }
				: s > 6 ? new[] { Engine.Prefab ("Enemies/Normal"), Engine.Prefab ("Enemies/Elite") } : new[] { Engine.Prefab ("Enemies/Normal") };
		}
		return root;
	}

	static GameObject Location (string name) {
		GameObject go = Make (name);
		LocationLogic l = go.AddComponent<LocationLogic> ();
		int index = Array.IndexOf (Locations, name);
		// Wastelands gets currency bonus 1 and exp 1.0; Skyland gets 3 and 1.5.
		l.currencyBonus = 1 + index;
		l.expBonus = 1f + index * 0.25f;
		// Glacier is the crystal location and Skyland the sky location.
		l.isCrystalLocation = name == "Glacier";
		l.skyLocation = name == "Skyland";
		// The fog's red is 60 × index: 0, 60 or 120.
		l.fogColor = new Color32 ((byte)(60 * index), 120, 160, 255);
		return go;
	}

	static GameObject Blast (string name) {
		GameObject go = Make (name, null, "Blast");
		// A trigger sphere, tagged Blast.
		go.AddComponent<SphereCollider> ().isTrigger = true;
		EnergyAttack e = go.AddComponent<EnergyAttack> ();
		bool fail = name == "BlastFail";
		// BlastFail lasts 0.3 s and costs nothing; Primary costs 10 with power 1.5, Secondary 15
		// with power 2, and BlastFail also gets power 2.
		e.dieTimer = fail ? 0.3f : 2f;
		e.blastCost = fail ? 0f : name == "Primary Blast" ? 10f : 15f;
		e.powerMultiplier = name == "Primary Blast" ? 1.5f : 2f;
		e.speed = 12f;
		e.fallTimer = 0.4f;
		e.fallSpeed = 3f;
		return go;
	}

	static GameObject Sound (string name) {
		GameObject go = Make (name);
		// Each sound prefab gets a 0.3 s clip named after the prefab, with Sfx next to its
		// AudioSource.
		go.AddComponent<AudioSource> ().clip = Audio (name, 0.3f);
		go.AddComponent<Sfx> ();
		return go;
	}

	static GameObject Bonus (string name, bool crystal) {
		GameObject go = Make (name);
		// isCrystal marks which currency the pickup gives.
		go.AddComponent<CurrencyBonus> ().isCrystal = crystal;
		return go;
	}
}
