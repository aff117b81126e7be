// Stand-in for Unity's Camera. Nothing is drawn (Render does nothing); screen, viewport and world points
// map plainly and orthographically from the camera's position and orthographicSize (its rotation is not
// applied), over its rect of the screen (or of its target texture). A screen point's z is the distance
// in front of the camera along +z.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? aspectSet;

		/// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cams = Engine.FindObjects(typeof(Camera), false).Cast<Camera>().ToArray();
				return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
			}
		}

		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public float aspect { get { Rect r = pixelRect; return aspectSet ?? (r.height > 0 ? r.width / r.height : 1f); } set { aspectSet = value; } }

		public void Render() { }

		internal Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x * 2 - 1) * orthographicSize * aspect, c.y + (v.y * 2 - 1) * orthographicSize, c.z + v.z);
		}
		internal Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2, ((p.y - c.y) / orthographicSize + 1) / 2, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		/// <summary>Whether the renderer's layer is drawn by this camera and its bounds cross the view.</summary>
		internal bool Sees(Renderer renderer)
		{
			if ((cullingMask & 1 << renderer.gameObject.layer) == 0) return false;
			Bounds b = renderer.bounds;
			Vector3 lo = WorldToViewportPoint(b.min), hi = WorldToViewportPoint(b.max);
			return hi.x >= 0 && lo.x <= 1 && hi.y >= 0 && lo.y <= 1;
		}
	}
}
