/*
 * Lazily created singleton that derives coin totals and per-minion prices and HPS values from
 * MinionDataManager. Each method reads a MinionData by index, computes values from its base fields
 * and the multipliers below, and stores it back with SetMinionData. The level-up and upgrade
 * methods also copy level, upgrade count and owned into GDEData. The constructor computes
 * TotalCoin once, so MinionDataManager must be ready when instance is first read.
 */
using UnityEngine;

public class ScoreManager
{
    private int totalCoin;

    /// <summary>
    /// Level-up values grow by powers (base × factor^level). Upgrade values grow linearly with the
    /// upgrade count (base × factor × count).
    /// </summary>
    private float levelUpPriceMultiplier = 1.15f;
    private float upgradePriceMultiplier = 1.5f;
    private float levelUpHPSMultiplier = 1.1f;
    private float upgradeHPSMultiplier = 2.15f;

    private float minionPriceMultiplier = 1.05f;
    private float minionUpgradeMultiplier = 1.08f;

    private static ScoreManager _instance = null;

    public static ScoreManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ScoreManager();
            }
            return _instance;
        }
    }

    public int TotalCoin
    { get { return totalCoin; } }

    public ScoreManager()
    {
        ComputeCoin();
    }

    /// <summary>
    /// For each owned minion, adds the level-up price base × 1.05^Level and the upgrade price base
    /// × 1.08 × upgrade count. Example: a level-up base of 100 at level 2 gives round(110.25) =
    /// 110, and an upgrade base of 50 with count 3 gives round(162) = 162.
    /// </summary>
    public void ComputeCoin()
    {
        int upgradeTotalCoin = 0;
        int levelUpTotalCoin = 0;

        for(int x = 0; x < MinionDataManager.instance.MinionCount; x++)
        {
            MinionData md = MinionDataManager.instance.GetMinionData(x);

            if(md.Owned > 0)
            {
                int levelUP = Mathf.RoundToInt(md.BaseLevelUpPrice * Mathf.Pow(minionPriceMultiplier, md.Level));
                upgradeTotalCoin += Mathf.RoundToInt(md.BaseUpgradePrice * (minionUpgradeMultiplier * md.MinionUpgradeCount));
                levelUpTotalCoin += levelUP;
            }
            
        }

        totalCoin = levelUpTotalCoin + upgradeTotalCoin;

        // When nothing is owned, or every term rounds to 0, minion 0's values are used so
        // TotalCoin still has a starting figure.
        if(totalCoin == 0)
        {
            MinionData md = MinionDataManager.instance.GetMinionData(0);

            int levelUP = Mathf.RoundToInt(md.BaseLevelUpPrice * Mathf.Pow(minionPriceMultiplier, md.Level));
            upgradeTotalCoin += Mathf.RoundToInt(md.BaseUpgradePrice * (minionUpgradeMultiplier * md.MinionUpgradeCount));
            levelUpTotalCoin += levelUP;

            totalCoin = levelUpTotalCoin + upgradeTotalCoin;
        }
    }

    public void ComputeLevelUpHPS(int index)
    {
        MinionData md = MinionDataManager.instance.GetMinionData(index);

        md.plusLevelHPS = Mathf.RoundToInt(md.BaseLevelUpHPS * Mathf.Pow(levelUpHPSMultiplier, md.Level));

        MinionDataManager.instance.SetMinionData(md, index);
    }

    public void ComputeUpgradeHPS(int index)
    {
        MinionData md = MinionDataManager.instance.GetMinionData(index);

		// Upgrade HPS is base × 2.15 × upgrade count plus the current LevelUpHPS.
		md.plusUpgradeHPS = Mathf.RoundToInt(md.BaseUpgradeHPS * (upgradeHPSMultiplier * md.MinionUpgradeCount) + md.LevelUpHPS);

        MinionDataManager.instance.SetMinionData(md, index);
    }

    public void AddComputedLevelUpData(int index)
    {
        MinionData md = MinionDataManager.instance.GetMinionData(index);
        // Level rises before pricing, so the price uses the new level. Example: a base of 100
        // going to level 1 gives round(115) = 115.
        md.Level += 1;

        md.LevelUpPrice = Mathf.RoundToInt(md.BaseLevelUpPrice * Mathf.Pow(levelUpPriceMultiplier, md.Level));
        md.LevelUpHPS = Mathf.RoundToInt(md.BaseLevelUpHPS * Mathf.Pow(levelUpHPSMultiplier, md.Level));

        // TotalHPS accumulates, and each level-up adds the new LevelUpHPS on top.
        md.TotalHPS += md.LevelUpHPS;

        MinionDataManager.instance.GDEData(index).level = md.Level;

        MinionDataManager.instance.SetMinionData(md, index);
    }

    public void AddComputedUpgradeData(int index)
    {
        MinionData md = MinionDataManager.instance.GetMinionData(index);
        md.MinionUpgradeCount += 1;

		md.UpgradeHPS = Mathf.RoundToInt(md.BaseUpgradeHPS * (upgradeHPSMultiplier * md.MinionUpgradeCount)+ md.LevelUpHPS);
		md.UpgradePrice = Mathf.RoundToInt(md.BaseUpgradePrice * (upgradePriceMultiplier * md.MinionUpgradeCount));

        // An upgrade uses up MaxOwned minions from Owned.
        md.Owned -= md.MaxOwned;

        md.TotalHPS += md.UpgradeHPS;

        MinionDataManager.instance.GDEData(index).upgrade_count = md.MinionUpgradeCount;
        MinionDataManager.instance.GDEData(index).owned = md.Owned;

        MinionDataManager.instance.SetMinionData(md, index);
    }
}
