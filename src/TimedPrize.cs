/*
 * Base class for prizes that run for a fixed time. The first call to StartTimer listens for "Tap"
 * and starts a coroutine that calls onTimerUpdate and subtracts frame time until the duration runs
 * out. Later calls only refill the duration. Subclasses set maxDuration and their callbacks before
 * calling it.
 */
using UnityEngine;
using System;
using System.Collections;

public class TimedPrize : BasicPrize 
{
    protected float maxDuration;
    protected float currentDuration;
    protected Action onTimerUpdate;
    protected Action onTap;
    protected Action onTimerExpire;
    private bool hasInit = false;

    public void StartTimer()
    {
        if (!hasInit)
        {
            messenger.RegisterListener(new Listener(gameObject, "Tap", OnTap));
            currentDuration = maxDuration;

            StartCoroutine(TimerCoroutine());
            hasInit = true;
        }
        else
        {
            currentDuration = maxDuration;
        }
    }

    [Listen("Tap")]
    public void OnTap(Message m)
    {
        if (currentDuration > 0 && onTap != null)
        {
            onTap.Invoke();
        }
    }

    void OnTimerExpire()
    {
        if (onTimerExpire != null)
        {
            onTimerExpire.Invoke();
        }
        onTimerUpdate = null;
        onTap = null;
        onTimerExpire = null;

        UnregisterEvents(this);

        Destroy(this);
    }

    IEnumerator TimerCoroutine()
    {
        while(currentDuration > 0)
        {
            if (onTimerUpdate != null)
            {
                onTimerUpdate.Invoke();
            }
            // Ten seconds at 60 fps takes about 600 passes, and a tap after the duration reaches 0
            // is ignored by OnTap.
            currentDuration -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        OnTimerExpire();
    }
}
