/*
 * Shakes this object's transform when a "CameraShake" message arrives, for its "time" in seconds,
 * then puts it back where it was.
 */
using UnityEngine;
using System.Collections;

public class ObjectShake : EMonoBehaviour {

	public float magnitude = 0.1f;

	private Vector3 origin;
	private bool shaking;

	void Awake()
	{
		RegisterEvents(this);
	}

	[Listen]
	void CameraShake(Message m)
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}
		Stop();
		origin = transform.localPosition;
		shaking = true;
		StartCoroutine(Shake(m.Get<float>("time")));
	}

	void OnDisable()
	{
		Stop();
	}

	private void Stop()
	{
		StopAllCoroutines();
		if (shaking) {
			transform.localPosition = origin;
			shaking = false;
		}
	}

	private IEnumerator Shake(float time)
	{
		while (time > 0f) {
			transform.localPosition = origin + (Vector3)(Random.insideUnitCircle * magnitude);
			time -= Time.deltaTime;
			yield return null;
		}
		transform.localPosition = origin;
		shaking = false;
	}
}
