// Stand-in for Unity (UnityEngine): the player loop, scenes, resources, time and logging.
// Engine is stand-in-only: the start registers scenes and prefabs with it and steps its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		static int lastId;
		static readonly List<GameObject> scene = new List<GameObject> ();
		static List<GameObject> building;
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)> ();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>> ();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static HashSet<(int, int)> touching = new HashSet<(int, int)> ();
		static int pendingScene = -1;

		public static int loadedLevel = -1;
		public static bool quitRequested;

		internal static int NextId () { return ++lastId; }

		/// <summary>Forgets every object, scene, prefab and stand-in state (for tests).</summary>
		public static void Reset () {
			foreach (GameObject go in scene.ToArray ()) DestroyNow (go);
			scene.Clear (); destroyQueue.Clear (); scenes.Clear (); prefabBuilders.Clear (); prefabs.Clear ();
			touching.Clear ();
			pendingScene = loadedLevel = -1;
			quitRequested = false;
			Time.Reset ();
			Input.Reset ();
			Screen.SetResolution (1920, 1080, true);
			QualitySettings.level = 1;
			Social.Active = new LocalSocialPlatform ();
			AndroidJavaClass.calls.Clear ();
			FB.Reset ();
			GooglePlayGames.PlayGamesPlatform.Reset ();
			UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.Reset ();
			GoogleAnalytics.screens.Clear ();
		}

		public static void RegisterScene (string name, Action build) { scenes.Add ((name, build)); }
		public static void RegisterPrefab (string path, Func<GameObject> build) { prefabBuilders [path] = build; }

		/// <summary>The prefab asset at this path, built on first use; null when none is registered.</summary>
		public static GameObject Prefab (string path) {
			if (prefabs.TryGetValue (path, out GameObject built)) return built;
			if (!prefabBuilders.TryGetValue (path, out Func<GameObject> build)) return null;
			List<GameObject> outer = building;
			building = new List<GameObject> ();
			GameObject root = build ();
			building = outer;
			return prefabs [path] = root;
		}

		public static List<GameObject> SceneObjects () {
			return scene.FindAll (go => !go.destroyed && go.activeInHierarchy);
		}
		public static List<GameObject> Roots () {
			return scene.FindAll (go => !go.destroyed && go.transform.parent == null);
		}

		internal static void Created (GameObject go) {
			if (building != null) building.Add (go);
			else { go.inScene = true; scene.Add (go); }
		}

		internal static void Attached (Component c) {
			if (building == null && c.gameObject.inScene && c.gameObject.activeInHierarchy && c is MonoBehaviour mb) Wake (mb);
		}

		static void Wake (MonoBehaviour mb) {
			if (!mb.awoken) { mb.awoken = true; Call (mb, "Awake"); }
			if (mb.enabled && !mb.destroyed) Call (mb, "OnEnable");
		}

		internal static void Toggle (MonoBehaviour mb, bool on) {
			if (!mb.awoken) { if (on) Wake (mb); return; }
			Call (mb, on ? "OnEnable" : "OnDisable");
		}

		static List<GameObject> Hierarchy (GameObject root) {
			List<GameObject> all = new List<GameObject> { root };
			for (int i = 0; i < all.Count; i++) foreach (Transform child in all [i].transform.children) all.Add (child.gameObject);
			return all;
		}

		internal static void SetActive (GameObject go, bool value) {
			if (go.activeSelfValue == value) return;
			List<GameObject> all = Hierarchy (go);
			bool[] was = all.Select (g => g.activeInHierarchy).ToArray ();
			go.activeSelfValue = value;
			if (!go.inScene) return;
			for (int i = 0; i < all.Count; i++) {
				if (was [i] == all [i].activeInHierarchy) continue;
				foreach (MonoBehaviour mb in all [i].components.OfType<MonoBehaviour> ().ToArray ())
					if (mb.enabled || !mb.awoken) Toggle (mb, value);
			}
		}

		/// <summary>Puts objects built outside the loop into the scene and wakes them, as a scene load does.</summary>
		static void Enter (List<GameObject> objects) {
			foreach (GameObject go in objects) { go.inScene = true; scene.Add (go); }
			foreach (GameObject go in objects)
				if (go.activeInHierarchy) foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) Wake (mb);
		}

		// Instantiate: new components of each kind, their serialized fields copied, arrays and lists
		// copied anew, references into the cloned hierarchy pointed at the clone.
		internal static GameObject Clone (GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			List<GameObject> outer = building;
			building = new List<GameObject> ();
			List<(Component from, Component to)> pairs = new List<(Component, Component)> ();
			GameObject root = CloneNode (original, null, map, pairs);
			root.name = original.name + "(Clone)";
			foreach ((Component from, Component to) in pairs) CopyFields (from, to, map);
			List<GameObject> made = building;
			building = outer;
			if (outer != null) outer.AddRange (made);
			else Enter (made);
			return root;
		}

		static GameObject CloneNode (GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
			GameObject go = new GameObject (source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
			map [source] = go;
			Transform st = source.transform, t = go.transform;
			map [st] = t;
			if (parent != null) { parent.children.Add (t); SetParentField (t, parent); }
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.gameObject = go;
				go.components.Add (copy);
				map [c] = copy;
				pairs.Add ((c, copy));
			}
			foreach (Transform child in st.children) CloneNode (child.gameObject, t, map, pairs);
			return go;
		}

		static readonly FieldInfo parentField = typeof (Transform).GetField ("parentValue", BindingFlags.NonPublic | BindingFlags.Instance);
		static void SetParentField (Transform t, Transform parent) { parentField.SetValue (t, parent); }

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			bool standIn = from.GetType ().Assembly == typeof (Engine).Assembly;
			for (Type type = from.GetType (); type != typeof (MonoBehaviour) && type != typeof (Behaviour) && type != typeof (Component); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.Attributes.HasFlag (FieldAttributes.NotSerialized) || f.IsInitOnly) continue;
					if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField> () == null) continue;
					// Objects of plain [Serializable] classes are copied by reference here, so the
					// original and the clone share them, where Unity's Instantiate gives the clone
					// its own copy. Fields that Unity does not serialize, such as a public
					// dictionary, are copied too.
					f.SetValue (to, Remap (f.GetValue (from), map));
				}
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue (o, out Object mapped) ? mapped : o;
			if (value is Array array) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++) copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType ().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list) copy.Add (Remap (item, map));
				return copy;
			}
			return value;
		}

		internal static void QueueDestroy (Object obj, float t) {
			if (!(obj is null)) destroyQueue.Add ((obj, Time.time + t));
		}

		internal static void DestroyNow (Object obj) {
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray ()) DestroyNow (child.gameObject);
				if (go.inScene && go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ()) if (mb.enabled && mb.awoken) Call (mb, "OnDisable");
				// Destroyed components get no OnDestroy here, where Unity calls it. Destroying a
				// single component below sends it no OnDisable either.
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				go.transform.parent?.children.Remove (go.transform);
				scene.Remove (go);
			} else if (obj is Component c) {
				// Destroying a Transform is ignored here without a message, where Unity logs an
				// error.
				if (c is Transform) return;
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else obj.destroyed = true;
		}

		internal static void QueueLoad (int index) { pendingScene = index; }
		internal static int SceneIndex (string name) { return scenes.FindIndex (s => s.name == name); }
		public static string SceneName (int index) { return index >= 0 && index < scenes.Count ? scenes [index].name : null; }

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, the scene's objects come and wake.</summary>
		public static void LoadScene (int index) {
			if (index < 0 || index >= scenes.Count) { Debug.LogError ("Scene " + index + " couldn't be loaded: it is not registered"); return; }
			foreach (GameObject go in scene.ToArray ()) if (go.transform.parent == null && !go.keep) DestroyNow (go);
			building = new List<GameObject> ();
			loadedLevel = index;
			Console.WriteLine ("[scene] " + scenes [index].name);
			scenes [index].build ();
			List<GameObject> made = building;
			building = null;
			Enter (made);
		}

		/// <summary>One frame: Start, Update, Start of what became active during Update, animators, triggers, LateUpdate, destroys, a queued scene load.</summary>
		public static void Step (float dt) {
			// Unlike Unity's player loop, a frame here calls no FixedUpdate. Triggers are checked
			// after Update, not in a physics step before it.
			Time.Advance (dt);
			List<GameObject> present = SceneObjects ();
			List<MonoBehaviour> live = present.SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToList ();
			StartNew (live);
			foreach (MonoBehaviour mb in live) if (Runs (mb) && mb.started) Call (mb, "Update");
			StartNew (SceneObjects ().SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToList ());
			foreach (GameObject go in SceneObjects ())
				foreach (Animator a in go.GetComponents<Animator> ()) if (a.enabled) a.Advance (Time.deltaTime);
			Triggers (present);
			foreach (MonoBehaviour mb in live) if (Runs (mb) && mb.started) Call (mb, "LateUpdate");
			foreach (var entry in destroyQueue.ToArray ())
				if (entry.at <= Time.time) { destroyQueue.Remove (entry); DestroyNow (entry.obj); }
			if (pendingScene >= 0) { int index = pendingScene; pendingScene = -1; LoadScene (index); }
		}

		static void StartNew (List<MonoBehaviour> behaviours) {
			foreach (MonoBehaviour mb in behaviours) if (Runs (mb) && !mb.started) { mb.started = true; Call (mb, "Start"); }
		}

		static bool Runs (MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.isActiveAndEnabled; }

		// Each frame an enabled trigger that starts to overlap an enabled collider tells both objects
		// (objects made during the frame take part from the next one, as Unity's physics step comes first).
		static void Triggers (List<GameObject> present) {
			// Unlike Unity, neither object needs a Rigidbody. Only OnTriggerEnter is sent;
			// OnTriggerStay and OnTriggerExit never are.
			List<Collider> colliders = new List<Collider> ();
			foreach (GameObject go in present.FindAll (g => !g.destroyed && g.activeInHierarchy)) colliders.AddRange (go.GetComponents<Collider> ().Where (c => c.enabled));
			HashSet<(int, int)> now = new HashSet<(int, int)> ();
			foreach (Collider trigger in colliders.Where (c => c.isTrigger).ToArray ()) {
				foreach (Collider other in colliders) {
					if (other == trigger || other.gameObject == trigger.gameObject || trigger.destroyed || !trigger.enabled || !Collider.Overlap (trigger, other)) continue;
					(int, int) key = (Math.Min (trigger.id, other.id), Math.Max (trigger.id, other.id));
					if (!now.Add (key) || touching.Contains (key)) continue;
					Send (trigger.gameObject, "OnTriggerEnter", other, false);
					Send (other.gameObject, "OnTriggerEnter", trigger, false);
				}
			}
			touching = now;
		}

		static MethodInfo Method (Type type, string name) {
			if (methods.TryGetValue ((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof (Component); t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name);
			return methods [(type, name)] = m;
		}

		static void Call (MonoBehaviour mb, string name) {
			MethodInfo m = Method (mb.GetType (), name);
			// The return value is dropped, so a Start written as an IEnumerator never runs its
			// body here, where Unity would run it as a coroutine.
			if (m != null && m.GetParameters ().Length == 0) Invoke (mb, m, new object[0]);
		}

		static void Invoke (Component target, MethodInfo m, object[] args) {
			try { m.Invoke (target, args); }
			catch (TargetInvocationException e) { Debug.LogException (e.InnerException); }
		}

		/// <summary>SendMessage: the method of that name on every component of the object, private ones too.</summary>
		internal static void Send (GameObject go, string methodName, object value, bool requireReceiver) {
			bool received = false;
			foreach (Component c in go.components.ToArray ()) {
				if (c.destroyed) continue;
				MethodInfo m = Method (c.GetType (), methodName);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters ();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args [i] = i == 0 ? Convert (value, ps [0]) : ps [i].HasDefaultValue ? ps [i].DefaultValue : null;
				received = true;
				Invoke (c, m, args);
			}
			if (!received && requireReceiver) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		static object Convert (object value, ParameterInfo p) {
			Type type = p.ParameterType;
			if (value is AnimationEvent e)
				value = type == typeof (string) ? e.stringParameter : type == typeof (int) ? (object)e.intParameter : type == typeof (float) ? e.floatParameter : (object)e;
			if (value == null) return p.HasDefaultValue ? p.DefaultValue : type.IsValueType ? Activator.CreateInstance (type) : null;
			if (type.IsInstanceOfType (value)) return value;
			// A value of another type is turned into text and then parsed, or looked up by name
			// for a GameObject parameter. Unity's SendMessage does neither.
			string text = value.ToString ();
			if (type == typeof (GameObject)) return GameObject.Find (text);
			if (type == typeof (float)) return float.Parse (text, System.Globalization.CultureInfo.InvariantCulture);
			return System.Convert.ChangeType (text, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public static class Time {
		public static float deltaTime, time, unscaledTime, timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		internal static void Advance (float dt) {
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
		}
		internal static void Reset () { deltaTime = time = unscaledTime = 0f; timeScale = 1f; frameCount = 0; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception e) {
			string at = (e.StackTrace ?? "").Split ('\n').FirstOrDefault ()?.Trim ();
			Console.WriteLine (e.GetType ().Name + ": " + e.Message + " " + at);
		}
		/// <summary>
		/// Both draw methods do nothing here, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color = default (Color)) {}
		public static void DrawLine (Vector3 start, Vector3 end, Color color = default (Color)) {}
	}

	public static class Application {
		static int frameRate = -1;
		public static int targetFrameRate { get { return frameRate; } set { frameRate = value; Console.WriteLine ("[frame rate] " + value); } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel (string name) {
			int index = Engine.SceneIndex (name);
			if (index < 0) Debug.LogError ("Level '" + name + "' couldn't be loaded: it is not registered");
			else Engine.QueueLoad (index);
		}
		public static void LoadLevel (int index) { Engine.QueueLoad (index); }
		/// <summary>
		/// Only a flag is set and nothing stops, where a Unity player would quit.
		/// </summary>
		public static void Quit () { Engine.quitRequested = true; }
	}

	public static class Resources {
		public static Object Load (string path) { return Engine.Prefab (path); }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) { Application.LoadLevel (sceneName); }
	}
}
