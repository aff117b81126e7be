/*
 * Chooses a gem count when the chest pays out, then resets the chest animator and effects once the
 * gem drop ends. The stage chooses tier pair 1 or 2, a weighted roll chooses A or B within it, and
 * a stage gem bonus may enlarge the count before DropController drops the gems at the chest.
 */
using UnityEngine;

[RequireComponent(typeof(BonusModeController))]
public class BonusPrizeManager : MonoBehaviour {

	[System.Serializable]
	public struct PrizeTier {
		public int min;
		public int max;
	}

	public PrizeTier tier1A;
	public PrizeTier tier1B;
	public PrizeTier tier2A;
	public PrizeTier tier2B;
	
	[Range(0, 100)]
	public int tier1Weight;
	[Range(0, 100)]
	public int tier2Weight;

	BonusModeController bonusModeController;

	// Use this for initialization
	void Start () {
		bonusModeController = GetComponent<BonusModeController>();
		MonoSingleton<DropController>.Instance.onGemDropMultipleEnd += OnExit;
	}

	public void GetPrize () {
		MonoSingleton<PropsManager>.Instance.StopEffects((int)EFFECT.OPENCHEST);
		MonoSingleton<PropsManager>.Instance.PlayEffects((int)EFFECT.STAR, FXType.FXGLOW);
		int count = 0;
		// Stages 1, 6, 11 and so on use tier 1. Integer Random.Range excludes its upper bound,
		// hence max + 1 so that max can be rolled.
		bool isFirstTier = MonoSingleton<GameManager>.Instance.stage % 5 == 1;
		if (isFirstTier) {
			if (IsProc(tier1Weight)) {
				// Tier 1A
				count = Random.Range(tier1A.min, tier1A.max + 1);
			} else {
				// Tier 1B
				count = Random.Range(tier1B.min, tier1B.max + 1);
			}
		} else {
			if (IsProc(tier2Weight)) {
				// Tier 2A
				count = Random.Range(tier2A.min, tier2A.max + 1);
			} else {
				// Tier 2B
				count = Random.Range(tier2B.min, tier2B.max + 1);
			}
		}

		Debug.Log("PRIZE COUNT " + count);

		if (MonoSingleton<MainStageManager>.Instance.hasGemPrize) {
			// For example, 10 gems with a multiplier of 0.5 add RoundToInt(5), for a total of 15.
			count += Mathf.RoundToInt(count * MonoSingleton<MainStageManager>.Instance.gemPrizeMultiplier);
		}

		MonoSingleton<DropController>.Instance.DropGemFromPosition(count, bonusModeController.chest.transform.position, true);

		Debug.Log("PRIZE COUNT " + count);
	}

	public void OnExit () {
		bonusModeController.chestAnimator.SetBool ("Opened", false);
		bonusModeController.chestAnimator.SetTrigger ("Exit");
		MonoSingleton<PropsManager>.Instance.StopEffects((int)EFFECT.OPENCHEST);
		MonoSingleton<PropsManager>.Instance.StopEffects((int)EFFECT.STAR);
	}

	bool IsProc (int rarity) {
		// The roll has 101 outcomes, 0 through 100. A weight of 70 passes on 71..100, which is 30
		// outcomes, so a higher weight favours the B tier.
		return Random.Range(0, 101) > rarity;
	}
}
