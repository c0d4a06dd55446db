// Stand-in for Unity's 2D physics, reduced to what the game uses: circle and box colliders (position,
// offset, radius or size, lossy scale; boxes stay axis-aligned), trigger messages each frame
// (OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D on both objects' behaviours, and on the object of
// a Rigidbody2D above a collider; colliders of one body do not meet each other), Raycast and
// BoxCast against the same shapes, and a Rigidbody2D that only keeps its body type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	public sealed class Rigidbody2D : Component
	{
		/// <summary>
		/// Only stored: no body of any type is moved or simulated here, whereas in Unity a Dynamic
		/// body is moved by gravity and forces.
		/// </summary>
		public RigidbodyType2D bodyType { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Rigidbody2D AttachedBody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		internal bool IsLive
		{
			get { return !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy; }
		}

		internal Vector2 Center
		{
			get
			{
				Vector3 p = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
				return new Vector2(p.x, p.y);
			}
		}

		// Half extents of the axis-aligned box around the shape.
		internal virtual Vector2 HalfExtents
		{
			get { return new Vector2(0f, 0f); }
		}

		internal virtual bool IsCircle
		{
			get { return false; }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
		}

		internal override Vector2 HalfExtents
		{
			get
			{
				float r = WorldRadius;
				return new Vector2(r, r);
			}
		}

		internal override bool IsCircle
		{
			get { return true; }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 HalfExtents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * s.x) * 0.5f, Math.Abs(size.y * s.y) * 0.5f);
			}
		}
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;

		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }

		public Collider2D collider
		{
			get { return m_Collider; }
		}

		public Transform transform
		{
			get { return m_Collider != null ? m_Collider.transform : null; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.m_Collider != null;
		}
	}

	public static class Physics2D
	{
		private static HashSet<Pair> s_Touching = new HashSet<Pair>();

		private struct Pair : IEquatable<Pair>
		{
			public Collider2D A;
			public Collider2D B;

			public Pair(Collider2D a, Collider2D b)
			{
				if (a.GetInstanceID() < b.GetInstanceID())
				{
					A = a;
					B = b;
				}
				else
				{
					A = b;
					B = a;
				}
			}

			public bool Equals(Pair other)
			{
				return ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B);
			}

			public override bool Equals(object obj)
			{
				return obj is Pair && Equals((Pair)obj);
			}

			public override int GetHashCode()
			{
				return A.GetInstanceID() * 486187739 + B.GetInstanceID();
			}
		}

		private static List<Collider2D> LiveColliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Object o in EngineLoop.FindObjects(typeof(Collider2D), true))
			{
				Collider2D c = (Collider2D)o;
				if (c.IsLive)
					list.Add(c);
			}
			return list;
		}

		// Each frame: pairs that touch now and did not (Enter), still touch (Stay), touched and no longer
		// do, or lost a collider (Exit). At least one collider of a pair must be a trigger.
		internal static void CheckTriggers()
		{
			List<Collider2D> colliders = LiveColliders();
			int n = colliders.Count;
			float[] minX = new float[n];
			float[] maxX = new float[n];
			Vector2[] centers = new Vector2[n];
			Vector2[] halves = new Vector2[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
			{
				centers[i] = colliders[i].Center;
				halves[i] = colliders[i].HalfExtents;
				minX[i] = centers[i].x - halves[i].x;
				maxX[i] = centers[i].x + halves[i].x;
				order[i] = i;
			}
			Array.Sort(order, (a, b) => minX[a].CompareTo(minX[b]));
			HashSet<Pair> now = new HashSet<Pair>();
			for (int oi = 0; oi < n; oi++)
			{
				int i = order[oi];
				Collider2D a = colliders[i];
				for (int oj = oi + 1; oj < n; oj++)
				{
					int j = order[oj];
					if (minX[j] > maxX[i])
						break;
					Collider2D b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (a.gameObject == b.gameObject)
						continue;
					if (Math.Abs(centers[i].y - centers[j].y) > halves[i].y + halves[j].y)
						continue;
					if (!Touch(a, centers[i], halves[i], b, centers[j], halves[j]))
						continue;
					if (IgnoresLayers(a.gameObject.layer, b.gameObject.layer))
						continue;
					// A pair needs no Rigidbody2D to meet here, while Unity sends trigger messages
					// only when at least one of the two colliders has a Rigidbody2D.
					Rigidbody2D body = a.AttachedBody;
					if (body != null && body == b.AttachedBody)
						continue;
					now.Add(new Pair(a, b));
				}
			}
			HashSet<Pair> before = s_Touching;
			s_Touching = now;
			foreach (Pair p in now)
			{
				string message = before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(p.A, p.B, message);
				Send(p.B, p.A, message);
			}
			foreach (Pair p in before)
			{
				if (now.Contains(p))
					continue;
				Send(p.A, p.B, "OnTriggerExit2D");
				Send(p.B, p.A, "OnTriggerExit2D");
			}
		}

		// The project's layer collision matrix (Unity keeps it in its physics settings): the pairs of
		// layers listed in Resources/Physics2DSettings.json never touch.
		private static HashSet<int> s_Ignored;

		private static bool IgnoresLayers(int a, int b)
		{
			if (s_Ignored == null)
			{
				s_Ignored = new HashSet<int>();
				string file = System.IO.Path.Combine(Resources.Root, "Physics2DSettings.json");
				if (System.IO.File.Exists(file))
				{
					using (var doc = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(file)))
					{
						foreach (var pair in doc.RootElement.GetProperty("ignoreLayerCollisions").EnumerateArray())
						{
							int x = pair[0].GetInt32(), y = pair[1].GetInt32();
							s_Ignored.Add(x * 32 + y);
							s_Ignored.Add(y * 32 + x);
						}
					}
				}
			}
			return s_Ignored.Contains(a * 32 + b);
		}

		private static void Send(Collider2D to, Collider2D other, string message)
		{
			if (to.m_Destroyed || to.gameObject.m_Destroyed)
				return;
			// A collider switched off by an earlier message of this frame touches nothing more.
			if (message != "OnTriggerExit2D" && (!to.IsLive || !other.IsLive))
				return;
			Message.SendToObject(to.gameObject, message, new object[] { other });
			Rigidbody2D body = to.AttachedBody;
			if (body != null && body.gameObject != to.gameObject)
				Message.SendToObject(body.gameObject, message, new object[] { other });
		}

		internal static void ResetAll()
		{
			s_Touching = new HashSet<Pair>();
		}

		private static bool Touch(Collider2D a, Vector2 ca, Vector2 ha, Collider2D b, Vector2 cb, Vector2 hb)
		{
			if (a.IsCircle && b.IsCircle)
			{
				float r = ha.x + hb.x;
				float dx = ca.x - cb.x, dy = ca.y - cb.y;
				return dx * dx + dy * dy <= r * r;
			}
			if (a.IsCircle)
				return CircleBox(ca, ha.x, cb, hb);
			if (b.IsCircle)
				return CircleBox(cb, hb.x, ca, ha);
			return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
		}

		private static bool CircleBox(Vector2 c, float r, Vector2 bc, Vector2 bh)
		{
			float nx = Math.Max(bc.x - bh.x, Math.Min(c.x, bc.x + bh.x));
			float ny = Math.Max(bc.y - bh.y, Math.Min(c.y, bc.y + bh.y));
			float dx = c.x - nx, dy = c.y - ny;
			return dx * dx + dy * dy <= r * r;
		}

		// ---- queries ----

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, new Vector2(0f, 0f), direction, distance, layerMask);
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			// The angle argument is ignored, so the cast box always stays axis-aligned, whereas
			// Unity turns the box by angle degrees.
			return Cast(origin, new Vector2(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f), direction, distance, layerMask);
		}

		// The nearest collider met by a point or box moved from origin along direction; one that already
		// holds the origin is met at distance 0.
		private static RaycastHit2D Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector2 cc = c.Center;
				Vector2 ch = c.HalfExtents;
				float t;
				// A box cast meets a circle as its bounding square (radius plus the box's half
				// size on each axis), so it can hit near the square's corners where Unity's round
				// shape would be missed.
				if (c.IsCircle && half.x == 0f && half.y == 0f)
					t = RayCircle(origin, dir, cc, ch.x);
				else
					t = RayBox(origin, dir, cc, new Vector2(ch.x + half.x, ch.y + half.y));
				if (t < 0f || t > distance || t >= bestT)
					continue;
				bestT = t;
				best.m_Collider = c;
				best.distance = t;
				best.point = new Vector2(origin.x + dir.x * t, origin.y + dir.y * t);
			}
			return best;
		}

		private static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
		{
			float fx = o.x - c.x, fy = o.y - c.y;
			float cc = fx * fx + fy * fy - r * r;
			if (cc <= 0f)
				return 0f;
			float b = fx * d.x + fy * d.y;
			float disc = b * b - cc;
			if (disc < 0f)
				return -1f;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0f ? t : -1f;
		}

		private static float RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			if (!Slab(o.x, d.x, c.x - h.x, c.x + h.x, ref tmin, ref tmax))
				return -1f;
			if (!Slab(o.y, d.y, c.y - h.y, c.y + h.y, ref tmin, ref tmax))
				return -1f;
			return tmin;
		}

		private static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-8f)
				return o >= min && o <= max;
			float t1 = (min - o) / d;
			float t2 = (max - o) / d;
			if (t1 > t2)
			{
				float tmp = t1;
				t1 = t2;
				t2 = tmp;
			}
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}
	}
}
