// Stand-in for TouchScript's TouchManager: a component placed in the scene whose touch events are
// raised by the host through BeginTouch/MoveTouch/EndTouch (nothing is read from the screen).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript
{
	public interface ITouch
	{
		int Id { get; }
		Vector2 Position { get; }
		Vector2 PreviousPosition { get; }
	}

	public class TouchPoint : ITouch
	{
		public int Id { get; internal set; }
		public Vector2 Position { get; internal set; }
		public Vector2 PreviousPosition { get; internal set; }
	}

	public class TouchEventArgs : EventArgs
	{
		public IList<ITouch> Touches { get; private set; }
		public TouchEventArgs(IList<ITouch> touches) { Touches = touches; }
	}

	public class TouchManager : MonoBehaviour
	{
		static TouchManager instance;
		readonly Dictionary<int, TouchPoint> active = new Dictionary<int, TouchPoint>();
		int nextId;

		/// <summary>The scene's active TouchManager, or null when there is none.</summary>
		public static TouchManager Instance
		{
			get
			{
				if (instance == null) instance = FindObjectOfType<TouchManager>();
				return instance;
			}
		}

		public event EventHandler<TouchEventArgs> TouchesBegan, TouchesMoved, TouchesEnded;

		#region fed by the host
		/// <summary>A touch begins at that screen point; returns its id.</summary>
		public int BeginTouch(Vector2 screenPos)
		{
			TouchPoint t = new TouchPoint { Id = nextId++, Position = screenPos, PreviousPosition = screenPos };
			active[t.Id] = t;
			Raise(TouchesBegan, t);
			return t.Id;
		}

		public void MoveTouch(int id, Vector2 screenPos)
		{
			if (!active.TryGetValue(id, out TouchPoint t)) return;
			t.PreviousPosition = t.Position;
			t.Position = screenPos;
			Raise(TouchesMoved, t);
		}

		public void EndTouch(int id)
		{
			if (!active.TryGetValue(id, out TouchPoint t)) return;
			active.Remove(id);
			Raise(TouchesEnded, t);
		}
		#endregion

		void Raise(EventHandler<TouchEventArgs> handler, TouchPoint t)
		{
			handler?.Invoke(this, new TouchEventArgs(new List<ITouch> { t }));
		}
	}
}
