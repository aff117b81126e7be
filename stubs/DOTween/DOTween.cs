// Stand-in for DOTween's entry point (DG.Tweening.DOTween): keeps the live tweens and advances them on
// the engine loop by the scaled frame time; the delegates and enums the game names live here too.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate void TweenCallback();
	public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

	public enum Ease { Linear, InQuad, OutQuad, InOutQuad }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Engine.Updated += Update;
			Engine.Cleared += tweens.Clear;
		}

		public static void Init() { }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Play(null, getter, setter, endValue, duration, Mathf.LerpUnclamped);
		}

		public static Sequence Sequence() { return Add(new Sequence()); }

		/// <summary>A tweener from the getter's value at its start to endValue; progress 0 and 1 give the exact ends.</summary>
		internal static Tweener Play<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp)
		{
			T from = default(T);
			return Add(new Tweener(target, duration, () => from = getter(), p => setter(p == 0 ? from : p == 1 ? endValue : lerp(from, endValue, p))));
		}

		static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }
		internal static void Remove(Tween t) { tweens.Remove(t); }

		internal static void Kill(object target, bool complete)
		{
			foreach (Tween t in tweens.ToArray())
				if (t.target == target) t.Kill(complete);
		}

		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.killed) continue;
				// a shortcut tween stops without callbacks once its target is destroyed
				if (t.target is UnityEngine.Object o && o == null) { t.Kill(false); continue; }
				// as DOTween's safe mode: a tween whose target or callback fails is logged and killed
				try { t.Goto(t.elapsed + dt); }
				catch (System.Exception e) { Debug.LogWarning("DOTween: a tween was killed: " + e.GetType().Name + " " + e.Message + (e.StackTrace ?? "").Split('\n').Skip(1).FirstOrDefault(f => !f.Contains("DG.Tweening"))); t.Kill(false); continue; }
				if (t.complete) t.Kill(false);
			}
		}
	}
}
