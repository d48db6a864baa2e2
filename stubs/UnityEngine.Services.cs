// Stand-in for Unity (UnityEngine): audio, particles, renderers, camera, screen and settings,
// PlayerPrefs, Input, Social, and AndroidJavaClass for the game's native Android plugin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public class AudioClip : Object {
		public float length;
	}

	/// <summary>Plays nothing: isPlaying is true for the clip's length after Play.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		[NonSerialized] float playingUntil = -1f;
		public void Play () { playingUntil = Time.unscaledTime + (clip == null ? 0f : clip.length); }
		public bool isPlaying { get { return Time.unscaledTime < playingUntil; } }
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public float startLifetime = 1f, emissionRate = 10f, startSpeed = 1f;
	}

	public class Sprite : Object {}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
	}

	public class Material : Object {
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();
		public void SetTextureOffset (string name, Vector2 offset) { offsets [name] = offset; }
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh = new Mesh ();
		public void BakeMesh (Mesh mesh) { mesh.vertices = (Vector3[])sharedMesh.vertices.Clone (); }
	}

	public class Camera : Behaviour {
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag ("MainCamera")) {
					Camera c = go.GetComponent<Camera> ();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public struct Resolution { public int width, height; }

	public static class Screen {
		public static int width = 1920, height = 1080;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution (int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class QualitySettings {
		internal static int level = 1;
		public static void SetQualityLevel (int index) { level = index; Console.WriteLine ("[quality] level " + index); }
		public static int GetQualityLevel () { return level; }
	}

	public static class RenderSettings {
		public static Color fogColor;
	}

	/// <summary>Typed store: a key read as another type gives the default, as in Unity. Kept in memory;
	/// loaded from and saved to <see cref="file"/> when the start names one.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public static string file;

		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { return values.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
		public static IEnumerable<KeyValuePair<string, object>> All () { return values.OrderBy (p => p.Key, StringComparer.Ordinal); }

		public static void Load (string path) {
			file = path;
			values.Clear ();
			if (!File.Exists (path)) return;
			foreach (string line in File.ReadAllLines (path)) {
				string[] parts = line.Split ('\t');
				if (parts.Length != 3) continue;
				string key = Uri.UnescapeDataString (parts [1]), value = Uri.UnescapeDataString (parts [2]);
				values [key] = parts [0] == "int" ? int.Parse (value, CultureInfo.InvariantCulture)
					: parts [0] == "float" ? float.Parse (value, CultureInfo.InvariantCulture) : (object)value;
			}
		}

		public static void Save () {
			if (file == null) return;
			File.WriteAllLines (file, All ().Select (p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" +
				Uri.EscapeDataString (p.Key) + "\t" + Uri.EscapeDataString (Convert.ToString (p.Value, CultureInfo.InvariantCulture))));
		}
	}

	public enum KeyCode { None, Space, N, Escape }

	/// <summary>Keys are true on the one frame after the start sets them. This machine has no gamepad
	/// or keyboard axes: buttons and raw axes stay at rest (the on-screen controls go through
	/// CrossPlatformInputManager).</summary>
	public static class Input {
		static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int> ();
		public static void SetKeyDown (KeyCode key) { keyFrames [key] = Time.frameCount; }
		internal static void Reset () { keyFrames.Clear (); }
		public static bool GetKeyDown (KeyCode key) { return keyFrames.TryGetValue (key, out int f) && f == Time.frameCount - 1; }
		public static bool GetButtonDown (string buttonName) { return false; }
		public static bool GetButtonUp (string buttonName) { return false; }
		public static float GetAxisRaw (string axisName) { return 0f; }
	}

	public static class Social {
		public static ISocialPlatform Active { get; set; } = new LocalSocialPlatform ();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
	}

	/// <summary>The platform until another is activated: its log-in succeeds on this machine.</summary>
	class LocalSocialPlatform : ISocialPlatform, ILocalUser {
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }
		public void Authenticate (Action<bool> callback) { authenticated = true; callback (true); }
		public void ReportScore (long score, string board, Action<bool> callback) { callback (authenticated); }
	}

	/// <summary>The game's native Android plugin (ads, share, rate, exit) is a host service: each call
	/// is printed and recorded; onExit ends the application.</summary>
	public class AndroidJavaClass {
		public static readonly List<string> calls = new List<string> ();
		readonly string className;
		public AndroidJavaClass (string className) { this.className = className; }
		public void CallStatic (string methodName, params object[] args) {
			Console.WriteLine ("[plugin] " + className + "." + methodName + "()");
			calls.Add (methodName);
			if (methodName == "onExit") Application.Quit ();
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate (Action<bool> callback);
		bool authenticated { get; }
	}
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
	}
}
