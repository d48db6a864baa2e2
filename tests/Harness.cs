using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Runs the game as the start joins it: its scenes and prefabs, frames at 60 fps, Random seeded.</summary>
public static class Play {

	/// <summary>A fresh launch; the save is cleared unless keepSave.</summary>
	public static void Launch (bool keepSave = false, int seed = 1) {
		Engine.Reset ();
		if (!keepSave) PlayerPrefs.DeleteAll ();
		PlayerPrefs.file = null;
		UnityEngine.Random.InitState (seed);
		Scenes.Register ();
		Engine.LoadScene (0);
	}

	public static void ToMenu (bool keepSave = false) {
		Launch (keepSave);
		Wait (5.1f);
		Assert.Equal ("Main Menu", Engine.SceneName (Engine.loadedLevel));
	}

	/// <summary>To the menu with a save made before the game first ran (so the anti-cheat snapshot holds it).</summary>
	public static void Saved (Action save) {
		PlayerPrefs.DeleteAll ();
		DataManager.SetCurrentCharacter ("Rice");
		save ();
		ToMenu (keepSave: true);
	}

	/// <summary>From the menu into a stage, past the first game's moves list.</summary>
	public static GameObject ToStage (int stage) {
		if (stage > 1) PlayerPrefs.SetString ("Selected Stage" + stage, "Unlocked");
		PlayerPrefs.SetString ("NewGame", "true");
		Do ("send Menu OpenWindow UI-StageSelection", "wait 0.1", "send \"Stage " + stage + "\" SelectStage", "wait 0.5");
		Assert.Equal ("Game", Engine.SceneName (Engine.loadedLevel));
		return GameObject.FindWithTag ("Player");
	}

	/// <summary>Typed commands of the start.</summary>
	public static void Do (params string[] lines) {
		foreach (string line in lines) Program.Run (Program.Split (line));
	}

	public static void Wait (float seconds) { Do ("wait " + seconds.ToString (System.Globalization.CultureInfo.InvariantCulture)); }

	public static GameObject Find (string name) { return GameObject.Find (name); }
	public static T Get<T> (string name) { return Find (name).GetComponent<T> (); }
	public static string Text (string name) { return Get<Text> (name).text; }

	public static GameObject Child (string parent, string name) {
		Transform t = Find (parent).transform;
		for (int i = 0; i < t.childCount; i++) if (t.GetChild (i).name == name) return t.GetChild (i).gameObject;
		return null;
	}

	/// <summary>What the game printed while the action ran.</summary>
	public static string Output (Action action) {
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try { action (); } finally { Console.SetOut (old); }
		return output.ToString ();
	}
}
