/*
 * Registers its events on Start, records the request time before starting the timer, and on
 * Dispose unregisters and destroys itself.
 */
using UnityEngine;

public class TimeBonusPrize : TimedPrize, IPrize
{
	public float duration;
	private float timestamp;
	private bool isActive;

	void Start()
    {
		RegisterEvents(this);
	}
	
	public void OnPrizeRequested()
    {
		timestamp = Time.time;
		StartTimer();
	}

	public void Dispose()
    {
		UnregisterEvents(this);
		Destroy(this);
	}
}
