// The start: plays Unity's part. An optional argument seeds Random (for a repeatable session). Loads Splash, then runs typed commands from standard input until
// `quit` or its end, printing Debug.Log output, the native plugin's calls, the texts and windows
// that appear, and saves the PlayerPrefs file in the working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;

public static class Program {

	/// <summary>
	/// One engine step per frame at 60 frames a second; "wait" converts seconds to frames at the
	/// same rate, so "wait 1.5" runs 90 Frame calls.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	public const string SaveFile = "playerprefs.txt";
	/// <summary>
	/// Objects Report has already printed, so each text or window is printed once while it exists,
	/// even if it is later hidden and shown again.
	/// </summary>
	static readonly HashSet<GameObject> seen = new HashSet<GameObject> ();
	/// <summary>
	/// Last position given by touch or drag; lift sends pointer-up at this same spot, and before
	/// any touch it is (0, 0).
	/// </summary>
	static Vector2 pointer;

	public static int Main (string[] args) {
		// Invariant culture makes float.Parse on commands and the printed numbers independent of
		// the machine's locale, so "0.5" always reads as one half.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The seed must parse as an int; the same seed with the same commands gives the same
		// Random sequence.
		if (args.Length > 0) UnityEngine.Random.InitState (int.Parse (args [0]));
		// Prefs are loaded before any scene exists, so the scripts in the first scene read the
		// saved values.
		PlayerPrefs.Load (SaveFile);
		Scenes.Register ();
		// Index 0 is the first scene Scenes.Register adds, Splash.
		Engine.LoadScene (0);
		// Prints whatever the first scene shows before any command is read.
		Report ();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine ()) != null) {
			// Blank lines and lines starting with # are skipped and not echoed.
			if (line.Trim () == "" || line.TrimStart ().StartsWith ("#")) continue;
			Console.WriteLine ("> " + line.Trim ());
			// A missing word makes the list indexer throw ArgumentOutOfRangeException (an
			// ArgumentException), a bad number throws FormatException, an unknown key name throws
			// ArgumentException; each prints "not understood" and the loop goes on.
			try { if (!Run (Split (line))) break; }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine ("not understood: " + e.Message); }
		}
		// The prefs file is written only once the loop ends, whether by quit, end of input or a
		// quit requested by a script.
		PlayerPrefs.Save ();
		return 0;
	}

	/// <summary>
	/// Splits on whitespace; double quotes group words and are dropped, so: send "Buy SAGE FORM"
	/// OnClick gives three words. An unclosed quote runs to the end of the line.
	/// </summary>
	public static List<string> Split (string line) {
		List<string> words = new List<string> ();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char ch in line) {
			// Starting a word at a quote keeps "" as an empty word instead of dropping it.
			if (ch == '"') { quoted = !quoted; word = word ?? new StringBuilder (); }
			else if (char.IsWhiteSpace (ch) && !quoted) { if (word != null) words.Add (word.ToString ()); word = null; }
			else (word = word ?? new StringBuilder ()).Append (ch);
		}
		// Adds the last word when the line does not end in whitespace.
		if (word != null) words.Add (word.ToString ());
		return words;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run (List<string> w) {
		// There is always a first word, because blank lines are skipped before Split.
		switch (w [0]) {
		case "quit": return false;
		case "wait":
			// Seconds are rounded to whole frames: 0.5 gives 30; zero or negative runs none, and a
			// quit requested by a script stops early.
			for (int i = (int)Math.Round (float.Parse (w [1]) * 60f); i > 0 && !Engine.quitRequested; i--) Frame ();
			break;
		case "send":
			GameObject target = GameObject.Find (w [1]);
			if (target == null) Console.WriteLine ("no active object named " + w [1]);
			else target.SendMessage (w [2], w.Count > 3 ? w [3] : null);
			break;
		// The key name is matched case-insensitively; one Frame follows so scripts can read the
		// key.
		case "key": Input.SetKeyDown ((KeyCode)Enum.Parse (typeof (KeyCode), w [1], true)); Frame (); break;
		case "press":
		case "release":
			// A tap on the on-screen button: there is none while the controls are hidden.
			if (GameObject.Find ("UI_Player_Controls") == null) { Console.WriteLine ("no on-screen button " + w [1]); break; }
			// CrossPlatformInputManager reports a button down or up only when Time.frameCount is
			// one past the frame it was set on, so the Frame below is what lets scripts see it.
			if (w [0] == "press") CrossPlatformInputManager.SetButtonDown (w [1]);
			else CrossPlatformInputManager.SetButtonUp (w [1]);
			Frame ();
			break;
		// Pointer events run without advancing a frame; only the Report at the end of Run follows.
		case "touch": pointer = new Vector2 (float.Parse (w [1]), float.Parse (w [2])); Pointer<IPointerDownHandler> (h => h.OnPointerDown (Event ())); break;
		case "drag": pointer = new Vector2 (float.Parse (w [1]), float.Parse (w [2])); Pointer<IDragHandler> (h => h.OnDrag (Event ())); break;
		case "lift": Pointer<IPointerUpHandler> (h => h.OnPointerUp (Event ())); break;
		case "show":
			// With no name every active object is printed; with a name only matching objects and
			// their subtrees.
			foreach (GameObject go in Engine.Roots ()) Show (go, 0, w.Count < 2, w.Count > 1 ? w [1] : null);
			break;
		case "prefs":
			foreach (KeyValuePair<string, object> p in PlayerPrefs.All ()) Console.WriteLine ("  " + p.Key + " = " + Convert.ToString (p.Value, CultureInfo.InvariantCulture));
			break;
		default: Console.WriteLine ("commands: wait S | send OBJECT METHOD [ARG] | key K | press B | release B | touch X Y | drag X Y | lift | show [OBJECT] | prefs | quit"); break;
		}
		// Runs after every command, including those that advanced no frame.
		Report ();
		return true;
	}

	/// <summary>
	/// Reporting after each step prints a text in the frame it appears, even in the middle of a
	/// long wait.
	/// </summary>
	public static void Frame () {
		Engine.Step (FrameTime);
		Report ();
	}

	static PointerEventData Event () { return new PointerEventData { position = pointer }; }

	// The event system: the pointer's events go to the active, enabled handlers.
	static void Pointer<T> (Action<T> handle) {
		// Handlers that are not Behaviours always receive the event; Behaviours receive it only
		// when active and enabled.
		foreach (GameObject go in Engine.SceneObjects ())
			foreach (T handler in go.GetComponents<T> ())
				if (!(handler is Behaviour b) || b.isActiveAndEnabled) handle (handler);
	}

	/// <summary>Prints what a player would notice appear: texts, windows (the stand-in prints scene loads).</summary>
	static void Report () {
		// Only root objects are checked, so texts or windows nested under another object are never
		// printed.
		foreach (GameObject go in Engine.Roots ()) {
			// Inactive roots are not marked seen, so they are printed once they become active.
			if (!go.activeInHierarchy || seen.Contains (go)) continue;
			BattleText text = go.GetComponent<BattleText> ();
			if (text != null) Console.WriteLine ((go.name.StartsWith ("UI-StageStatus") ? "[screen text] " : "[text] ") + text.popUp.text);
			else if (go.GetComponent<UIController> () != null && (go.name.StartsWith ("UI-") || go.name.StartsWith ("Canvas"))) Console.WriteLine ("[window] " + go.name);
			else continue;
			seen.Add (go);
		}
		// Drops entries that compare equal to null, as destroyed objects do in Unity, so the set
		// does not grow across scenes.
		seen.RemoveWhere (o => o == null);
	}

	static void Show (GameObject go, int depth, bool all, string name) {
		// An inactive object hides its whole subtree, even a named match inside it.
		if (!go.activeInHierarchy) return;
		// Once an object matches, all is true for its children, so a named object is printed with
		// everything below it.
		bool match = all || go.name == name;
		if (match) {
			StringBuilder line = new StringBuilder (new string (' ', depth * 2) + go.name);
			// Only objects with a CharacterController, that is the fighters, print their position.
			if (go.GetComponent<CharacterController> () != null) line.Append (" at " + go.transform.position);
			foreach (Component c in go.GetComponents<Component> ()) {
				// Newlines are escaped so each object stays on one output line.
				if (c is Text t) line.Append (" text \"" + t.text.Replace ("\n", "\\n") + "\" colour " + t.color);
				else if (c is Image i) line.Append (" fill " + i.fillAmount.ToString ("0.00") + " colour " + i.color + (i.sprite != null ? " sprite " + i.sprite.name : "") + (i.enabled ? "" : " (image off)"));
				else if (c is Slider s) line.Append (" value " + s.value.ToString ("0.00"));
				else if (c is Button b && !b.enabled) line.Append (" (button off)");
				else if (c is AudioSource a) line.Append (" audio " + (a.clip != null ? a.clip.name : "none") + " volume " + a.volume.ToString ("0.00") + (a.isPlaying ? " playing" : " stopped"));
				else if (c is Camera) line.Append (" camera at " + go.transform.position);
			}
			Console.WriteLine (line);
		}
		// Depth grows only under printed objects, so a named match starts at column 0.
		for (int k = 0; k < go.transform.childCount; k++) Show (go.transform.GetChild (k).gameObject, match ? depth + 1 : depth, match, name);
	}
}
