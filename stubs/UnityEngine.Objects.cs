// Stand-in for Unity (UnityEngine): objects, game objects, components and transforms.
// Plain C#, only what the game's scripts and the start call, each doing what Unity does with it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	/// <summary>
	/// The constructor ignores its type, and AddComponent in this stub never adds the required
	/// component, as Unity does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent (Type type) {} }

	public class Object {
		string objectName = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = Engine.NextId ();

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode () { return RuntimeHelpers.GetHashCode (this); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		/// <summary>
		/// Only a GameObject or a Component can be cloned here: any other Object fails the cast to
		/// GameObject, while Unity also instantiates assets such as materials.
		/// </summary>
		public static Object Instantiate (Object original) {
			if (original == null) throw new ArgumentException ("The Object you want to instantiate is null.");
			Component component = original as Component;
			GameObject clone = Engine.Clone (component != null ? component.gameObject : (GameObject)original);
			return component != null ? clone.GetComponent (component.GetType ()) : clone;
		}
		public static void Destroy (Object obj, float t = 0f) { Engine.QueueDestroy (obj, t); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		/// <summary>
		/// Unity acts only on root objects and warns about any other; this stub instead marks the
		/// root of whatever object it is given to be kept.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfValue = true, inScene, keep;
		/// <summary>
		/// Any string is accepted here; Unity throws when a tag that is not defined in the project
		/// is assigned or searched for.
		/// </summary>
		public string tag = "Untagged";

		public GameObject (string name = "New Game Object") {
			this.name = name;
			Transform t = new Transform ();
			t.gameObject = this;
			components.Add (t);
			Engine.Created (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Collider collider { get { return GetComponent<Collider> (); } }

		public void SetActive (bool value) { Engine.SetActive (this, value); }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			Engine.Attached (c);
			return c;
		}
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}
		public T[] GetComponents<T> () {
			List<T> found = new List<T> ();
			foreach (Component c in components) if (!c.destroyed && c is T t) found.Add (t);
			return found.ToArray ();
		}
		public void SendMessage (string methodName, object value = null) { Engine.Send (this, methodName, value, true); }

		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.SceneObjects ()) if (go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag (string tag) {
			GameObject[] all = FindGameObjectsWithTag (tag);
			return all.Length > 0 ? all [0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.SceneObjects ().FindAll (go => go.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		[NonSerialized] public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return gameObject.GetComponent<Collider> (); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer> (); } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		/// <summary>
		/// Inactive parents are searched too, unlike Unity's default, which skips inactive game
		/// objects.
		/// </summary>
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) return found;
			}
			return default (T);
		}
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
	}

	public class Behaviour : Component {
		bool enabledValue = true;
		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && gameObject.inScene && gameObject.activeInHierarchy) Engine.Toggle (mb, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent {
			get { return parentValue; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentValue?.children.Remove (this);
				parentValue = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		/// <summary>
		/// Parent scale is ignored here; in Unity a parent's scale also stretches the child's local
		/// offset in world space.
		/// </summary>
		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.position + parentValue.rotation * localPosition; }
			set { localPosition = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * (value - parentValue.position); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public void Translate (Vector3 translation) { position += rotation * translation; }
	}
}
