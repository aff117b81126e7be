/*
 * Turns on the game's multi-touch tapping when requested and turns it off when the timer expires.
 * The timer lasts 10 s, or 20 s with double value. Requesting the prize again while it runs
 * refills the duration.
 */
using UnityEngine;

public class MultiTapTimedPrize : TimedPrize, IPrize 
{
    private const string TAP = "Tap";
    private string contentText;

    void OnEnable()
    {
		onTimerExpire += OnTimerExpire;

        maxDuration = 10 * (MonoSingleton<GameManager>.Instance.isDoubleValue ? 2 : 1);
        description = string.Format("Multi-touch taps enabled");
    }

    void OnDisable()
    {
        onTimerExpire -= OnTimerExpire;
    }

    void OnTimerExpire()
    {
        contentText = "done!";
        MonoSingleton<GameManager>.Instance.enableMultiTap = false;
        this.OnPrizeExpire();
    }

    public override void OnPrizeRequested(GameObject go)
    {
        base.OnPrizeRequested(go);
        
        MonoSingleton<GameManager>.Instance.enableMultiTap = true;
        StartTimer();
    }
}
