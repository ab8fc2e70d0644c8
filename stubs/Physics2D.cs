// Stand-in for the Unity engine: a plain 2D physics of bodies, circle and box colliders, floors,
// trigger messages and ray casts, and the sphere triggers of the 3D physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		public float drag;
		/// <summary>A body that doesn't rotate: on a floor, friction stops it.</summary>
		public bool fixedAngle;
		internal Vector2 force;

		/// <summary>The force acts over the next fixed step.</summary>
		public void AddForce(Vector2 force) { this.force += force; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody { get { return Physics2D.BodyOf(this); } }
		internal virtual float Radius { get { return 0; } }
		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 HalfSize { get { return size / 2; } }
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>Each layer name gets a number of its own, the first new one 8.</summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.ContainsKey(layerName)) layers[layerName] = layers.Count + 7;
			return layers[layerName];
		}
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<Tuple<Behaviour, Behaviour>> contacts = new HashSet<Tuple<Behaviour, Behaviour>>();
		static HashSet<Tuple<Collider2D, Collider2D>> ignored = new HashSet<Tuple<Collider2D, Collider2D>>();

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			ignored.Add(Tuple.Create(collider1, collider2));
			ignored.Add(Tuple.Create(collider2, collider1));
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			Vector2 line = end - start;
			return Cast(start, line, line.magnitude, layerMask).FirstOrDefault();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			return Cast(origin, direction, distance, ~0);
		}

		internal static void Reset()
		{
			contacts.Clear();
			ignored.Clear();
		}

		internal static Rigidbody2D BodyOf(Behaviour collider)
		{
			for (Transform t = collider.transform; t != null; t = t.parent)
			{
				Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
				if (body != null) return body;
			}
			return null;
		}

		static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction / direction.magnitude;
			List<KeyValuePair<float, RaycastHit2D>> hits = new List<KeyValuePair<float, RaycastHit2D>>();
			foreach (Collider2D c in Colliders<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float t;
				if (Raycast(origin, d, distance, c.transform.position, c.Radius, c.HalfSize, out t))
				{
					hits.Add(new KeyValuePair<float, RaycastHit2D>(t, new RaycastHit2D { collider = c, point = origin + d * t }));
				}
			}
			return hits.OrderBy(h => h.Key).Select(h => h.Value).ToArray();
		}

		static bool Raycast(Vector2 o, Vector2 d, float length, Vector2 c, float r, Vector2 h, out float t)
		{
			t = 0;
			if (r > 0)
			{
				Vector2 m = o - c;
				float b = m.x * d.x + m.y * d.y, cc = m.x * m.x + m.y * m.y - r * r;
				if (cc <= 0) return true;
				float disc = b * b - cc;
				if (disc < 0 || b > 0) return false;
				t = -b - (float)Math.Sqrt(disc);
				return t <= length;
			}
			float tMax = length;
			float[] origin = { o.x, o.y }, dir = { d.x, d.y }, centre = { c.x, c.y }, half = { h.x, h.y };
			for (int axis = 0; axis < 2; axis++)
			{
				if (Math.Abs(dir[axis]) < 1e-9f)
				{
					if (Math.Abs(origin[axis] - centre[axis]) > half[axis]) return false;
					continue;
				}
				float t1 = (centre[axis] - half[axis] - origin[axis]) / dir[axis], t2 = (centre[axis] + half[axis] - origin[axis]) / dir[axis];
				t = Math.Max(t, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			return t <= tMax;
		}

		/// <summary>Shapes overlap when their boxes, grown by their radii, meet.</summary>
		static bool Overlap(Vector2 c1, float r1, Vector2 h1, Vector2 c2, float r2, Vector2 h2)
		{
			float dx = Math.Max(0, Math.Abs(c1.x - c2.x) - h1.x - h2.x), dy = Math.Max(0, Math.Abs(c1.y - c2.y) - h1.y - h2.y);
			return (dx == 0 && dy == 0) || dx * dx + dy * dy < (r1 + r2) * (r1 + r2);
		}

		static List<T> Colliders<T>() where T : Behaviour
		{
			return Engine.Live().SelectMany(o => o.GetComponents<T>()).Where(c => c.enabled).ToList();
		}

		/// <summary>Moves the bodies, rests them on floors (a body that doesn't rotate loses speed there by
		/// friction), then sends the trigger messages.</summary>
		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Colliders<Collider2D>();
			foreach (Rigidbody2D body in Engine.Live().SelectMany(o => o.GetComponents<Rigidbody2D>()))
			{
				body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
				body.velocity = body.velocity / (1 + body.drag * dt);
				body.force = Vector2.zero;
				Vector2 move = body.velocity * dt;
				body.transform.position += (Vector3)move;
				bool resting = false;
				foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && BodyOf(c) == body))
				{
					foreach (Collider2D floor in colliders.Where(c => !c.isTrigger && BodyOf(c) == null && !ignored.Contains(Tuple.Create(solid, c))))
					{
						Vector2 at = solid.transform.position, floorAt = floor.transform.position;
						float top = floorAt.y + floor.HalfSize.y + floor.Radius, bottom = at.y - solid.HalfSize.y - solid.Radius;
						if ((at.y > top || bottom - move.y >= top) && Overlap(at, solid.Radius, solid.HalfSize, floorAt, floor.Radius, floor.HalfSize))
						{
							body.transform.position += new Vector3(0, top - bottom, 0);
							if (body.velocity.y < 0) body.velocity = new Vector2(body.velocity.x, 0);
							resting = true;
						}
					}
				}
				if (resting && body.fixedAngle)
				{
					float speed = Math.Max(0, Math.Abs(body.velocity.x) - 0.4f * 9.81f * body.gravityScale * dt);
					body.velocity = new Vector2(Math.Sign(body.velocity.x) * speed, body.velocity.y);
				}
			}
			HashSet<Tuple<Behaviour, Behaviour>> now = new HashSet<Tuple<Behaviour, Behaviour>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && !ignored.Contains(Tuple.Create(a, b))
						&& Overlap(a.transform.position, a.Radius, a.HalfSize, b.transform.position, b.Radius, b.HalfSize)) Touch(now, a, b);
				}
			}
			List<SphereCollider> spheres = Colliders<SphereCollider>();
			for (int i = 0; i < spheres.Count; i++)
			{
				for (int j = i + 1; j < spheres.Count; j++)
				{
					SphereCollider a = spheres[i], b = spheres[j];
					if ((a.isTrigger || b.isTrigger) && Overlap(a.transform.position, a.radius, Vector2.zero, b.transform.position, b.radius, Vector2.zero)) Touch(now, a, b);
				}
			}
			foreach (Tuple<Behaviour, Behaviour> pair in contacts.Where(p => !now.Contains(p)))
			{
				if (!pair.Item1.destroyed && !pair.Item2.destroyed) Send("Exit", pair.Item1, pair.Item2);
			}
			contacts = now;
		}

		/// <summary>A pair with a body between them touches: Enter the first time, Stay after.</summary>
		static void Touch(HashSet<Tuple<Behaviour, Behaviour>> now, Behaviour a, Behaviour b)
		{
			Rigidbody2D bodyA = BodyOf(a), bodyB = BodyOf(b);
			if ((bodyA == null && bodyB == null) || bodyA == bodyB) return;
			Tuple<Behaviour, Behaviour> pair = Tuple.Create(a, b);
			now.Add(pair);
			Send(contacts.Contains(pair) ? "Stay" : "Enter", a, b);
		}

		static void Send(string phase, Behaviour a, Behaviour b)
		{
			string message = "OnTrigger" + phase + (a is Collider2D ? "2D" : "");
			Deliver(a, message, b);
			Deliver(b, message, a);
		}

		/// <summary>The collider's object gets the message, and its body's object too where that is another.</summary>
		static void Deliver(Behaviour to, string message, Behaviour other)
		{
			to.gameObject.SendMessage(message, other);
			Rigidbody2D body = BodyOf(to);
			if (body != null && body.gameObject != to.gameObject) body.gameObject.SendMessage(message, other);
		}
	}
}
