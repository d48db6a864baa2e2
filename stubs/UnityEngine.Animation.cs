// Stand-in for Unity (UnityEngine): an Animator that plays the clips the start gives it and sends
// their events. States follow the scripts' naming: from Idle a true bool P starts clip P_1 (or a
// clip named P, once); P_n ends into P_n_end, then P_n+1 or P_final while P holds, else Idle.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AnimationEvent {
		public string functionName;
		public float time;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
	}

	public class AnimationClip : Object {
		public float length = 1f;
		public List<AnimationEvent> events = new List<AnimationEvent> ();
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName (string name) { return state == name; }
	}

	public class Animator : Behaviour {
		public List<AnimationClip> clips = new List<AnimationClip> ();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float> ();
		[NonSerialized] AnimationClip current;
		[NonSerialized] string chain;
		[NonSerialized] float time;

		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool v) && v; }
		public void SetFloat (string name, float value) { floats [name] = value; }
		public void ResetTrigger (string name) {}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			return new AnimatorStateInfo { state = current == null ? "Idle" : current.name };
		}

		AnimationClip Clip (string name) { return clips.Find (c => c.name == name); }

		internal void Advance (float dt) {
			if (current == null) {
				foreach (AnimationClip clip in clips) {
					string p = clip.name.EndsWith ("_1") ? clip.name.Substring (0, clip.name.Length - 2) : null;
					if (p != null && GetBool (p)) { chain = p; Enter (clip); break; }
					if (GetBool (clip.name)) { chain = null; Enter (clip); break; }
				}
				if (current == null) return;
			} else if (chain != null && !GetBool (chain)) { current = null; return; }
			AnimationClip playing = current;
			float from = time;
			time += dt;
			bool ended = time >= playing.length;
			Fire (playing, e => e.time > from && (e.time <= time || ended));
			if (ended && current == playing) Enter (chain == null ? null : Next (playing.name.Substring (chain.Length + 1)));
		}

		// A state's events at time 0 are sent as it begins.
		void Enter (AnimationClip clip) {
			current = clip;
			time = 0f;
			if (clip != null) Fire (clip, e => e.time <= 0f);
		}

		void Fire (AnimationClip clip, Predicate<AnimationEvent> due) {
			foreach (AnimationEvent e in clip.events.ToArray ()) if (due (e)) Engine.Send (gameObject, e.functionName, e, true);
		}

		AnimationClip Next (string step) {
			if (step == "final") return null;
			bool end = step.EndsWith ("_end");
			int n = int.Parse (end ? step.Substring (0, step.Length - 4) : step);
			if (!end && Clip (chain + "_" + n + "_end") != null) return Clip (chain + "_" + n + "_end");
			if (!GetBool (chain)) return null;
			return Clip (chain + "_" + (n + 1)) ?? Clip (chain + "_final");
		}
	}
}
