/*
 * An ad-gated timed prize: for ten seconds, each tap drops extra coins. Requesting it opens a
 * popup, and accepting plays an ad. Only the ad's success callback grants the prize; declining, or
 * the ad's other callback, just fades out the requesting object. Once granted, TimedPrize routes
 * each Tap message to OnTap until the timer expires, and OnTap drops tps coins each time.
 */
using UnityEngine;

public class CoinTapTimedPrize : TimedPrize, IPrize
{
    private const string TAP = "Tap";

    public int tps;

	private string contentText;
    private int count = 0;
    private int amount;

    void OnEnable()
    {
        onTap += OnTap;
		onTimerExpire += OnTimerExpire;

        maxDuration = 10;

        tps = UnityEngine.Random.Range(1, 4) * MonoSingleton<GameManager>.Instance.capsuleDropMultiplier;

        // Each drop is worth a tenth of the stage coin value times tps, floored and never below 1,
        // then doubled under double value. For example, GetCoin 25 and tps 2 give 5, or 10 when
        // doubled.
        amount = Mathf.Max(1, Mathf.FloorToInt(MonoSingleton<DataManager>.Instance.GetCoin(MonoSingleton<GameManager>.Instance.stage, false) * 0.1f * tps)) *
            (MonoSingleton<GameManager>.Instance.isDoubleValue ? 2 : 1);

        description = string.Format("+{0} {1} per tap", amount, (amount > 1 ? "coins" : "coin"));
    }
    

    void OnDisable()
    {
        onTap -= OnTap;
        onTimerExpire -= OnTimerExpire;
    }

    void OnTap()
    {
        this.count += tps;
        MonoSingleton<DropController>.Instance.DropCoinMultiple(tps, false, amount);
        contentText = this.count.ToString() + "\n" + currentDuration;
    }

    void OnTimerExpire()
    {
        contentText = "done!";
        this.OnPrizeExpire();
    }

    public override void OnPrizeRequested(GameObject go)
    {
        UIPopUpController.Instance.ShowPopUp("SUPER PRIZE!", string.Format("Watch ad to get {0}?", description), ButtonType.TWO, PopUpType.NORMAL,
            () => {

                MonoSingleton<GameManager>.Instance.ShowAds(
                    () => {
                        GivePrize(go);
                    },
                    () => {
                        go.GetComponent<DisableGameObject>().FadeOut();
                    }
                );
            },
            () => { go.GetComponent<DisableGameObject>().FadeOut(); }, true);
    }

    void GivePrize(GameObject go) {
        // This is BasicPrize's version, which only shows the description. It is deliberately not
        // called in OnPrizeRequested, so the text appears only after the ad succeeds.
        base.OnPrizeRequested(go);

        go.GetComponent<DisableGameObject>().FadeOut();
        contentText = string.Empty;
        StartTimer();
    }
}
