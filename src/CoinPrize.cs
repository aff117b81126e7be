/*
 * Drops a batch of coins at the requesting object's position. OnEnable computes the amount and
 * subscribes OnExit to the drop controller's end-of-drop event. OnExit stops the sparkle effects
 * started in OnPrizeRequested and unsubscribes itself.
 */
using UnityEngine;

public class CoinPrize : BasicPrize, IPrize 
{
	private int amount;

	void OnEnable()
    {
		this.amount = (50 * MonoSingleton<GameManager>.Instance.stage * MonoSingleton<GameManager>.Instance.capsuleDropMultiplier) * (MonoSingleton<GameManager>.Instance.isDoubleValue ? 2 : 1);

        if (MonoSingleton<MainStageManager>.Instance.hasCoinPrize)
        {
            // The bonus is added on top of the base amount. For example, stage 2 with multiplier 2
            // gives 200 coins, and a coin bonus of 0.5 adds 100, for 300.
            this.amount += Mathf.RoundToInt(amount * MonoSingleton<MainStageManager>.Instance.coinPrizeMultiplier);
        }

		this.description = string.Format("+{0} coins", Number.FormatTruncated(amount));
		DropController.Instance.onCoinDropMultipleEnd += OnExit;
	}

	void OnExit()
    {
		PropsManager.Instance.StopEffects(4);
		DropController.Instance.onCoinDropMultipleEnd -= OnExit;
	}

    public override void OnPrizeRequested(GameObject go)
    {
        base.OnPrizeRequested(go);

        MonoSingleton<DropController>.Instance.DropCoinFromPosition(50, go.transform.position, false, amount);

        MonoSingleton<PropsManager>.Instance.PlayEffects(4, go.transform.position, FXType.FXSPARKLE);
        OnPrizeExpire(3f);
    }
}
