// Stand-in for DOTween's shortcut extensions (DO* on Transform, RectTransform, UI graphics, sprites and
// canvas groups) and Component.DOKill. Each tween's target is the object it was called on.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		#region Transform
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, false, 0, endValue, duration, snapping); }
		/// <summary>
		/// Unlike DOTween, whose DOLocalMoveY takes an optional snapping flag, this stub has none
		/// and never rounds the Y value.
		/// </summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) { return Axis(target, false, 1, endValue, duration, false); }
		public static Tweener DOScaleX(this Transform target, float endValue, float duration) { return Axis(target, true, 0, endValue, duration, false); }
		public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(new Vector3(endValue, endValue, endValue), duration); }
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Play(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
		}
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(target, false, endValue, duration, mode); }
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(target, true, endValue, duration, mode); }

		/// <summary>Tweens one axis of the local position (or scale), leaving the others live.</summary>
		static Tweener Axis(Transform target, bool scale, int axis, float endValue, float duration, bool snapping)
		{
			return DOTween.Play(target, () => (scale ? target.localScale : target.localPosition)[axis], x =>
			{
				Vector3 v = scale ? target.localScale : target.localPosition;
				v[axis] = snapping ? Mathf.Round(x) : x;
				if (scale) target.localScale = v; else target.localPosition = v;
			}, endValue, duration, Mathf.LerpUnclamped);
		}

		/// <summary>Tweens Euler angles: Fast takes the short way round on each axis, FastBeyond360 the whole difference.</summary>
		static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
		{
			return DOTween.Play(target, () => local ? target.localEulerAngles : target.eulerAngles, e =>
			{
				if (local) target.localEulerAngles = e; else target.eulerAngles = e;
			}, endValue, duration, (a, b, p) =>
			{
				Vector3 d = b - a;
				if (mode == RotateMode.Fast) for (int i = 0; i < 3; i++) d[i] = ((d[i] % 360 + 540) % 360) - 180;
				return a + d * p;
			});
		}
		#endregion

		#region RectTransform
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Play(target, () => target.anchoredPosition, v => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, endValue, duration, Vector2.LerpUnclamped);
		}
		/// <summary>
		/// DOTween's DOAnchorPos3D also takes an optional snapping flag; this stub has none and
		/// never rounds.
		/// </summary>
		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
		{
			return DOTween.Play(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, Vector3.LerpUnclamped);
		}
		/// <summary>
		/// DOTween's DOSizeDelta also takes an optional snapping flag; this stub has none and never
		/// rounds.
		/// </summary>
		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.Play(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, Vector2.LerpUnclamped);
		}
		#endregion

		#region colours and fades
		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return DOTween.Play(target, () => target.color, c => target.color = c, endValue, duration, (a, b, p) => a + (b - a) * p);
		}
		public static Tweener DOFade(this Graphic target, float endValue, float duration) { return Fade(target, () => target.color, c => target.color = c, endValue, duration); }
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) { return Fade(target, () => target.color, c => target.color = c, endValue, duration); }
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.Play(target, () => target.alpha, a => target.alpha = a, endValue, duration, Mathf.LerpUnclamped);
		}
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return DOTween.Play(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration, Mathf.LerpUnclamped);
		}

		/// <summary>Tweens only the alpha of a colour, leaving its RGB live.</summary>
		static Tweener Fade(Object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return DOTween.Play(target, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, Mathf.LerpUnclamped);
		}
		#endregion

		/// <summary>Kills the running tweens whose target is this component, completing them first if asked.</summary>
		public static void DOKill(this Component target, bool complete = false) { DOTween.Kill(target, complete); }
	}
}
