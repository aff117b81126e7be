/*
 * Drives the main menu HUD. It writes formatted counters, fill bars, the boss timer and the fight
 * button sprites, and plays DOTween glows and pulses on them. The food counter is animated rather
 * than set: SetFoodCount records a target or a queued target, and Update calls UpdateFoodCount
 * every frame. That eases the shown count down toward the target and the lag bar toward the food
 * bar. A queued target takes over only once the shown count has drained, and then the food bar
 * tweens to full. Start reads the stage manager's boss timer once, and SetBossTimer's bar depends
 * on that.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuView : MonoBehaviour
{
	private const string CM_MACHINEFRONT = "MachineFront";

	[Header("PREFAB")]
	[HideInInspector] public Sprite[] megaBite;
	[HideInInspector] public Sprite[] gigaBite;

	[Header("CANVAS OBJECT")]
	public Image imgMinion;
	public Image imgFood;
	public Image imgFoodLag;
	public Image imgMinionBarBG;
	public Image imgTimerBar;
	public Image imgMinionBarGlow;
	public Image imgFightBossOn;
	public Image imgFightBossOff;
	public Image imgGlow;
	public Text txtTotalHPS;
	public Text txtCoinCount;
	public Text txtGemCount;
	public Text txtFoodCount;
	public TextMesh txtDeliveryCount;
	public Text txtBossTimer;
	public Text txtMinionMax;
	public GameObject btnFight;
	public GameObject btnCancel;
	public GameObject maxBar;
	public GameObject btnFightBossOn;
	public Animation timerAnimation;
	public Animation fightBossAnimation;

	[Header("LEVEL OBJECT")]
	public SpriteRenderer sprDonutLightGlow;
	public SpriteRenderer sprBossFoodIcon;
	public TextMesh tmDeliveryText;


	/// <summary>
	/// Reciprocal of the stage's boss timer, set in Start, so the timer bar needs only a
	/// multiplication; with a 30 second timer, 15 seconds left gives a fill of 0.5.
	/// </summary>
	private float invBossTimer;
	private int currentFoodCount;
	private int targetFoodCount;
	/// <summary>
	/// Value waiting to become targetFoodCount; -1 means nothing is queued.
	/// </summary>
	private int queuedTargetFoodCount;
	/// <summary>
	/// Last maximum passed to SetFoodCount, reused every frame by UpdateFoodCount.
	/// </summary>
	private int maxValue;

	/// <summary>
	/// True while the fight button tilt runs, so PlayFightAnimation ignores calls until the tilt
	/// ends.
	/// </summary>
	private bool isplaying;

	public string DEFAULT = "Default";
	public string ENTER = "Enter";
	public string EXIT = "Exit";

	private string min = string.Empty;
	private string sec = string.Empty;
	private string mils = string.Empty;
	private string currentAnimation = string.Empty;

	void Start()
	{
		// Puts the delivery TextMesh on the MachineFront sorting layer at order 1000, so it draws
		// over lower orders on that layer.
		txtDeliveryCount.GetComponent<Renderer>().sortingLayerName = CM_MACHINEFRONT;
		txtDeliveryCount.GetComponent<Renderer>().sortingOrder = 1000;
		invBossTimer = 1 / MonoSingleton<MainStageManager>.Instance.bossTimer;
		queuedTargetFoodCount = -1;
		UpdateFoodCount(true);
	}

	void Update()
	{
		UpdateFoodCount();
	}

	public void SetFightBossStatus(int stage)
	{
		// Stage 0 and every fifth stage use the gigaBite pair; stage 10 uses gigaBite and stage 7
		// uses megaBite. Index 0 is the off sprite and index 1 the on sprite.
		if (stage % 5 == 0) {
			imgFightBossOff.sprite = gigaBite[0];
			imgFightBossOn.sprite = gigaBite[1];
			imgGlow.color = new Color(0.99f, 0.31f, 0.32f, 1);
		} else {
			imgFightBossOff.sprite = megaBite[0];
			imgFightBossOn.sprite = megaBite[1];
			imgGlow.color = new Color(0.98f, 0.81f, 0.38f, 1);
		}
	}

	public void SetImageMinion(float value)
	{
		if (imgMinion != null) {
			imgMinion.fillAmount = value;
		}
	}

	public void GlowDonutLight()
	{
		sprDonutLightGlow.color = new Color(1, 1, 1, 0);
		float alpha = 0f;
		// Tweens x from 0 to 1 over 0.4 s, and the two yoyo loops bring it back to 0, so the glow
		// rises and fades in 0.8 s; the delivery text copies the food icon's colour.
		DOTween.To(() => alpha, (x) => {
			sprDonutLightGlow.color = Color.Lerp(new Color(1, 1, 1, 0), Color.white, x);
			sprBossFoodIcon.color = Color.Lerp(new Color(0, 0, 0, 0.3f), new Color(1, 1, 1, 0.7f), x);
			tmDeliveryText.color = sprBossFoodIcon.color;
			alpha = x;
		}, 1f, 0.4f).SetLoops(2, LoopType.Yoyo);
	}

	public void GlowMinionBar(System.Action onComplete)
	{
		// Keeps the glow's own colour, so the tween changes only alpha, from 0 to 1 and back;
		// onComplete runs after both loops.
		var glowColor = imgMinionBarGlow.color;
		imgMinionBarGlow.color = glowColor.SetA(0f);
		imgMinionBarGlow.DOColor(glowColor.SetA(1f), 0.2f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
			onComplete();
		});
	}

	public void SetImageFood(int value, int maxValue)
	{
		// Multiplying by 1f forces float division, so 3 of 4 gives 0.75 rather than 0.
		float fill = (value * 1f) / maxValue;
		if (imgFood != null) {
			imgFood.fillAmount = fill;
		}
	}

	public void SetTotalHPS(int value)
	{
		if (txtTotalHPS != null)
			txtTotalHPS.text = Number.FormatTruncated(value) + " HPS";
	}

	public void SetTotalCoin(int value)
	{
		if (txtCoinCount != null)
			txtCoinCount.text = Number.FormatTruncated(value);
	}

	public void SetTotalGem(int value)
	{
		if (txtGemCount != null)
			txtGemCount.text = Number.FormatTruncated(value);
	}

	public void SetMinionCount(float value, float maxValue)
	{
        float minionPoints = value / maxValue;
		SetImageMinion(minionPoints);
    }

	/// <summary>
	/// A queued value is stored as given and applied only once the shown count stops draining. Any
	/// other value becomes the target at once, clamped at 0. The label shows targetFoodCount right
	/// away, so a queued call still shows the old target.
	/// </summary>
	public void SetFoodCount(int value, int maxValue, bool isQueued = false)
	{
		this.maxValue = maxValue;

		if (isQueued) {
			queuedTargetFoodCount = value;
		}
		else {
			targetFoodCount = Mathf.Max(value, 0);
		}

		if (txtFoodCount != null)
			txtFoodCount.text = Number.FormatTruncated(targetFoodCount);
	}

	private void UpdateFoodCount(bool init = false)
	{
		// The lag bar closes 10% of its gap to the food bar each frame, so it trails behind it.
		imgFoodLag.fillAmount = Mathf.Lerp(imgFoodLag.fillAmount, imgFood.fillAmount, 0.1f);
		if (init || currentFoodCount > targetFoodCount) {
			// Steps 20% of the way down and floors the result. From 100 toward 50 the count goes
			// 90, 82, 75 and so on, and from 51 it lands on 50, so it never drops below the
			// target.
			currentFoodCount = Mathf.FloorToInt(Mathf.Lerp(currentFoodCount, targetFoodCount, 0.2f));
			if (txtFoodCount != null)
				txtFoodCount.text = Number.FormatTruncated(currentFoodCount);

			SetImageFood(targetFoodCount, maxValue);
		}
		else {
			// Reached only when the shown count is at or below the target; a pending queued value
			// now becomes the target and the bar fills.
			if (queuedTargetFoodCount >= 0) {
				targetFoodCount = queuedTargetFoodCount;
				queuedTargetFoodCount = -1;
				FillFoodBar(targetFoodCount);
			}

			// Snaps the shown count to the target, so increases appear at once without easing.
			currentFoodCount = targetFoodCount;
		}
	}

	private void FillFoodBar(int newValue)
	{
		// Waits 0.3 s, fills the food bar to full over 0.2 s, then writes the target into the
		// label.
		imgFood.DOFillAmount(1f, 0.2f).SetDelay(0.3f).OnComplete(() => {
			if (txtFoodCount != null)
				txtFoodCount.text = Number.FormatTruncated(targetFoodCount);
		});
	}

	public void SetDeliveryCount(int value, int maxValue)
	{
		if (txtDeliveryCount != null)
			txtDeliveryCount.text = value.ToString() + " - " + maxValue.ToString();
	}

	public void SetBossTimer(float value)
	{
		if (txtBossTimer != null) {
			txtBossTimer.text = ComputeTimer(value);
			imgTimerBar.fillAmount = (value * invBossTimer);
		}

	}

	public void SetMinionBarBG (bool ismax)
	{
		maxBar.SetActive(ismax);
		if (ismax) {
			// Pulses the max label's alpha to 0 and back forever; the other branch kills the tween
			// and leaves whatever alpha it had reached.
			txtMinionMax.DOFade(0f, 0.5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		} else {
			txtMinionMax.DOKill();
		}
	}

	/// <summary>
	/// Returns seconds within the minute and hundredths, each padded to two digits; 65.5 gives "05"
	/// and "50", so "05.50".
	/// </summary>
	public string ComputeTimer(float time)
	{
		min = ((int)(time / 60)).ToString ();
		sec = ((int)(time % 60)).ToString ();
		mils = ((int)Mathf.Abs(time * 100 % 100)).ToString ();

		if (min.Length == 1) {
			min = "0" + min;
		}

		if (sec.Length == 1) {
			sec = "0" + sec;
		}

		if (mils.Length == 1) {
			mils = "0" + mils;
		}
		return sec + "." + mils;
	}

	public void PlayTimerAnimation(string name)
	{
		if (timerAnimation != null) 
		{
			// PlayNow starts the 0.3 s crossfade at once, and StopAll stops the other clips.
			timerAnimation.CrossFadeQueued (name, 0.3f, QueueMode.PlayNow, PlayMode.StopAll);
		}
	}

	public void PlayFightAnimation(string name)
	{
		if (fightBossAnimation != null) {
			if (isplaying) return;
			// Asking again for the last requested clip does not replay it. Instead the button
			// holder tilts to -10 degrees on X over 0.15 s. When that step ends, the flag clears
			// and the rotation resets to identity.
			if (currentAnimation == name) 
			{
				isplaying = true;
				Transform buttonHolder = btnFight.transform.parent;
				buttonHolder.DORotate(new Vector3(-10f, 0, 0), 0.15f).SetLoops(1, LoopType.Yoyo).OnStepComplete(() => {
					isplaying = false;
					buttonHolder.rotation = Quaternion.identity;
				});
			}
			else 
			{
				fightBossAnimation.Play(name);
			}
			currentAnimation = name;
		}
	}

	public void ShowFightButtonWarning(bool show)
	{
		var cg = btnFightBossOn.GetComponent<CanvasGroup>();
		// Kills any earlier pulse and resets alpha first, so repeated calls don't stack fades.
		cg.DOKill();
		cg.alpha = 1;
		if (show) {
			cg.DOFade(0f, 0.5f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
		}
		else {
			cg.alpha = 1; 
			cg.DOKill();
		}
	}
}
