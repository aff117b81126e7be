/*
 * Provides Spring, a DOTween custom ease that overshoots past 1 and wobbles before settling at 1.
 */
using UnityEngine;
using DG.Tweening;

public class EaseHelper {
	public EaseHelper () {}

	public static EaseFunction Spring = spring;

	static float spring (float time, float duration, float overshootOrAmplitude, float period) {
		float k = time / duration;
		k = Mathf.Clamp01(k);
		// The last factor stays above 1 until the end: at k = 0.5 the result is about 1.05, and at
		// k = 1 it is exactly 1.
		k = (Mathf.Sin(k * Mathf.PI * (0.2f + 2.5f * k * k * k)) * Mathf.Pow(1f - k, 2.2f) + k) * (1f + (1.2f * (1f - k)));
		return k;
	}
}
