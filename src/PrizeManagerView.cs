/*
 * Shows and hides the prize status text. ShowText sets the text and fades it in over 0.2 s, and
 * can also start PropsManager effects. HideText fades it out after an optional delay and stops
 * those effects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PrizeManagerView : MonoSingleton<PrizeManagerView> 
{
	public CanvasGroup textGroup;
	public Text statusText;

	public void SetText(string text) {
		statusText.text = text;
	}

	public void ShowText(string text, bool showEffects = true)
    {
        if (showEffects)
        {
            MonoSingleton<PropsManager>.Instance.PlayEffects(1, FXType.FXTOTAL);
        }

        // Alpha is reset to 0 so each call fades in from invisible.
        textGroup.alpha = 0f;
		this.statusText.text = text;
		this.textGroup.DOFade(1f, 0.2f);
	}

	public void HideText(float delay = 0, bool showEffects = true)
    {
        this.textGroup.DOFade(0f, 0.2f).SetDelay(delay).SetEase(Ease.OutQuad);
        if (showEffects)
        {
            MonoSingleton<PropsManager>.Instance.StopEffects(1);
        }
	}

	public void ToggleText(bool enabled) {
		this.statusText.enabled = enabled;
	}
}
