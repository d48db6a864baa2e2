// Stand-in for the Google Analytics plugin (an analytics service): instance is set in Awake;
// LogScreen prints and records the screen's title.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;
	public static readonly List<string> screens = new List<string> ();

	void Awake () { instance = this; }

	public void LogScreen (string title) {
		Console.WriteLine ("[analytics] screen: " + title);
		screens.Add (title);
	}
}
