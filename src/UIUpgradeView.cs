/*
 * Drives one row of the minion upgrade list. It reads the minion record at index from DataManager,
 * writes name, level, HPS, owned count and prices into its Text fields, and recolours or hides the
 * two buttons by coins and lock state. The click handlers change the minion through
 * UIUpgradeController and take coins from GameManager. They then refresh this row and ask the
 * controller to refresh the row buttons. Awake must run before Start, since Initialize and every
 * refresh method use the managers it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeView : MonoBehaviour
{
    /// <summary>
    /// Slot of the minion this row shows. It must be set before Start, because Initialize reads it
    /// and also loads slot index + 1.
    /// </summary>
    public int index;

    public Image imgIcon;
    public Image imgBtnUpgrade;
    public Image imgBtnLevelUp;
   

    public Text txtName;
    public Text txtLevel;
    public Text txtHPS;
    public Text txtOwned;
    public Text txtBtnUpgradePrice;
    public Text txtBtnUpgradeHPS;
    public Text txtBtnLevelUpPrice;
    public Text txtBtnLevelUpHPS;

    private MinionData data;
    private MinionData nextData;

    private MinionDataManager minionDataManager;
    private GameManager gameManager;
    private UIUpgradeController upgradeController;

    private int nextIndex;

    private DataMinion dataM;
    private DataMinion nextDataM;

    private DataManager dataManager;

    private enum ButtonStatus
    {
        DISABLE,
        UPGRADE,
        LEVELUP
    }

    private void Awake()
    {
        minionDataManager = MinionDataManager.instance;
        gameManager = MonoSingleton<GameManager>.Instance;
        upgradeController = MonoSingleton<UIUpgradeController>.Instance;

        dataManager = MonoSingleton<DataManager>.Instance;
    }

    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Reads and stores back the records for this slot and the next one, then fills the texts and
    /// button state once.
    /// </summary>
    private void Initialize()
    {
        nextIndex = index + 1;

        dataM = dataManager.GetDataMinion(index);
        nextDataM = dataManager.GetDataMinion(nextIndex);

        dataManager.SetDataMinion(dataM, index);
        dataManager.SetDataMinion(nextDataM, nextIndex);

        UpdateMinionDataDisplay(index);
        UpdateMinionAdvanceDataDiplay(index);

        UpdateButtonStatus();
    }

    public void OnClickUpgrade()
    {
        dataM = dataManager.GetDataMinion(index);
        // Called before PriceAdvance is read below, just as UpdateMinionAdvanceDataDiplay does.
        dataM.SetAdvanceLevelUpValue();

        upgradeController.AdvanceLevelUpMinion(index);

        if (upgradeController.isDMU)
        {
            // With the discount active, the price drops by its rounded share: PriceAdvance 200 and
            // dmuPrice 0.1 give 200 - 20 = 180.
            dataM.PriceAdvance -= Mathf.RoundToInt(dataM.PriceAdvance * MonoSingleton<MainStageManager>.Instance.dmuPrice);
        }

        gameManager.coins -= dataM.PriceAdvance;

        UpdateMinionDataDisplay(index);
        UpdateMinionAdvanceDataDiplay(index);

        upgradeController.UpdateContentButtonStatus();
    }

    public void OnClickLevelUp()
    {
        dataM = dataManager.GetDataMinion(index);

        if (upgradeController.isDMU)
        {
            dataM.Price -= Mathf.RoundToInt(dataM.Price * MonoSingleton<MainStageManager>.Instance.dmuPrice);
        }

        // Returns without charging when coins fall short of the price or the minion is locked.
        if (gameManager.coins < dataM.Price || dataM.IsLocked) return;

        upgradeController.LevelUpMinion(index);

        gameManager.coins -= dataM.Price;

        UpdateMinionDataDisplay(index);

        upgradeController.UpdateContentButtonStatus();
    }

    /// <summary>
    /// Colours the level-up button bright when the price is affordable and the minion unlocked, and
    /// dark otherwise, then refreshes both text groups.
    /// </summary>
    public void UpdateButtonStatus()
    {
        dataM = dataManager.GetDataMinion(index);

        if (upgradeController.isDMU)
        {
            dataM.Price -= Mathf.RoundToInt(dataM.Price * MonoSingleton<MainStageManager>.Instance.dmuPrice);
        }

        if (dataM.Price <= gameManager.coins && !dataM.IsLocked)
        {
            SetButtonStatus(imgBtnLevelUp, UIUpgradeView.ButtonStatus.LEVELUP);
        }
        else
        {
            SetButtonStatus(imgBtnLevelUp, UIUpgradeView.ButtonStatus.DISABLE);
        }

        UpdateMinionDataDisplay(index);
        UpdateMinionAdvanceDataDiplay(index);
    }

    public void UpdateMinionDataDisplay(int index)
    {
        dataM = dataManager.GetDataMinion(index);

        if (upgradeController.isDMU)
        {
            dataM.Price -= Mathf.RoundToInt(dataM.Price * MonoSingleton<MainStageManager>.Instance.dmuPrice);
        }

        SetName(dataM.Name);
        SetLevel(dataM.Level);
        // A locked minion shows 0 HPS whatever its stored value.
        SetHPS(dataM.IsLocked == true ? 0 : dataM.HPS);
        SetOwned(dataM.Owned);

        SetLevelUpPrice(dataM.Price);
        SetAdditionalLevelUpHPS(dataM.AddedHPS);
    }

    public void UpdateMinionAdvanceDataDiplay(int index)
    {
        dataM = dataManager.GetDataMinion(index);
        dataM.SetAdvanceLevelUpValue();

        if (upgradeController.isDMU)
        {
            dataM.PriceAdvance -= Mathf.RoundToInt(dataM.PriceAdvance * MonoSingleton<MainStageManager>.Instance.dmuPrice);
        }

        // The upgrade button is hidden rather than dimmed unless its price is affordable and the
        // minion unlocked. Its texts are rewritten only while it is visible.
        if (dataM.PriceAdvance <= gameManager.coins && !dataM.IsLocked)
        {
            imgBtnUpgrade.gameObject.SetActive(true);
            SetUpgradePrice(dataM.PriceAdvance);
            SetAdditionalUpgradeHPS(dataM.HPSAdvance);
        }
        else
        {
            imgBtnUpgrade.gameObject.SetActive(false);
        }
    }

    public void SetIcon(Sprite icon)
    {
        imgIcon.sprite = icon;
    }

    /// <summary>
    /// UPGRADE and LEVELUP share the same bright colour, and DISABLE uses a darker one.
    /// </summary>
    private void SetButtonStatus(Image img, ButtonStatus status)
    {
        switch (status)
        {
            case ButtonStatus.DISABLE:
                img.color = new Color(0.11f, 0.34f, 0.32f, 1f);
                break;
            case ButtonStatus.UPGRADE:
                img.color = new Color(0.2f, 0.93f, 0.71f, 1f);
                break;
            case ButtonStatus.LEVELUP:
                img.color = new Color(0.2f, 0.93f, 0.71f, 1f);
                break;
        }
    }

    private void SetName(string name)
    {
        txtName.text = name;
    }

    private void SetLevel(int level)
    {
        txtLevel.text = level.ToString();
    }

    private void SetHPS(int hps)
    {
        txtHPS.text = Number.FormatTruncated(hps);
    }

    private void SetOwned(int owned)
    { 
        // Shown as a count out of a fixed 3, for example "2 / 3".
        txtOwned.text = owned.ToString() + " / 3";
    }

    private void SetUpgradePrice(int price)
    {
        txtBtnUpgradePrice.text = Number.FormatTruncated(price);
    }

    private void SetLevelUpPrice(int price)
    {
        txtBtnLevelUpPrice.text = Number.FormatTruncated(price);
    }

    private void SetAdditionalUpgradeHPS(int damage)
    {
        txtBtnUpgradeHPS.text = "+" + Number.FormatTruncated(damage);
    }

    private void SetAdditionalLevelUpHPS(int damage)
    {
        txtBtnLevelUpHPS.text = "+" + Number.FormatTruncated(damage);
    }
}
