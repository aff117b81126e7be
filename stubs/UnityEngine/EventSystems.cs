// Stand-in for UnityEngine.EventSystems: the EventSystem (current is the last one enabled), the
// pointer data the UI raycast takes, and UIBehaviour, the MonoBehaviour base of the UI components.
using System;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		static EventSystem() { Engine.Cleared += () => current = null; }

		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
