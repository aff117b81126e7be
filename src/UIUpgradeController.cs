/*
 * Runs the upgrade panel: it prices and buys player level-ups, stores minion level changes,
 * promotes full minion tiers, and refreshes every upgrade view and player stat label. Most actions
 * end in UpdateContentButtonStatus, which first advances the tutorial and then refreshes each
 * cached UIUpgradeView and the player labels, so the affordability tints keep up with coins.
 * Discounts come from MainStageManager.dpuPrice, a fraction taken off each player price. ShowPanel
 * and HideUpgradePanel share the showPanel flag, which is true while the panel is closed and
 * decides which way the next toggle animates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIUpgradeController : MonoSingleton<UIUpgradeController> {
	public Transform upgradeContent, btnUp;
	public GameObject stagePanel, scrollPanel, menuContainer;
	public Transform camera;
	public Button screenshotButton;
	public Text txtLevel, txtHPS, txtPrice, txtPlusHPS, txtUpgradeHPS, txtUpgradePrice, txtStage;
	public Image btnLevelUp, btnUpgrade, btnGlowMain, btnGlowPlayer, btnGlowMinion;
	public Sprite[] minionIcon;
	public Image arrowTop, arrowBottom;

	/// <summary>
	/// Running cost total written by ComputeCoin and exposed through totalCoin.
	/// </summary>
	private int _totalCoin = 0;
	private UIUpgradeView[] upgradeViews;
	private MinionDataManager minionDataManager;
	private DataManager dataManager;
	private ADMController admController;

	/// <summary>
	/// True while the panel is closed, so the next ShowPanel call opens it; HideUpgradePanel also
	/// sets it.
	/// </summary>
	private bool showPanel = true;

	//Multiplier
	private float levelUpPriceMultiplier = 1.15f;
	private float upgradePriceMultiplier = 1.50f;
	private float levelUpHPSMultiplier = 1.10f;
	private float upgradeHPSMultiplier = 2.15f;

	private float minionPriceMultiplier = 1.05f;
	private float minionUpgradeMultiplier = 1.08f;

	public int totalCoin { get { return _totalCoin; } set { _totalCoin = value; } }
	/// <summary>
	/// True when MainStageManager has a positive player discount; dpuPrice is a fraction, so 0.1
	/// removes 10% of a price.
	/// </summary>
	private bool isDPU { get { return MonoSingleton<MainStageManager>.Instance.dpuPrice > 0f ? true : false; } }
	public bool isDMU { get { return MonoSingleton<MainStageManager>.Instance.dmuPrice > 0f ? true : false; } }

	private bool tutorialPlayer = true;
	private bool tutorialMinion = true;

	#region UNITY CALLBACKS
	/// <summary>
	/// Caches the upgrade views while upgradeContent is still active, since Start deactivates it
	/// only afterwards; this view order is the index order used by GetUpgradeView and SetPanelIcon.
	/// </summary>
	void Awake() {
		OverrideSingletonGrouping();
		//init databases
		upgradeViews = upgradeContent.GetComponentsInChildren<UIUpgradeView>();
		minionDataManager = MinionDataManager.instance;
		admController = ADMController.instance;
		dataManager = MonoSingleton<DataManager>.Instance;
	}

	/// <summary>
	/// Subscribes to new minion drops, then computes costs and fills the views and player labels
	/// before hiding the content, so the panel starts closed but already populated.
	/// </summary>
	void Start() {
		//init event listeners
		MonoSingleton<DropController>.Instance.onCreateMinion += OnCreateMinion;
		//always update button status of content
		ComputeCoin();
		UpdateContentButtonStatus();
		SetPanelIcon();
		UpdatePlayerStatus(dataManager.GetPlayerData);
		UpdateAdvancePlayerStatus(dataManager.GetPlayerData);

		upgradeContent.gameObject.SetActive(false);
		AnimateArrow();
	}
	#endregion

	/// <summary>
	/// Blinks the two arrows in turn forever: 0.2s of fade-ins, a 0.4s hold, 0.2s of fade-outs and
	/// a 0.4s pause make a 1.2s cycle.
	/// </summary>
	private void AnimateArrow() {
		Sequence s = DOTween.Sequence();
		s.Append(arrowBottom.DOFade(1, 0.1f));
		s.Append(arrowTop.DOFade(1, 0.1f));
		s.AppendInterval(0.4f);
		s.Append(arrowBottom.DOFade(0, 0.1f));
		s.Append(arrowTop.DOFade(0, 0.1f));
		s.AppendInterval(0.4f);
		s.SetLoops(-1);
	}

	#region EVENT LISTENERS
	/// <summary>
	/// Counts a new minion into tier 0; below MaxOwned the tier is unlocked, saved and the total
	/// HPS refreshed, otherwise the full tier is promoted.
	/// </summary>
	private void OnCreateMinion() {
		DataMinion minionData = dataManager.GetDataMinion(0);
		minionData.Owned++;
		if (minionData.Owned < minionData.MaxOwned) {
			minionData.IsLocked = false;
			dataManager.SetDataMinion(minionData, 0);
			UpdateContentButtonStatus();
			messenger.Send("SetTotalHPS");
		}
		else {
			// In this branch the incremented count is not passed to SetDataMinion, and
			// UpgradeAvailableMinion checks tier 0 against MaxOwned - 1.
			UpgradeAvailableMinion();
			MonoSingleton<MainStageManager>.Instance.mainMenuController.SetMinionBarBG();
			UpdateContentButtonStatus();
		}
	}
	#endregion

	public void ShowButtonGlow(Image img) {
		img.DOFade(1, 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	/// <summary>
	/// DOKill(false) stops the yoyo loop without jumping to its end, so the fade to 0 starts from
	/// the current alpha.
	/// </summary>
	public void HideButtonGlow(Image img) {
		img.DOKill(false);
		img.DOFade(0, 0.5f);
	}

	//this is for minion o upgrade
	public void UpgradeAvailableMinion() {
		// Walks the tiers in ascending order: a tier at its threshold is emptied and adds one to
		// the next tier, unlocking it, while the last tier is only emptied. The next tier is saved
		// before the loop reads it, so a promotion that fills it cascades in the same pass.
		// Example: tier 0 with MaxOwned 5 and Owned 4 resets to 0 and tier 1 gains one.
		for (int i = 0; i < dataManager.MaxMinion; i++) {
			DataMinion tierData = dataManager.GetDataMinion(i);
			// Tier 0 uses one less than MaxOwned, matching how OnCreateMinion calls this without
			// storing its incremented count.
			int ownedCheck = (i == 0) ? tierData.MaxOwned - 1 : tierData.MaxOwned;
			if (!tierData.IsLocked && tierData.Owned == ownedCheck) {
				tierData.Owned = 0;
				if (i + 1 < dataManager.MaxMinion) {
					UpgradeMinion((NMinionType)(i + 1));
					DataMinion nextTierData = dataManager.GetDataMinion(i + 1);
					nextTierData.IsLocked = false;
					nextTierData.Owned++;
					dataManager.SetDataMinion(nextTierData, i + 1);
				}
				dataManager.SetDataMinion(tierData, i);
			}
		}
	}

	public void UpgradeMinion(NMinionType type) {
		MonoSingleton<DropController>.Instance.UpgradeMinion(type);
	}

	public UIUpgradeView GetUpgradeView(int index) {
		return upgradeViews[index];
	}

	#region PUBLIC METHODS

	/// <summary>
	/// Moves the tutorial from IDLE to UPGRADEONE when unlocked minion 0 is still level 1 and
	/// affordable. The player check runs only if the state is still IDLE, so the minion step wins
	/// when both apply.
	/// </summary>
	private void CheckForTutorial() {
		if (MonoSingleton<GameManager>.Instance.isTutorial) {
			if (MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.IDLE) {
				if (!dataManager.GetDataMinion(0).IsLocked) {
					if (dataManager.GetDataMinion(0).Price <= MonoSingleton<GameManager>.Instance.coins) {
						if (dataManager.GetDataMinion(0).Level == 1) {
							MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(TutorialState.UPGRADEONE);
						}
					}
				}
			}

			if (MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.IDLE) {
				if (dataManager.GetPlayerData.Price <= MonoSingleton<GameManager>.Instance.coins) {
					if (dataManager.GetPlayerData.Level == 1) {
						MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(TutorialState.UPGRADETWO);
					}
				}
			}
		}
	}

	/// <summary>
	/// The tutorial check runs first so the views refresh against the new state; the player labels
	/// and advance button are rebuilt from current coins on every call.
	/// </summary>
	public void UpdateContentButtonStatus() {

		CheckForTutorial();

		for (int i = 0; i < upgradeViews.Length; i++) {
			upgradeViews[i].UpdateButtonStatus();
		}
		MonoSingleton<MainStageManager>.Instance.mainMenuController.UpdatePlayerStatView();
		UpdatePlayerStatus(dataManager.GetPlayerData);
		UpdateAdvancePlayerStatus(dataManager.GetPlayerData);
	}

	/// <summary>
	/// Pairs views and icons by index, so minionIcon needs at least as many sprites as there are
	/// views.
	/// </summary>
	public void SetPanelIcon() {
		for (int i = 0; i < upgradeViews.Length; i++) {
			upgradeViews[i].SetIcon(minionIcon[i]);
		}
	}
	#endregion

	public void ShowPanel() {
		// During the tutorial the panel stays locked for states ordered before UPGRADEONE
		// unless the tutorial manager reports idle.
		if (MonoSingleton<GameManager>.Instance.isTutorial && MonoSingleton<TutorialManager>.Instance.GetCurrentState < TutorialState.UPGRADEONE && !MonoSingleton<TutorialManager>.Instance.isIdle) return;

		//upgrade menu animation
		RectTransform upgradeRectTransform = GetComponent<RectTransform>();// anim upgrade menu
		Vector3 buttonRotation = btnUp.localRotation.eulerAngles;

		// Opening moves the UPGRADEONE and UPGRADETWO tutorial states on to their upgrade steps
		// and enables and refreshes the content. It then slides the panel to y 115 and the camera
		// down to -1.8 while the toggle button flips 180 degrees.
		if (showPanel) {
			//tutorial
			if (MonoSingleton<GameManager>.Instance.isTutorial) {
				if (MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.UPGRADEONE) {
					MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(TutorialState.UPGRADEMINION);
				}
				if (MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.UPGRADETWO) {
					MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(TutorialState.UPGRADEPLAYER);
				}
			}

			upgradeContent.gameObject.SetActive(true);
			UpdateContentButtonStatus();
			camera.DOLocalMoveY(-1.8f, 0.2f);

			upgradeRectTransform.DOAnchorPos(new Vector2(0, 115), 0.2f);
			buttonRotation.z = 180;
			showPanel = false;
		}
		else {
			camera.DOLocalMoveY(0, 0.2f);
			// Content is disabled only in OnComplete so it stays visible during the 0.2s slide to
			// y -450.
			upgradeRectTransform.DOAnchorPos(new Vector2(0, -450), 0.2f).OnComplete(() => {
				upgradeContent.gameObject.SetActive(false);
			});
			buttonRotation.z = 0;
			showPanel = true;
		}
		btnUp.transform.localRotation = Quaternion.Euler(buttonRotation);
	}

	/// <summary>
	/// show true restores the normal layout: the panel goes to its closed spot at -450, the stage
	/// panel returns to zero, and the screenshot button becomes clickable only after it fades in.
	/// show false pushes everything off screen.
	/// </summary>
	public void HideUpgradePanel(bool show) {
		RectTransform upgradeRectTransform = GetComponent<RectTransform>();
		RectTransform panelRectTransform = stagePanel.GetComponent<RectTransform>();
		if (show) {
			showPanel = true;
			upgradeRectTransform.DOAnchorPos(new Vector2(0, -450), 0.2f, true);
			screenshotButton.image.DOFade(1, 0.2f).OnComplete(() => {
				screenshotButton.interactable = true;
			});
			panelRectTransform.DOAnchorPos(Vector2.zero, 0.2f).OnComplete(() => {
				upgradeContent.gameObject.SetActive(false);
				UpdateContentButtonStatus();
			});
		}
		else {
			// Closes an open panel through ShowPanel so the camera returns to 0; showPanel is then
			// left false, so a following ShowPanel call takes its closing branch.
			if (!showPanel) {
				ShowPanel();
			}
			showPanel = false;
			panelRectTransform.DOAnchorPos(new Vector2(0, -200), 0.2f, true);
			screenshotButton.interactable = false;
			screenshotButton.image.DOFade(0, 0.2f);
			upgradeRectTransform.DOAnchorPos(new Vector2(0, -760), 0.2f).OnComplete(() => {
				upgradeContent.gameObject.SetActive(false);
			});
		}
	}

	/// <summary>
	/// Sums the level-up and upgrade costs of owned minions. Example: a base level-up of 100 at
	/// level 2 gives round(100 × 1.05²) = 110, and a base upgrade of 50 with 3 upgrades gives
	/// round(50 × 1.08 × 3) = 162, adding 272.
	/// </summary>
	public void ComputeCoin() {
		int upgradeTotal = 0;
		int levelUpTotal = 0;
		for (int i = 0; i < minionDataManager.MinionCount; i++) {
			MinionData minion = minionDataManager.GetMinionData(i);
			if (minion.Owned > 0) {
				int levelUp = Mathf.RoundToInt(minion.BaseLevelUpPrice * Mathf.Pow(minionPriceMultiplier, minion.Level));
				upgradeTotal += Mathf.RoundToInt(minion.BaseUpgradePrice * (minionUpgradeMultiplier * minion.MinionUpgradeCount));
				levelUpTotal += levelUp;
			}
		}
		_totalCoin = levelUpTotal + upgradeTotal;

		// When no owned minion adds any cost, falls back to pricing minion 0 whether or not it is
		// owned.
		if (_totalCoin == 0) {
			MinionData minion = minionDataManager.GetMinionData(0);
			int levelUp = Mathf.RoundToInt(minion.BaseLevelUpPrice * Mathf.Pow(minionPriceMultiplier, minion.Level));
			upgradeTotal += Mathf.RoundToInt(minion.BaseUpgradePrice * (minionUpgradeMultiplier * minion.MinionUpgradeCount));
			levelUpTotal += levelUp;
			_totalCoin = levelUpTotal + upgradeTotal;
		}
	}

	#region MINION UPGRADE LOGIC
	/// <summary>
	/// Advance values are set from the current level before 10 levels are added; ResetValue then
	/// runs on the new level.
	/// </summary>
	public void AdvanceLevelUpMinion(int index) {
		DataMinion minionData = dataManager.GetDataMinion(index);
		minionData.SetAdvanceLevelUpValue();
		minionData.Level += 10;
		minionData.ResetValue();
		dataManager.SetDataMinion(minionData, index);
	}

	/// <summary>
	/// Minion 0's first level-up closes the UPGRADEMINION tutorial step back to IDLE.
	/// </summary>
	public void LevelUpMinion(int index) {
		DataMinion minionData = dataManager.GetDataMinion(index);
		if (MonoSingleton<GameManager>.Instance.isTutorial) {
			if (index == 0) {
				if (minionData.Level == 1) {
					if (MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.UPGRADEMINION) {
						MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(TutorialState.IDLE);
					}
				}
			}
		}

		minionData.Level++;
		minionData.SetValue();
		dataManager.SetDataMinion(minionData, index);
	}

	/// <summary>
	/// Applies the discount, then buys only if coins cover the price. Example: a price of 200 with
	/// dpuPrice 0.1 costs 200 - 20 = 180. The tutorial step advances on a level-1 attempt even when
	/// the purchase is refused.
	/// </summary>
	public void LevelUpPlayer() {
		DataPlayer playerData = dataManager.GetPlayerData;
		if (isDPU) {
			playerData.Price -= Mathf.RoundToInt(playerData.Price * MonoSingleton<MainStageManager>.Instance.dpuPrice);
		}
		if (MonoSingleton<GameManager>.Instance.isTutorial) {
			if (playerData.Level == 1) {
				if (MonoSingleton<TutorialManager>.Instance.GetCurrentState == TutorialState.UPGRADEPLAYER) {
					// From stage 2 on, the tutorial moves to MAINSTAGE instead of IDLE.
					MonoSingleton<TutorialManager>.Instance.ChangeTutorialState(MonoSingleton<GameManager>.Instance.stage > 1 ? TutorialState.MAINSTAGE : TutorialState.IDLE);
				}
			}
		}

		if (playerData.Price <= MonoSingleton<GameManager>.Instance.coins) {
			MonoSingleton<GameManager>.Instance.coins -= playerData.Price;
			playerData.Level++;
			playerData.SetValue();
			dataManager.GetPlayerData = playerData;
		}
		UpdateContentButtonStatus();
	}

	/// <summary>
	/// Buys a 10-level jump at the discounted PriceAdvance: HPSAdvance is added before SetValue
	/// runs on the raised level, and coins are taken afterwards.
	/// </summary>
	public void AdvanceLevelUpPlayer() {
		DataPlayer playerData = dataManager.GetPlayerData;
		playerData.SetAdvancePlayerValue();

		if (isDPU) {
			playerData.PriceAdvance -= Mathf.RoundToInt(playerData.PriceAdvance * MonoSingleton<MainStageManager>.Instance.dpuPrice);
		}
		if (playerData.PriceAdvance <= MonoSingleton<GameManager>.Instance.coins) {
			playerData.HPS += playerData.HPSAdvance;
			playerData.Level += 10;
			playerData.SetValue();
			MonoSingleton<GameManager>.Instance.coins -= playerData.PriceAdvance;
			dataManager.GetPlayerData = playerData;
			MonoSingleton<MainStageManager>.Instance.mainMenuController.UpdatePlayerStatView();
		}
		UpdateContentButtonStatus();
	}

	/// <summary>
	/// Shows the advance button with its HPS gain and discounted price only while coins cover that
	/// price; otherwise the button is hidden.
	/// </summary>
	public void UpdateAdvancePlayerStatus(DataPlayer data) {
		data.SetAdvancePlayerValue();

		if (isDPU) {
			data.PriceAdvance -= Mathf.RoundToInt(data.PriceAdvance * MonoSingleton<MainStageManager>.Instance.dpuPrice);
		}
		if (data.PriceAdvance <= MonoSingleton<GameManager>.Instance.coins) {
			btnUpgrade.gameObject.SetActive(true);
			txtUpgradeHPS.text = "+ " + Number.FormatTruncated(data.HPSAdvance);
			txtUpgradePrice.text = Number.FormatTruncated(data.PriceAdvance);
		}
		else {
			btnUpgrade.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the player labels using the discounted price and tints the level-up button bright when
	/// affordable, dark otherwise.
	/// </summary>
	public void UpdatePlayerStatus(DataPlayer data) {
		if (isDPU) {
			data.Price -= Mathf.RoundToInt(data.Price * MonoSingleton<MainStageManager>.Instance.dpuPrice);
		}
		txtHPS.text = Number.FormatTruncated(data.HPS);
		txtLevel.text = data.Level.ToString();
		txtPlusHPS.text = "+ " + Number.FormatTruncated(data.AddedHPS);
		txtPrice.text = Number.FormatTruncated(data.Price);
		txtStage.text = MonoSingleton<GameManager>.Instance.stage.ToString();

		btnLevelUp.color = data.Price <= MonoSingleton<GameManager>.Instance.coins ? new Color(0.2f, 0.93f, 0.71f, 1f) : new Color(0.11f, 0.34f, 0.32f, 1f);
	}
	#endregion

	/// <summary>
	/// Ignored during a non-idle tutorial; an active boss delivery is cancelled first, and nothing
	/// moves when the target is the current room.
	/// </summary>
	public void GoToRoom(int roomIndex) {
		if (MonoSingleton<GameManager>.Instance.isTutorial && !MonoSingleton<TutorialManager>.Instance.isIdle) {
			return;
		}
		if (MonoSingleton<GameManager>.Instance.isBossDelivery) {
			MonoSingleton<MainStageManager>.Instance.mainMenuController.CancelBoss();
		}
		if (MonoSingleton<GameManager>.Instance.currentRoom != roomIndex) {
			// Room 4 opens the wardrobe through MoveToUI and a ShowWardrobe message; any other
			// room uses MoveToRoom and re-enables the menu.
			if (roomIndex == (int)Room.Wardrobe) {
				messenger.Send("MoveToUI", "targetID", roomIndex);
				messenger.Send(new Message("ShowWardrobe", "Show", true));
			}
			else {
				messenger.Send("MoveToRoom", "targetID", roomIndex);
				menuContainer.SetActive(true);
			}
		}
	}
}
