/*
 * An ad-gated prize of gems dropped at the requesting object. Requesting it shows a popup, and
 * accepting plays an ad. Only the ad's success callback calls GivePrize, which shows the text,
 * fades the object, drops the gems with sparkle effects and hides the text after 3 s. Any other
 * outcome just fades the object. OnExit stops the effects when the gem drop ends.
 */
using UnityEngine;

public class GemPrize : BasicPrize, IPrize 
{
	private int amount;

	void OnEnable()
    {
		// For example, stage 3 with multiplier 1 and no doubling gives 30 gems, and a gem bonus of
		// 0.5 adds round(15), for 45.
		this.amount = (10 * MonoSingleton<GameManager>.Instance.stage * MonoSingleton<GameManager>.Instance.capsuleDropMultiplier) * (MonoSingleton<GameManager>.Instance.isDoubleValue ? 2 : 1);

        if (MonoSingleton<MainStageManager>.Instance.hasGemPrize)
        {
            this.amount += Mathf.RoundToInt(this.amount * MonoSingleton<MainStageManager>.Instance.gemPrizeMultiplier);
        }

        this.description = string.Format("+{0} gems", Number.FormatTruncated(amount));
		DropController.Instance.onGemDropMultipleEnd += OnExit;
	}

	void OnExit() {
		PropsManager.Instance.StopEffects(4);
		DropController.Instance.onGemDropMultipleEnd -= OnExit;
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

    void GivePrize(GameObject go)
    {
        base.OnPrizeRequested(go);

        go.GetComponent<DisableGameObject>().FadeOut();
        MonoSingleton<DropController>.Instance.DropGemFromPosition(amount, go.transform.position, false, amount);

        PropsManager.Instance.PlayEffects(4, go.transform.position, FXType.FXSPARKLE);
        // Only the text fade waits the 3 s; Destroy in BasicPrize is called without that delay.
        OnPrizeExpire(3f);
    }
}
