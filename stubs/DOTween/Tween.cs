// Stand-in for DOTween's Tween, Tweener and Sequence and the chained settings the game uses. A tween
// plays forward from its delay through its loops (Restart or Yoyo), calling OnStepComplete at the end
// of each loop and OnComplete at the end, where it shows exactly its end value.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float delay, duration, elapsed;
		internal int loops = 1, steps;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal EaseFunction easeFunction;
		internal bool begun, complete, killed;
		internal TweenCallback onComplete, onStepComplete;

		/// <summary>Delay plus all loops; infinite loops never end.</summary>
		internal float Full { get { return loops < 0 && duration > 0 ? float.PositiveInfinity : delay + duration * Mathf.Max(loops, 1); } }

		/// <summary>Plays forward to that time since the start (delay included), firing the callbacks passed on the way.</summary>
		internal void Goto(float time)
		{
			float full = Full;
			elapsed = time = Mathf.Min(time, full);
			if (time < delay) return;
			if (!begun) { begun = true; Begin(); }
			float t = time - delay;
			int done = duration <= 0 || time >= full ? Mathf.Max(loops, 1) : (int)(t / duration);
			while (steps < done && !killed)
			{
				Render(steps++, 1);
				onStepComplete?.Invoke();
			}
			if (killed) return;
			if (time < full) Render(steps, t / duration - steps);
			else if (!complete) { complete = true; onComplete?.Invoke(); }
		}

		/// <summary>Back to the start, showing the start values again if it had begun (a sequence's restart).</summary>
		internal void Rewind()
		{
			elapsed = 0; steps = 0; complete = false;
			if (begun) Restore();
		}

		internal void Kill(bool finish)
		{
			if (killed) return;
			if (finish && Full < float.PositiveInfinity) Goto(Full);
			killed = true;
			DOTween.Remove(this);
		}

		internal abstract void Begin();
		/// <summary>Shows the point at fraction f (0..1) of that loop.</summary>
		internal abstract void Render(int loop, float f);
		internal abstract void Restore();
	}

	public class Tweener : Tween
	{
		readonly System.Action begin;
		readonly System.Action<float> apply;

		internal Tweener(object target, float duration, System.Action begin, System.Action<float> apply)
		{
			this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
		}

		internal override void Begin() { begin(); }
		internal override void Restore() { Show(0); }
		internal override void Render(int loop, float f) { Show(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - f : f); }

		void Show(float p)
		{
			if (target is UnityEngine.Object o && o == null) return;
			apply(p <= 0 || p >= 1 ? Mathf.Clamp01(p) : Eased(p));
		}

		float Eased(float p)
		{
			if (easeFunction != null) return easeFunction(p * duration, duration, 1.70158f, 0);
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.InQuad: return p * p;
				case Ease.OutQuad: return p * (2 - p);
				default: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
			}
		}
	}

	/// <summary>A timeline of tweens and callbacks at positions; it plays them in position order.</summary>
	public sealed class Sequence : Tween
	{
		class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
		readonly List<Item> items = new List<Item>();
		Item[] order;
		float lastAt;
		int loop;

		internal Sequence() { }

		public Sequence Append(Tween t) { return Insert(duration, t); }
		public Sequence Join(Tween t) { return Insert(lastAt, t); }
		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.Remove(t);
			if (t.loops < 0) t.loops = 1;
			return Add(new Item { at = atPosition, tween = t }, atPosition + t.Full);
		}
		public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }
		public Sequence InsertCallback(float atPosition, TweenCallback callback) { return Add(new Item { at = atPosition, callback = callback }, atPosition); }
		public Sequence AppendInterval(float interval) { duration += interval; return this; }
		public Sequence PrependInterval(float interval)
		{
			foreach (Item i in items) i.at += interval;
			duration += interval; lastAt += interval;
			return this;
		}

		Sequence Add(Item item, float end)
		{
			items.Add(item);
			lastAt = item.at;
			duration = Mathf.Max(duration, end);
			return this;
		}

		internal override void Begin() { order = items.OrderBy(i => i.at).ToArray(); }

		internal override void Render(int l, float f)
		{
			if (l != loop) { Restore(); loop = l; }
			float pos = f * duration;
			foreach (Item i in order)
			{
				if (killed || pos < i.at) return;
				// at the loop's end every tween finishes exactly, whatever the float sums say
				if (i.tween != null) i.tween.Goto(f >= 1 ? float.PositiveInfinity : pos - i.at);
				else if (!i.fired) { i.fired = true; i.callback(); }
			}
		}

		internal override void Restore()
		{
			for (int k = order.Length - 1; k >= 0; k--) { order[k].fired = false; order[k].tween?.Rewind(); }
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.easeFunction = null; return t; }
		public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween { t.easeFunction = customEase; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
	}
}
