/*
 * Plays a boss announcement. Two projectors slide in, their light sources and a central beam grow,
 * a shine sweeps across and the title bobs, then everything retracts after a second. Initialize
 * kills running tweens and snaps each element to its closed layout, so ShowPanel can restart
 * mid-animation. SetMode chooses the MEGA or GIGA title and colours.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossPanelController : MonoBehaviour {

	public RectTransform light;
	public RectTransform leftProjector;
	public RectTransform rightProjector;
	public RectTransform leftLightSource;
	public RectTransform rightLightSource;
	public RectTransform bossText;
	public RectTransform shine;
	public Text shadow;
	public Text text;

	public Color megaColor;
	public Color gigaColor;

	public Image leftLightSourceImage;
	public Image rightLightSourceImage;
	public Image lightImage;
	public Image highlightImage;

	void Start () {
		Initialize();
		light.gameObject.SetActive (false);
		leftProjector.gameObject.SetActive (false);
		rightProjector.gameObject.SetActive (false);
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.I)) {
			ShowPanel (false);
		}
		if (Input.GetKeyDown (KeyCode.O)) {
			ShowPanel (true);
		}
	}

	public void ShowPanel (bool isGiga) {
		light.gameObject.SetActive (true);
		leftProjector.gameObject.SetActive (true);
		rightProjector.gameObject.SetActive (true);

		Initialize();

		SetMode (isGiga);

		leftProjector.DOAnchorPos (Vector2.zero, 0.1f);
		rightProjector.DOAnchorPos (Vector2.zero, 0.1f);
		leftLightSource.DOSizeDelta (new Vector2(52f, 374f), 0.1f);
		rightLightSource.DOSizeDelta (new Vector2(52f, 374f), 0.1f);
		light.DOSizeDelta (new Vector2(0f, 374f), 0.1f).SetDelay (0.1f);
		shine.DOAnchorPos (new Vector2(-1100f, 0), 0.3f).SetDelay (0.2f);
		// This loops forever between y 15 and 25, once every 0.05 s. HidePanel doesn't stop it;
		// only the next Initialize does.
		bossText.DOAnchorPos (new Vector2(0f, 25f), 0.05f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
		// The retract tweens are queued now with a 1 s delay, so the panel stays up for about one
		// second.
		HidePanel (1.0f);
	}

	public void HidePanel (float delay = 0.0f) {
		leftProjector.DOAnchorPos (new Vector2(-60f, 0f), 0.1f).SetDelay (delay);
		rightProjector.DOAnchorPos (new Vector2(60f, 0f), 0.1f).SetDelay (delay);
		leftLightSource.DOSizeDelta (Vector2.zero, 0.1f).SetDelay (delay);
		rightLightSource.DOSizeDelta (Vector2.zero, 0.1f).SetDelay (delay);
		// Only the beam tween deactivates the objects. All retract tweens end together, at delay +
		// 0.1 s.
		light.DOSizeDelta (Vector2.zero, 0.1f).SetDelay (delay).OnComplete (() => {
			light.gameObject.SetActive(false);
			leftProjector.gameObject.SetActive (false);
			rightProjector.gameObject.SetActive (false);
		});
	}

	void SetMode(bool isGiga) {
		string text = isGiga ? "GIGA BITE!" : "MEGA BITE!";
        this.text.text = text;
		this.shadow.text = text;
        Color color = isGiga ? gigaColor : megaColor;
		this.leftLightSourceImage.color = color;
		this.rightLightSourceImage.color = color;
		this.lightImage.color = color.SetA (0.5f);
		this.highlightImage.color = color;
		this.shadow.color = color;
	}

	void Initialize () {
		// false kills the tweens without jumping to their end values. The assignments below must
		// follow the kills, or live tweens would overwrite them.
		leftProjector.DOKill (false);
		rightProjector.DOKill (false);
		leftLightSource.DOKill (false);
		rightLightSource.DOKill (false);
		light.DOKill (false);
		shine.DOKill (false);
		bossText.DOKill (false);

		leftProjector.anchoredPosition = new Vector2(-60f, 0f);
		rightProjector.anchoredPosition = new Vector2(60f, 0f);
		leftLightSource.sizeDelta = Vector2.zero;
		rightLightSource.sizeDelta = Vector2.zero;
		light.sizeDelta = Vector2.zero;
		shine.anchoredPosition = new Vector2(1100f, 0);
		bossText.anchoredPosition = new Vector2(0f, 15f);
	}
}
