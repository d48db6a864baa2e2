// Stand-in for Unity (UnityEngine): plain physics. Colliders are boxes in world space (a sphere
// or a capsule by its enclosing box); CharacterController moves and lands on colliders below it.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		internal virtual void Box (out Vector3 min, out Vector3 max) { min = max = transform.position; }

		internal static bool Overlap (Collider a, Collider b) {
			a.Box (out Vector3 amin, out Vector3 amax);
			b.Box (out Vector3 bmin, out Vector3 bmax);
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Boxes stay axis-aligned whatever the rotation, unlike Unity colliders, which turn with
		/// their transform.
		/// </summary>
		internal override void Box (out Vector3 min, out Vector3 max) {
			Vector3 s = transform.localScale, half = new Vector3 (size.x * s.x, size.y * s.y, size.z * s.z) / 2f;
			min = transform.position + center - half;
			max = transform.position + center + half;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override void Box (out Vector3 min, out Vector3 max) {
			Vector3 r = Vector3.one * radius * transform.localScale.x;
			min = transform.position + center - r;
			max = transform.position + center + r;
		}
	}

	/// <summary>A capsule 2 high, radius 0.5, from its position up.</summary>
	public class CharacterController : Collider {
		public float height = 2f, radius = 0.5f;
		[NonSerialized] public bool isGrounded;

		/// <summary>
		/// Unity's default center of zero puts the capsule around the position; here it starts at
		/// the position and goes up.
		/// </summary>
		internal override void Box (out Vector3 min, out Vector3 max) {
			Vector3 p = transform.position;
			min = new Vector3 (p.x - radius, p.y, p.z - radius);
			max = new Vector3 (p.x + radius, p.y + height, p.z + radius);
		}

		/// <summary>
		/// Only landing on a surface while moving down is handled: sideways motion passes through
		/// colliders, whereas Unity's controller stops and slides along them.
		/// </summary>
		public void Move (Vector3 motion) {
			Vector3 from = transform.position, to = from + motion;
			isGrounded = false;
			if (motion.y <= 0f) {
				foreach (GameObject go in Engine.SceneObjects ()) {
					foreach (Collider c in go.GetComponents<Collider> ()) {
						if (!c.enabled || c.isTrigger || c is CharacterController) continue;
						c.Box (out Vector3 min, out Vector3 max);
						bool above = to.x + radius > min.x && to.x - radius < max.x && to.z + radius > min.z && to.z - radius < max.z;
						if (above && from.y >= max.y - 0.001f && to.y <= max.y) { to.y = max.y; isGrounded = true; }
					}
				}
			}
			transform.position = to;
		}
	}

	public struct RaycastHit {
		public float distance;
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		/// <summary>The nearest enabled collider along the ray that does not hold its origin.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (GameObject go in Engine.SceneObjects ()) {
				foreach (Collider c in go.GetComponents<Collider> ()) {
					if (!c.enabled) continue;
					c.Box (out Vector3 min, out Vector3 max);
					float near = 0f, far = float.MaxValue;
					bool inside = true;
					for (int axis = 0; axis < 3; axis++) {
						float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
						float dir = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
						float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
						inside &= o >= lo && o <= hi;
						if (Math.Abs (dir) < 1E-06f) { if (o < lo || o > hi) far = -1f; continue; }
						float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
						near = Math.Max (near, Math.Min (t1, t2));
						far = Math.Min (far, Math.Max (t1, t2));
					}
					if (inside || near > far || near >= hit.distance) continue;
					hit = new RaycastHit { distance = near, point = origin + d * near, collider = c };
				}
			}
			return hit.collider != null;
		}
	}
}
