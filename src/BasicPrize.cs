/*
 * Base prize: requesting it shows its description in the prize text view, and expiring it hides
 * that text after an optional delay and destroys this component.
 */
using UnityEngine;

public class BasicPrize : EMonoBehaviour, IPrize 
{
	public string description;

	public override string ToString()
    {
		return description;
	}

    public virtual void OnPrizeRequested(GameObject go)
    {
        PrizeManagerView.Instance.ShowText(description);
    }

    public virtual void OnPrizeExpire(float delay = 0)
    {
        PrizeManagerView.Instance.HideText(delay);
        Destroy(this);
    }
}
