// Stand-in for Unity's 3D physics queries. The scenes hold no 3D colliders, so Physics.Raycast tests the
// ray against the axis-aligned bounds of the active, enabled 2D colliders on the asked layers (see
// Physics2D.cs) and reports the nearest.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider2D c in Physics2D.Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float near = 0, far = best;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-6f) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) far = -1; continue; }
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near > far) continue;
				best = near;
				found = true;
				hitInfo = new RaycastHit { point = origin + d * near, transform = c.transform };
			}
			return found;
		}
	}
}
