// Stand-in for the Unity engine's 2D physics: box and circle colliders (rotation ignored), queries, bodies moved by velocity and gravity, trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Collider : Component { }

	public class Collision2D { }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		[NonSerialized] internal Bounds last;
		[NonSerialized] internal bool seen;

		internal abstract Vector2 Extents(Vector3 scale);
		internal virtual bool round { get { return false; } }

		public Bounds bounds
		{
			get
			{
				Vector3 p = transform.position, s = transform.lossyScale;
				Vector2 e = Extents(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(e.x * 2, e.y * 2, 0));
			}
		}

		// Distance along the unit direction d to where the ray from o enters the collider: 0 when o is
		// inside (the engine's default, queries start in colliders), negative for a miss.
		internal float Enter(Vector2 o, Vector2 d)
		{
			Bounds b = bounds;
			Vector2 c = b.center;
			if (round)
			{
				float r = b.extents.x, mx = o.x - c.x, my = o.y - c.y, along = mx * d.x + my * d.y, off = mx * mx + my * my - r * r;
				if (off < 0) return 0;
				if (along > 0 || along * along < off) return -1;
				return -along - (float)Math.Sqrt(along * along - off);
			}
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] lo = { b.min.x, b.min.y }, hi = { b.max.x, b.max.y }, from = { o.x, o.y }, dir = { d.x, d.y };
			for (int i = 0; i < 2; i++)
			{
				if (dir[i] == 0)
				{
					if (from[i] <= lo[i] || from[i] >= hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - from[i]) / dir[i], t2 = (hi[i] - from[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return far <= 0 || near > far ? -1 : Math.Max(near, 0);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Extents(Vector3 s) { return new Vector2(size.x * s.x / 2, size.y * s.y / 2); }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool round { get { return true; } }
		internal override Vector2 Extents(Vector3 s) { float r = radius * Math.Max(s.x, s.y); return new Vector2(r, r); }
	}

	// Mass is the engine's default of 1; torque is not simulated.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			velocity += force * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// Colliders that take part: enabled, on an object active in the scene, on a layer in the mask.
		static IEnumerable<Collider2D> Live(int layerMask)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (Component c in go.components)
						if (c is Collider2D col && col.enabled && !col.destroyed) yield return col;
		}

		// Box against box, box against circle, circle against circle; touching edges do not overlap.
		static bool Overlap(Vector2 ca, Vector2 ea, bool roundA, Vector2 cb, Vector2 eb, bool roundB)
		{
			if (roundA && !roundB) return Overlap(cb, eb, false, ca, ea, true);
			float dx = Math.Abs(ca.x - cb.x), dy = Math.Abs(ca.y - cb.y);
			if (roundA) return dx * dx + dy * dy < (ea.x + eb.x) * (ea.x + eb.x);
			if (!roundB) return dx < ea.x + eb.x && dy < ea.y + eb.y;
			dx = Math.Max(dx - ea.x, 0);
			dy = Math.Max(dy - ea.y, 0);
			return dx * dx + dy * dy < eb.x * eb.x;
		}

		static bool Overlap(Collider2D col, Vector2 centre, Vector2 extents, bool round)
		{
			Bounds b = col.bounds;
			return Overlap(b.center, b.extents, col.round, centre, extents, round);
		}

		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			Vector2 centre = (pointA + pointB) * 0.5f, extents = new Vector2(Math.Abs(pointA.x - pointB.x) / 2, Math.Abs(pointA.y - pointB.y) / 2);
			return Live(layerMask).FirstOrDefault(col => Overlap(col, centre, extents, false));
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			return Live(layerMask).Where(col => Overlap(col, point, new Vector2(radius, radius), true)).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			RaycastHit2D hit = new RaycastHit2D();
			if (length == 0) return hit;
			Vector2 d = direction * (1 / length);
			foreach (Collider2D col in Live(layerMask))
			{
				float t = col.Enter(origin, d);
				if (t >= 0 && t <= distance && (!hit || t < hit.distance))
					hit = new RaycastHit2D { collider = col, point = origin + d * t, distance = t };
			}
			return hit;
		}

		// One fixed step: bodies fall and move, then each pair with a trigger that starts to overlap,
		// one of them having a body or having moved since the last step, gets OnTriggerEnter2D.
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody2D rb in go.components.OfType<Rigidbody2D>())
					{
						rb.velocity += gravity * (rb.gravityScale * dt);
						go.transform.position += (Vector3)(rb.velocity * dt);
					}

			List<Collider2D> cols = Live(~0).ToList();
			var moving = new HashSet<Collider2D>();
			foreach (Collider2D col in cols)
			{
				Bounds b = col.bounds;
				if (!col.seen || !b.center.Equals(col.last.center) || !b.extents.Equals(col.last.extents) || col.GetComponent<Rigidbody2D>() != null)
					moving.Add(col);
				col.last = b;
				col.seen = true;
			}

			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					Bounds bb = b.bounds;
					if (!Overlap(a, bb.center, bb.extents, b.round)) continue;
					now.Add((a, b));
					now.Add((b, a));
					if (!touching.Contains((a, b)) && (moving.Contains(a) || moving.Contains(b))) entered.Add((a, b));
				}
			touching = now;

			foreach (var (a, b) in entered)
			{
				Tell(a, b);
				Tell(b, a);
			}
		}

		// The engine sends trigger messages to every script on the object, disabled ones too.
		static void Tell(Collider2D self, Collider2D other)
		{
			if (!self.destroyed && self.gameObject.activeInHierarchy) Engine.SendAll(self.gameObject, "OnTriggerEnter2D", other);
		}
	}
}
