/*
 * Pulses the object's uniform scale with DOTween while it is enabled. Each cycle tweens down to a
 * random value within scaleDown, then up to one within scaleUp, using the Spring ease. Both
 * Vector2 fields are min and max bounds, and each step lasts a random 0 to 0.3 seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class ScaleAnimation : EMonoBehaviour
{
	public Vector2 scaleDown;
	public Vector2 scaleUp;

	void OnEnable()
	{
		// Starting and stopping the loop by name ties it to the enabled state.
		StartCoroutine("Scale");
	}

	void OnDisable()
	{
		StopCoroutine("Scale");
	}

	IEnumerator Scale()
	{
		while(true)
		{
			float randScale = UnityEngine.Random.Range(scaleDown.x, scaleDown.y);
			float time = UnityEngine.Random.Range(0.0f, 0.3f);

			transform.DOScale(randScale, time).SetEase(EaseHelper.Spring);

			yield return new WaitForSeconds(time);

			randScale = UnityEngine.Random.Range(scaleUp.x, scaleUp.y);

			time = UnityEngine.Random.Range(0.0f, 0.3f);
			
			transform.DOScale(randScale, time).SetEase(EaseHelper.Spring);

			yield return new WaitForSeconds(time);
		}
	}
}
