// Stand-in for Unity's UI (UnityEngine.UI, with Canvas and CanvasGroup in UnityEngine): components
// that hold their values; Slider fires onValueChanged when its clamped value changes, Button holds its
// onClick event, a focused InputField takes the typed keys, a ScrollRect's content follows a drag.
// Nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		float a = 1f;
		public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public sealed class TextGenerator
	{
		public int lineCount { get; internal set; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		float fill = 1f;
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
		/// <summary>Lines are counted at the text's line breaks (no wrapping is measured).</summary>
		public TextGenerator cachedTextGeneratorForLayout { get { return new TextGenerator { lineCount = value.Length == 0 ? 0 : value.Split('\n').Length }; } }
	}

	public class Selectable : UIBehaviour
	{
		Image targetImage;
		public bool interactable { get; set; } = true;
		/// <summary>The Image drawn for this control: the one set, else the one on its GameObject.</summary>
		public Image image { get { return targetImage != null ? targetImage : GetComponent<Image>(); } set { targetImage = value; } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float min, max = 1f, current;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get { return min; } set { min = value; Set(current); } }
		public float maxValue { get { return max; } set { max = value; Set(current); } }
		public float value { get { return current; } set { Set(value); } }

		void Set(float v)
		{
			v = Mathf.Clamp(v, min, max);
			if (v == current) return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		float current;
		public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
	}

	public class InputField : Selectable
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
		[field: NonSerialized] public OnValidateInput onValidateInput { get; set; }
		public bool isFocused { get; private set; }
		public void Select() { isFocused = true; }

		void OnDisable() { isFocused = false; }

		// While focused, the keys typed this frame (Input.inputString) are added through
		// onValidateInput ('\0' drops one); backspace deletes, Return ends the edit.
		void Update()
		{
			if (!isFocused) return;
			foreach (char c in Input.inputString)
			{
				if (c == '\n' || c == '\r') { isFocused = false; return; }
				if (c == '\b') { if (value.Length > 0) value = value.Substring(0, value.Length - 1); continue; }
				char added = onValidateInput != null ? onValidateInput(value, value.Length, c) : c;
				if (added != '\0') value += added;
			}
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class GraphicRaycaster : UIBehaviour
	{
		/// <summary>UI is not laid out here, so no graphic is ever found under the pointer.</summary>
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}

	/// <summary>Moves its content with the pointer while the mouse button is held; with no UI raycast here, a drag anywhere on the screen moves it.</summary>
	public class ScrollRect : UIBehaviour
	{
		Vector3 last;
		public RectTransform content { get; set; }

		void Update()
		{
			if (content != null && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)) content.anchoredPosition += (Vector2)(Input.mousePosition - last);
			last = Input.mousePosition;
		}
	}
}
