/*
 * Handles a dropped prize capsule. It becomes clickable only after it lands. A pickup then unwraps
 * a prize bundle and fades the capsule out unless the prize is pending.
 */
using UnityEngine;
using DG.Tweening;

public class CapsulePrize : EMonoBehaviour, IPickup {

	public Sprite blueCapsule;
	public Sprite goldCapsule;
	public SpriteRenderer glow;

	private bool clickable = false;
	private DisableGameObject dgo;
	void Start () {
		dgo = GetComponent <DisableGameObject> ();
	}

	void OnEnable () {
		clickable = false;
		// Double-value mode shows the gold capsule with a red glow; otherwise it is blue with an
		// orange glow.
		GetComponent<SpriteRenderer>().sprite = MonoSingleton<GameManager>.Instance.isDoubleValue ? goldCapsule : blueCapsule;
		glow.color = MonoSingleton<GameManager>.Instance.isDoubleValue ? new Color(1f, 0f, 0f, 1f) : new Color(1f, 0.73f, 0f, 1f);
	}

	public bool StartPrize () {
		if (clickable) {
			PrizeBundle bundle = MonoSingleton<PrizeManager>.Instance.RequestPrizeBundle(gameObject);
			bool isPending = bundle.Unwrap();
			AudioManager.Play("Capsule Pick up", "SFX_Main");
			if (!isPending) {
				GetComponent<DisableGameObject>().FadeOut();
			}
			clickable = false;
			GetComponent<DropChecker>().isPickup = false;
			glow.DOKill(false);
		}

		return clickable;
	}

	void OnCollisionEnter2D (Collision2D col) {
		AudioManager.Play("Capsule Drop", "SFX_Main");
		clickable = true;
		// Every collision plays the drop sound and restarts the one looping glow pulse; the DOKill
		// in StartPrize stops it.
		glow.DOKill(false);
		glow.DOFade(0f, 1f).SetLoops(-1, LoopType.Yoyo);
	}

    public bool OnPickup()
    {
		if (dgo.hasExpired)
			return false;	// in case of escape from stage
        return StartPrize();
    }
}
