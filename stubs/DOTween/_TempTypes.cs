// TEMPORARY placeholders so the DOTween shortcuts compile before the UI/renderer stand-ins are merged.
using UnityEngine;

namespace UnityEngine
{
	public class CanvasGroup : Component { public float alpha { get; set; } }
	public class SpriteRenderer : Component { public Color color { get; set; } }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color { get; set; } }
	public class Image : Graphic { public float fillAmount { get; set; } }
	public class RawImage : Graphic { }
	public class Text : Graphic { }
}
