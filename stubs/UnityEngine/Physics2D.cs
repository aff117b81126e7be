// Stand-in for Unity's 2D physics, only as much as lets the code run: each fixed step a non-kinematic,
// awake Rigidbody2D on an active object moves its transform by its velocity, gravity (Physics2D.gravity
// times gravityScale), forces and drag. Colliders are axis-aligned boxes from the transform's position
// and scale (rotation ignored); queries test those boxes. No collision response, no OnCollision/OnTrigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public sealed class Rigidbody2D : Component
	{
		Vector2 v, force;
		float torque;
		Vector2? moveTo;
		bool sleeping;

		public Vector2 velocity { get { return v; } set { v = value; sleeping = false; } }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		/// <summary>Degrees about z, read from and written to the transform.</summary>
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) v += f / mass; else force += f; sleeping = false; }
		/// <summary>The body's inertia is taken as its mass.</summary>
		public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force) { if (mode == ForceMode2D.Impulse) angularVelocity += t / mass * Mathf.Rad2Deg; else torque += t; sleeping = false; }

		internal void Step(float dt)
		{
			Vector3 p = transform.position;
			if (moveTo.HasValue) { transform.position = new Vector3(moveTo.Value.x, moveTo.Value.y, p.z); moveTo = null; }
			if (isKinematic || sleeping) { force = Vector2.zero; torque = 0; return; }
			v = (v + (Physics2D.gravity * gravityScale + force / mass) * dt) / (1 + drag * dt);
			angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
			force = Vector2.zero; torque = 0;
			transform.position += (Vector3)(v * dt);
			if (angularVelocity != 0) rotation += angularVelocity * dt;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		internal virtual Vector2 localSize { get { return Vector2.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, p = transform.position;
				Vector2 size = localSize;
				return new Bounds(p + Vector3.Scale(offset, s), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 localSize { get { return size; } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public static class Physics2D
	{
		static readonly Vector2 defaultGravity = new Vector2(0, -9.81f);
		public static Vector2 gravity { get; set; } = defaultGravity;
		static Physics2D() { Engine.Cleared += () => gravity = defaultGravity; }

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Engine.FindObjects(typeof(Rigidbody2D), false)) rb.Step(dt);
		}

		/// <summary>Enabled colliders on active objects whose layer is in the mask.</summary>
		internal static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return Engine.FindObjects(typeof(Collider2D), false).Cast<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			Vector2 lo = Vector2.Min(pointA, pointB), hi = Vector2.Max(pointA, pointB);
			return Colliders(layerMask).Where(c => { Bounds b = c.bounds; return b.min.x <= hi.x && b.max.x >= lo.x && b.min.y <= hi.y && b.max.y >= lo.y; }).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			return Colliders(layerMask).Where(c =>
			{
				Bounds b = c.bounds;
				Vector2 nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
				return (nearest - point).sqrMagnitude <= radius * radius;
			}).ToArray();
		}
	}
}
