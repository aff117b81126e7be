/*
 * For 10 seconds after it is requested, counts each Tap message along with the time remaining,
 * then marks itself done and expires.
 */
using UnityEngine;

public class TapBonusTimedPrize : TimedPrize, IPrize
{
    private int count;
    private string contentText = string.Empty;

    void OnEnable() {
        onTap += OnTap;
        onTimerExpire += OnTimerExpire;

        maxDuration = 10;
    }

    void OnDisable() {
        onTap -= OnTap;
        onTimerExpire -= OnTimerExpire;
    }

    void OnTap() {
        this.count++;
        contentText = this.count.ToString() + "\n" + currentDuration;
    }

    void OnTimerExpire() {
        contentText = "done!";
        this.OnPrizeExpire();
    }

    public override void OnPrizeRequested(GameObject go)
    {
        base.OnPrizeRequested(go);
        StartTimer();
    }
}
