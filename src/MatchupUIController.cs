using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Plays the versus intro that shows both fighters' names before a battle. Start registers the
/// message listener, sets the starting layout and hides the panel. OpenMatchupPanel resets the
/// layout, clears the menu navigation stack and runs AnimateIn. AnimateIn hides the main and
/// wardrobe canvases and builds a DOTween timeline that calls AnimateOut at its end. AnimateOut
/// restores the canvases, reverses the layout and sets releaseFlag, which ends the speedline
/// coroutine and kills the looping spinner and shine tweens.
/// </summary>
public class MatchupUIController : EMonoBehaviour {

	public RectTransform panel;
	public CanvasGroup panelGlow;

	public RectTransform lightning;
	public RectTransform lightningShine;

	public RectTransform spinner;
	public CanvasGroup spinnerGroup;

	public RectTransform v;
	public RectTransform s;
	public CanvasGroup vGroup;
	public CanvasGroup sGroup;

	public CanvasGroup bg;
	public RectTransform speedlineStatic;

	public CanvasGroup centerGroup;

	public Text leftName;
	public Text rightName;

	public Canvas mainCanvas;
	public Canvas wardrobeCanvas;

	public BattleStageController battleStageController;

	public SpeedlineUIController speedlinesTop;
	public SpeedlineUIController speedlinesBottom;

	public UIMenuPanelController menuPanelController;

	public float speedlineSpeed = 20f;

	/// <summary>
	/// True while no speedline loop is running; MoveSpeedlines clears it and AnimateOut's final
	/// callbacks set it again.
	/// </summary>
	private bool releaseFlag = true;

	void Start() {
		RegisterEvents(this);
		Init();

		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts every element back in its hidden starting state, such as the wide panel, zero alphas
	/// and the collapsed spinner. Each opening therefore animates from the same start even if the
	/// previous run ended partway. Empty names fall back to "Mystery Minion".
	/// </summary>
	private void Init() {
		panel.gameObject.SetActive(true);
		panel.sizeDelta = new Vector2(3130, 1920);
		panelGlow.alpha = 0;

		lightning.sizeDelta = new Vector2(1860, 96);
		lightning.gameObject.SetActive(false);
		lightningShine.localPosition = new Vector3(1000, 0, 0);

		spinnerGroup.alpha = 0;
		spinner.sizeDelta = Vector2.zero;

		v.sizeDelta = new Vector2(1920, 1920);
		s.sizeDelta = new Vector2(1920, 1920);
		vGroup.alpha = 0;
		sGroup.alpha = 0;

		bg.alpha = 0;
		centerGroup.alpha = 1;

		GetComponent<CanvasGroup>().alpha = 1;

		leftName.text = string.IsNullOrEmpty(MonoSingleton<BattleManager>.Instance.leftName) ? "Mystery Minion" : MonoSingleton<BattleManager>.Instance.leftName;
		rightName.text = string.IsNullOrEmpty(MonoSingleton<BattleManager>.Instance.rightName) ? "Mystery Minion" : MonoSingleton<BattleManager>.Instance.rightName;
	}

	[Listen]
	public void OpenMatchupPanel(Message m) {
		Init();
		menuPanelController.ClearNavigationStack ();
		AnimateIn();
	}

	private void AnimateIn() {
        mainCanvas.enabled = false;
        wardrobeCanvas.enabled = false;

        AudioManager.Play("Multiplayer VS", "SFX_Battle", false, 0f, true, null);
		StartCoroutine(MoveSpeedlines());
		Sequence vsSeq = DOTween.Sequence();
		// V and S squeeze from 1920 wide while fading in, with S starting 0.1 s after V, so the
		// whole sub-sequence lasts 0.3 s.
		vsSeq.Append(v.DOSizeDelta(new Vector2(141, 1920), 0.2f))
			.Join(vGroup.DOFade(1, 0.2f))
			.Insert(0.1f, s.DOSizeDelta(new Vector2(156, 1920), 0.2f))
			.Insert(0.1f, sGroup.DOFade(1, 0.2f));

		Sequence panelSeq = DOTween.Sequence();
		// The appended steps run one after another: panel 0.3 s, glow 0.2 s, letters 0.3 s,
		// lightning 0.3 s. AnimateOut is therefore called about 1.1 s in.
		panelSeq.Append(panel.DOSizeDelta(new Vector2(1080, 1920), 0.3f))
			.Append(panelGlow.DOFade(1, 0.2f))
			.Append(vsSeq)
			.AppendCallback(() => lightning.gameObject.SetActive(true))
			.Append(lightning.DOSizeDelta(new Vector2(1080, 96), 0.3f))
			.AppendCallback(() => AnimateOut(3f));

        // Insert places these tweens on the same timeline at 0 s and 1 s, running alongside the
        // appended steps instead of after them.
        panelSeq.Insert(0, speedlineStatic.DOAnchorPos(new Vector2(0, -20), 2f))
			.Insert(0, bg.DOFade(1, 0.3f).SetDelay(0.1f))
			.Insert(1, spinner.DOSizeDelta(new Vector2(380, 380), 0.3f).SetDelay(0.1f))
			.Insert(1, spinnerGroup.DOFade(1, 0.3f).SetDelay(0.1f));

		// These loop forever (SetLoops(-1)) outside any sequence, so they keep running until
		// AnimateOut's callbacks kill them.
		spinner.DOLocalRotate(new Vector3(0, 0, 360), 2f, RotateMode.FastBeyond360).SetDelay(1).SetEase(Ease.Linear).SetLoops(-1);
		lightningShine.DOLocalMoveX(-1000, 1.5f, true).SetDelay(1).SetEase(Ease.Linear).SetLoops(-1);
    }

	private void AnimateOut(float delay) {

        // The canvases are re-enabled at once, before the fade-out, which starts only after the
        // delay prepended below.
        mainCanvas.enabled = true;
        wardrobeCanvas.enabled = true;
        Sequence panelSeq = DOTween.Sequence();
		panelSeq.Append(bg.DOFade(0, 0.3f))
			.Insert(0.1f, centerGroup.DOFade(0, 0.3f))
			.Insert(0.1f, lightning.DOSizeDelta(new Vector2(1860, 96), 0.3f))
			.AppendCallback(() => lightning.gameObject.SetActive(false))
			.Append(panelGlow.DOFade(0, 0.2f))
			.Append(panel.DOSizeDelta(new Vector2(3130, 1920), 0.3f))
			.AppendCallback(() => releaseFlag = true)
			.AppendCallback(() => spinner.DOKill())
			.AppendCallback(() => lightningShine.DOKill())
			.PrependInterval(delay);
	}

	/// <summary>
	/// The releaseFlag check keeps a second opening from starting another loop while one is
	/// running. Top lines move left and bottom lines right once per frame until AnimateOut sets the
	/// flag.
	/// </summary>
	private IEnumerator MoveSpeedlines() {
		if (releaseFlag) {
			releaseFlag = false;
			while (!releaseFlag) {
				speedlinesTop.Move(-speedlineSpeed);
				speedlinesBottom.Move(speedlineSpeed);
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
