// The stage's ground as Unity's 2D physics would meet it (the physics stand-in has no collision response
// and sends no contact messages): a falling body on the asked layers that reaches the top of this
// object's collider stops there and gets OnCollisionEnter2D once, as a drop landing on the floor does.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public class Ground : MonoBehaviour
	{
		public int layerMask;
		readonly HashSet<Rigidbody2D> resting = new HashSet<Rigidbody2D>();

		void FixedUpdate()
		{
			Bounds ground = GetComponent<Collider2D>().bounds;
			HashSet<Rigidbody2D> now = new HashSet<Rigidbody2D>();
			foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
			{
				Collider2D c = body.GetComponent<Collider2D>();
				if (body.isKinematic || c == null || !c.enabled || (layerMask & 1 << body.gameObject.layer) == 0 || body.velocity.y > 0) continue;
				Bounds b = c.bounds;
				if (b.min.y > ground.max.y || b.min.y < ground.min.y || b.max.x < ground.min.x || b.min.x > ground.max.x) continue;
				body.transform.position += new Vector3(0, ground.max.y - b.min.y, 0);
				body.velocity = Vector2.zero;
				now.Add(body);
				if (!resting.Contains(body)) body.SendMessage("OnCollisionEnter2D", new Collision2D { collider = GetComponent<Collider2D>() });
			}
			resting.Clear();
			resting.UnionWith(now);
		}
	}
}
