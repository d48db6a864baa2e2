// Stand-in for Unity's sample assets' cross-platform input: virtual axes and buttons that the
// on-screen controls set. A button's down or up reads true on the one frame after it was set.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly Dictionary<string, int> downFrames = new Dictionary<string, int> (), upFrames = new Dictionary<string, int> ();

		public static void Reset () { axes.Clear (); downFrames.Clear (); upFrames.Clear (); }
		public static float GetAxis (string name) { return axes.TryGetValue (name, out float v) ? v : 0f; }
		public static void SetAxis (string name, float value) { axes [name] = value; }
		public static bool GetButtonDown (string name) { return downFrames.TryGetValue (name, out int f) && f == Time.frameCount - 1; }
		public static bool GetButtonUp (string name) { return upFrames.TryGetValue (name, out int f) && f == Time.frameCount - 1; }
		public static void SetButtonDown (string name) { downFrames [name] = Time.frameCount; }
		public static void SetButtonUp (string name) { upFrames [name] = Time.frameCount; }
	}
}
