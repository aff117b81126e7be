/*
 * Sends automatic taps for ten seconds. OnEnable picks a rate of 5, 10 or 15 taps per second,
 * scaled by the game multipliers, and hooks the timer callbacks. Once the prize is requested,
 * TimedPrize calls OnTimerUpdate every frame, and it sends one "Tap" message each time the summed
 * frame time reaches an interval.
 */
using UnityEngine;

public class AutoTapTimedPrize : TimedPrize, IPrize
{
    private const string TAP = "Tap";

    public int tps;

	private string contentText;
    private int count = 0;
    private float tapInterval;
    private float timer;

    void OnEnable()
    {
		onTimerUpdate += OnTimerUpdate;
		onTimerExpire += OnTimerExpire;

        contentText = string.Empty;
        maxDuration = 10;
        tps = UnityEngine.Random.Range(1, 4) * 5 * MonoSingleton<GameManager>.Instance.capsuleDropMultiplier * (MonoSingleton<GameManager>.Instance.isDoubleValue ? 2 : 1);

        tapInterval = 1f / tps;
        description = string.Format("+{0} {1} per second", tps, (tps > 1 ? "taps" : "tap"));
	}

    void OnDisable()
    {
		onTimerUpdate -= OnTimerUpdate;
		onTimerExpire -= OnTimerExpire;
	}

    void OnTimerUpdate()
    {
        timer += Time.deltaTime;
        if (timer >= tapInterval)
        {
            this.count++;
            messenger.Send(TAP);

            contentText = this.count.ToString() + "\n" + timer;
            // Resetting to 0 instead of subtracting the interval allows at most one tap per frame.
            // At 20 taps a second (0.05 s) and 30 fps, a tap fires every second frame, which is
            // about 15 a second.
            timer = 0;
        }
    }

    void OnTimerExpire()
    {
        contentText = "done!";
        this.OnPrizeExpire();
    }

    public override void OnPrizeRequested(GameObject go)
    {
        base.OnPrizeRequested(go);
        StartTimer();
    }
}
