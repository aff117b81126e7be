/*
 * Runs the tap-to-open chest bonus. Activate resets the counter and opens a tap window. Each
 * ProcessTap raises the glow alpha toward the required count, and reaching that count opens the
 * chest and fires onSuccess. Deactivate closes the window and fires onFail if the count fell
 * short. Both move the tutorial between BEFOREFEED and TAPCHEST.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class BonusModeController : MonoSingleton<BonusModeController> {
	public Transform chest;
	ObjectShake shake;
	public SpriteRenderer glow;

	/// <summary>
	/// The bonus mode active. The player can tap to gain a bonus
	/// </summary>
	public bool bonusModeActive = false;
	
	int currentTaps;
	int requiredTaps;
	float requiredTapsInverse;
	float barRatio;

	public UnityEvent onSuccess;
	public UnityEvent onFail;

    public Animator chestAnimator;

	public bool debugMode = false;

	void Awake () {
		Init();
		// Both tap counts are still 0 here, so Deactivate skips onFail and only clears state.
		Deactivate();
	}

	// Use this for initialization
	void Start () {
		shake = GetComponentInChildren<ObjectShake>();
		Reset(30);
		if (debugMode) {
			Activate();
		}
	}

	void OnEnable () {
		Reset(30);
	}

	/// <summary>
	/// Activate when chest touched.
	/// </summary>
	public void Activate () {
		// Every Reset spawns a smoke effect. SetActive(true) on an inactive object also triggers
		// OnEnable, which calls Reset again.
		Reset(30);
		bonusModeActive = true;
		gameObject.SetActive(true);
		chestAnimator.SetBool ("Entered", true);
		MonoSingleton<PropsManager>.Instance.PlayEffects((int)EFFECT.OPENCHEST, FXType.FXRAY);
		PController.instance.BonusAnimation(bonusModeActive);
		if (MonoSingleton<GameManager>.Instance.isTutorial && MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.BEFOREFEED) {
			MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(TutorialState.TAPCHEST);
		}
	}

	/// <summary>
	/// ProcessTap() checks if chest is opened. If it is, add some taps.
	/// </summary>
	public void ProcessTap () {
		if (bonusModeActive || debugMode) {
			if (currentTaps < requiredTaps) {

                // For example, tap 15 of 30 gives 15 * (1/30) = 0.5, so the glow is half opaque.
                barRatio = (++currentTaps) * requiredTapsInverse;

				glow.color = new Color(1f, 1f, 0f, barRatio);
				chestAnimator.SetTrigger ("Tap");

				// debugMode counts taps but never completes. Otherwise success happens once,
				// because later taps fail the currentTaps < requiredTaps check until the next
				// Reset.
				if (barRatio >= 1 && !debugMode) {
					glow.DOFade(0f, 1f);
					chestAnimator.SetBool ("Entered", false);
					chestAnimator.SetBool ("Opened", true);
					AudioManager.Play ("Treasure Chest Open", "SFX_Main");
					// Call success event
					if (onSuccess != null) {
						onSuccess.Invoke();
					}
				}
			}
		}
	}

	public void Reset (int requiredTaps) {
		currentTaps = 0;
		this.requiredTaps = requiredTaps;
		// The reciprocal is cached so that each tap multiplies; requiredTaps must be non-zero.
		requiredTapsInverse = 1.0f / requiredTaps;
		barRatio = 0;
		GameObject smoke = MonoSingleton<NPoolManager>.Instance.Spawn("smoke", transform.position, Quaternion.identity);
		smoke.transform.localScale = new Vector3(4f, 4f, 4f);
	}


	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	public void Deactivate() {
		if (currentTaps < requiredTaps) {
			if (onFail != null) {
				onFail.Invoke();
			}
			chestAnimator.SetBool ("Entered", false);
			glow.DOFade(0f, 0.3f);
		}

		bonusModeActive = false;
		if (PController.instance != null) {
			PController.instance.BonusAnimation(false);
		}
		if (MonoSingleton<GameManager>.Instance.isTutorial && MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.TAPCHEST) {
			// Players above level 1 leave the tutorial; the rest go back to BEFOREFEED, which
			// Activate moves to TAPCHEST again.
			MonoSingleton<TutorialManager>.Instance.ChangeTutorialState (MonoSingleton<DataManager>.Instance.GetPlayerData.Level > 1 ? TutorialState.NONE : TutorialState.BEFOREFEED);
		}
	}
}
