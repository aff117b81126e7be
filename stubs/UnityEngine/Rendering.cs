// Stand-in for Unity's renderers and materials: Renderer, SpriteRenderer, MeshRenderer, Sprite, Material,
// Shader, MaterialPropertyBlock and TextMesh. Nothing is drawn; values are stored. Once a frame each enabled
// renderer is tested against the active cameras' views, and OnBecameVisible/OnBecameInvisible are sent
// when that changes (a renderer that is deactivated or disabled is dropped silently).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static HashSet<Renderer> seen = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);
		Material[] mats = { new Material { name = "Default-Material" } };
		bool instanced;
		MaterialPropertyBlock block = new MaterialPropertyBlock();

		static Renderer()
		{
			Engine.Updated += UpdateVisibility;
			Engine.Cleared += () => seen.Clear();
		}

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		internal virtual bool drawn { get { return true; } }

		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; instanced = false; } }
		/// <summary>Like Unity: the first read gives this renderer its own copies of its shared materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced) { mats = mats.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; }
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}
		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set { sharedMaterial = value; } }

		public void SetPropertyBlock(MaterialPropertyBlock properties) { block = new MaterialPropertyBlock(); block.CopyFrom(properties); }

		static void UpdateVisibility()
		{
			Camera[] cams = Engine.FindObjects(typeof(Camera), false).Cast<Camera>().ToArray();
			Renderer[] all = Engine.FindObjects(typeof(Renderer), false).Cast<Renderer>().Where(r => r.enabled).ToArray();
			HashSet<Renderer> prev = seen;
			seen = new HashSet<Renderer>(all.Where(r => r.drawn && cams.Any(c => c.Sees(r))), ReferenceEqualityComparer.Instance);
			foreach (Renderer r in all)
				if (seen.Contains(r) != prev.Contains(r) && !r.destroyed)
					r.gameObject.SendMessage(seen.Contains(r) ? "OnBecameVisible" : "OnBecameInvisible");
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		internal override bool drawn { get { return sprite != null; } }
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = sprite.bounds;
				// Rotation is not applied: the sprite's box is only scaled and moved, whereas
				// Unity's world bounds enclose the rotated sprite.
				return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object
	{
		public Rect rect { get; internal set; }
		public Texture2D texture { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		Vector2 pivotN = new Vector2(0.5f, 0.5f);
		public Bounds bounds { get { return new Bounds(Vector2.Scale(rect.size, new Vector2(0.5f, 0.5f) - pivotN) / pixelsPerUnit, rect.size / pixelsPerUnit); } }
		/// <summary>pivot is relative to the rect (0..1), as in Unity.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) { return new Sprite { texture = texture, rect = rect, pivotN = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name }; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public static Shader Find(string name)
		{
			// An unknown name creates and caches a new Shader, so this never returns null, while
			// Unity returns null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		/// <summary>Blank material (Resources placeholders, Instantiate).</summary>
		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; renderQueue = source.renderQueue;
			color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset;
		}
	}

	public sealed class MaterialPropertyBlock
	{
		Dictionary<int, Color> colors = new Dictionary<int, Color>();
		public void SetColor(int nameID, Color value) { colors[nameID] = value; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public Color GetColor(int nameID) { return colors.TryGetValue(nameID, out Color c) ? c : Color.clear; }
		public void Clear() { colors.Clear(); }
		internal void CopyFrom(MaterialPropertyBlock other) { colors = new Dictionary<int, Color>(other.colors); }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
