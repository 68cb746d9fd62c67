// Stand-in for the engine's physics: 2D and 3D box colliders in world space (rotation left out of their
// extents), trigger messages when two active colliders start or stop overlapping in a physics step,
// Physics.Raycast and Physics2D.LinecastAll.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		internal virtual Vector3 center3 { get { return Vector3.zero; } }
		internal virtual Vector3 size3 { get { return Vector3.zero; } }

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center3), s = Vector3.Scale(size3, transform.lossyScale) / 2;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			min = c - s;
			max = c + s;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 center3 { get { return center; } }
		internal override Vector3 size3 { get { return size; } }
	}

	public class Collider2D : Collider { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
		internal override Vector3 center3 { get { return offset; } }
		internal override Vector3 size3 { get { return new Vector3(size.x, size.y, 0); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		static List<Collider> Active()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects())
				foreach (Component c in go.components)
					if (c is Collider col && col.isOn) list.Add(col);
			return list;
		}

		static bool Overlap(Collider a, Collider b)
		{
			a.Bounds(out Vector3 amin, out Vector3 amax);
			b.Bounds(out Vector3 bmin, out Vector3 bmax);
			bool flat = a is Collider2D;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y
				&& (flat || amin.z <= bmax.z && bmin.z <= amax.z);
		}

		// One physics step: the trigger messages of the pairs that began or stopped overlapping.
		internal static void Step()
		{
			// Any two overlapping active colliders of the same kind get trigger messages here,
			// with no trigger flag or Rigidbody required as in Unity, and no OnTriggerStay is ever
			// sent.
			List<Collider> all = Active();
			var now = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((a is Collider2D) != (b is Collider2D) || !Overlap(a, b)) continue;
					var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					now.Add(pair);
					if (!overlaps.Contains(pair)) entered.Add(pair);
				}
			var exited = new List<(Collider, Collider)>();
			foreach (var pair in overlaps)
				if (!now.Contains(pair)) exited.Add(pair);
			overlaps.Clear();
			overlaps.UnionWith(now);
			foreach (var (a, b) in entered)
			{
				string message = a is Collider2D ? "OnTriggerEnter2D" : "OnTriggerEnter";
				Send(a, b, message);
				Send(b, a, message);
			}
			foreach (var (a, b) in exited)
			{
				// Exits of 2D pairs send nothing here, where Unity sends OnTriggerExit2D.
				if (a is Collider2D) continue;
				Send(a, b, "OnTriggerExit");
				Send(b, a, "OnTriggerExit");
			}
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (to && other && to.gameObject.activeInHierarchy) Engine.SendToScripts(to.gameObject, message, other);
		}

		// Where the line from origin along direction enters the box, or -1.
		internal static float Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, bool flat)
		{
			float tmin = 0, tmax = float.MaxValue;
			for (int axis = 0; axis < (flat ? 2 : 3); axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return -1;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return -1;
			}
			return tmin;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Active())
			{
				if (c is Collider2D) continue;
				c.Bounds(out Vector3 min, out Vector3 max);
				// Because tmin starts at 0, a ray whose origin lies inside a box hits it at
				// distance 0, whereas Unity's Raycast does not detect colliders that contain the
				// origin.
				float t = Enter(ray.origin, ray.direction, min, max, false);
				if (t < 0 || t >= best) continue;
				best = t;
				hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
			}
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
		{
			var hits = new List<(float, RaycastHit2D)>();
			Vector2 d = end - start;
			foreach (GameObject go in Engine.AllObjects())
				foreach (Component c in go.components)
				{
					if (!(c is Collider2D col) || !col.isOn) continue;
					col.Bounds(out Vector3 min, out Vector3 max);
					float t = Physics.Enter(start, d, min, max, true);
					if (t < 0 || t > 1) continue;
					hits.Add((t, new RaycastHit2D { collider = col, point = start + d * t }));
				}
			hits.Sort((a, b) => a.Item1.CompareTo(b.Item1));
			return hits.ConvertAll(h => h.Item2).ToArray();
		}
	}
}
