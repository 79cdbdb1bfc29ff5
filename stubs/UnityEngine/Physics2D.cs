// Engine stand-in: 2D box colliders, bodies and the physics step (moves, contacts, bounces).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		[field: SerializeField] public bool isTrigger { get; set; }

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody2D != null)
						return t.rigidbody2D;
				return null;
			}
		}

		internal bool live { get { return this && enabled && gameObject.activeInHierarchy; } }
		public bool OverlapPoint (Vector2 point) { return Contains(point); }
		internal abstract bool Contains (Vector2 point);
		internal abstract Vector2[] Corners ();
		internal abstract RaycastHit2D Cast (Vector2 start, Vector2 end);
	}

	public class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 center { get; set; }
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

		// Tests are made in the box's own space, so rotation and scale of the transform count.
		Vector2 Local (Vector2 p) { return (Vector2)transform.InverseTransformPoint(p) - center; }

		internal override bool Contains (Vector2 point)
		{
			Vector2 l = Local(point);
			return Mathf.Abs(l.x) <= size.x / 2 && Mathf.Abs(l.y) <= size.y / 2;
		}

		internal override Vector2[] Corners ()
		{
			Vector2 h = size / 2;
			return new Vector2[] {
				transform.TransformPoint(center - h), transform.TransformPoint(center + new Vector2(h.x, -h.y)),
				transform.TransformPoint(center + h), transform.TransformPoint(center + new Vector2(-h.x, h.y))
			};
		}

		internal override RaycastHit2D Cast (Vector2 start, Vector2 end)
		{
			Vector2 p = Local(start), d = Local(end) - p;
			float t0 = 0, t1 = 1;
			for (int i = 0; i < 2; i++) {
				float half = size[i] / 2;
				if (Math.Abs(d[i]) < 1e-9f) {
					if (Math.Abs(p[i]) > half)
						return default(RaycastHit2D);
					continue;
				}
				float u0 = (-half - p[i]) / d[i], u1 = (half - p[i]) / d[i];
				t0 = Math.Max(t0, Math.Min(u0, u1));
				t1 = Math.Min(t1, Math.Max(u0, u1));
			}
			if (t0 > t1)
				return default(RaycastHit2D);
			return new RaycastHit2D { collider = this, point = start + (end - start) * t0, fraction = t0, distance = (end - start).magnitude * t0 };
		}
	}

	public class Rigidbody2D : Component
	{
		[field: SerializeField] public Vector2 velocity { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float fraction, distance;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision2D
	{
		/// <summary>
		/// Only the other collider is given here; Unity's Collision2D also carries contact points
		/// and relative velocity.
		/// </summary>
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		static readonly bool[,] ignored = new bool[32, 32];
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }

		static List<Collider2D> Colliders (int layerMask)
		{
			return Host.objects.Where(g => (layerMask >> g.layer & 1) != 0).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.live).ToList();
		}

		public static int OverlapPointNonAlloc (Vector2 point, Collider2D[] results, int layerMask)
		{
			int n = 0;
			foreach (Collider2D c in Colliders(layerMask))
				if (n < results.Length && c.Contains(point))
					results[n++] = c;
			return n;
		}

		// Hits come nearest first; point is where the line enters each collider.
		public static int LinecastNonAlloc (Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask)
		{
			RaycastHit2D[] hits = Colliders(layerMask).Select(c => c.Cast(start, end)).Where(h => h.collider != null)
				.OrderBy(h => h.fraction).Take(results.Length).ToArray();
			hits.CopyTo(results, 0);
			return hits.Length;
		}

		// Moves the bodies, then reports pairs that begin (or stop) to overlap; a solid contact bounces the bodies.
		internal static void Step ()
		{
			// Bodies move by their velocity alone. This stub applies no gravity, mass or drag,
			// while a Unity Rigidbody2D falls under gravity by default.
			foreach (GameObject g in Host.objects.Where(g => g.activeInHierarchy).ToList())
				foreach (Rigidbody2D b in g.components.OfType<Rigidbody2D>())
					b.transform.position += (Vector3)(b.velocity * Time.fixedDeltaTime);
			List<Collider2D> all = Colliders(-1);
			Rigidbody2D[] body = all.Select(c => c.attachedRigidbody).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D, Vector2)>();
			for (int i = 0; i < all.Count; i++) {
				if (body[i] == null)
					continue;
				for (int j = 0; j < all.Count; j++) {
					if (ReferenceEquals(body[j], body[i]) || body[j] != null && j < i || ignored[all[i].gameObject.layer, all[j].gameObject.layer]
						|| !Overlap(all[i], all[j], out Vector2 normal))
						continue;
					now.Add((all[i], all[j]));
					if (!touching.Contains((all[i], all[j])))
						entered.Add((all[i], all[j], normal));
				}
			}
			// Only trigger pairs get an exit message here. Unity also sends OnCollisionExit2D and
			// the Stay messages of both kinds, which this stub never sends.
			foreach (var (a, b) in touching)
				if (!now.Contains((a, b)) && a.live && b.live && (a.isTrigger || b.isTrigger)) {
					Notify(a, b, "OnTriggerExit2D");
					Notify(b, a, "OnTriggerExit2D");
				}
			touching = now;
			foreach (var (a, b, normal) in entered) {
				if (a.isTrigger || b.isTrigger) {
					Notify(a, b, "OnTriggerEnter2D");
					Notify(b, a, "OnTriggerEnter2D");
				} else {
					// A solid contact reflects each body's velocity along the normal with no loss,
					// whereas Unity's default physics material has no bounciness. Unity also
					// pushes overlapping bodies apart, which this stub does not do.
					Bounce(a.attachedRigidbody, normal);
					Bounce(b.attachedRigidbody, -normal);
					Notify(a, b, "OnCollisionEnter2D");
					Notify(b, a, "OnCollisionEnter2D");
				}
			}
		}

		static void Bounce (Rigidbody2D body, Vector2 normal)
		{
			float into = body == null ? 0 : Vector2.Dot(body.velocity, normal);
			if (into > 0)
				body.velocity -= 2 * into * normal;
		}

		// The message goes to the collider's object and to its body's object.
		static void Notify (Collider2D self, Collider2D other, string message)
		{
			if (!self || !other)
				return;
			object arg = message == "OnCollisionEnter2D" ? new Collision2D { collider = other } : (object)other;
			Host.Notify(self.gameObject, message, arg);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				Host.Notify(body.gameObject, message, arg);
		}

		// Separating axis test of two boxes; normal is the axis of least penetration, from a to b.
		static bool Overlap (Collider2D a, Collider2D b, out Vector2 normal)
		{
			Vector2[] pa = a.Corners(), pb = b.Corners();
			normal = Vector2.zero;
			float best = float.MaxValue;
			foreach (Vector2[] poly in new[] { pa, pb })
				for (int i = 0; i < 2; i++) {
					Vector2 e = poly[i + 1] - poly[i], n = new Vector2(-e.y, e.x).normalized;
					if (n == Vector2.zero)
						continue;
					float depth = Math.Min(pa.Max(p => Vector2.Dot(p, n)), pb.Max(p => Vector2.Dot(p, n)))
						- Math.Max(pa.Min(p => Vector2.Dot(p, n)), pb.Min(p => Vector2.Dot(p, n)));
					if (depth <= 1e-4f)
						return false;
					if (depth < best) {
						best = depth;
						normal = n;
					}
				}
			if (Vector2.Dot(pb[0] + pb[2] - pa[0] - pa[2], normal) < 0)
				normal = -normal;
			return best < float.MaxValue;
		}
	}
}
