/*
 * Displays the daily reward track. A day index lights up reward items up to that day. The matching
 * prize is built, stored in shownPrize and written to the prize text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyRewardView : MonoBehaviour {

    public GameObject[] rewardItemGO;
    public Image shade;
    public Text txtPrize;
    public DailyPrize shownPrize { get; private set; }

    void Awake()
    {
        ResetRewardItem();
    }

    public void ReceiveRewardItem(int index)
    {
        // Shifts a 1-based day onto the array and wraps around. With 5 items, day 1 maps to 0, day
        // 5 to 4, day 6 back to 0, and day 0 to 4.
        int realIndex = (index + rewardItemGO.Length - 1) % rewardItemGO.Length;

        shownPrize = Reward(realIndex);

        // Items from the first through today's are shown; items after it are left as they were.
        for (int i = 0; i <= realIndex; i++)
        {
            Debug.Log("index: " + realIndex);
            rewardItemGO[i].SetActive(true);
        }
    }

    public void ResetRewardItem()
    {
        for (int i = 0; i < rewardItemGO.Length; i++)
        {
            rewardItemGO[i].SetActive(false);
        }
    }

    public void SetPrize(string prize)
    {
        if (txtPrize != null)
            txtPrize.text = prize;
    }

    public void ShowShade(bool show)
    {
        shade.gameObject.SetActive(show);
    }

    public DailyPrize Reward(int index)
    {
        DailyPrize item;

        item = new DailyPrize();

        switch (index)
        {
            case 0:
                item.prize = 25;
                item.description = "You have received " + item.prize + " gems.";
                break;
            case 1:
                item.prize = (100 * GameManager.Instance.stage) * GameManager.Instance.capsuleDropMultiplier;
                item.description = "You have received " + item.prize + " coins.";
                break;
            case 2:
                // Range(0, 2) on ints returns 0 or 1, so the coin branch happens half the time. It
                // gives 50 coins; otherwise the stage-scaled amount is given as gems.
                item.iscoin = UnityEngine.Random.Range(0, 2) < 1 ? true : false;
                item.prize = item.iscoin? 50 : (150 * GameManager.Instance.stage) * GameManager.Instance.capsuleDropMultiplier;
                item.description = "You have received " + item.prize + (item.iscoin ? " coins" : " gems") + ".";
                break;
            case 3:
                // Indexes 3 and 4 set only a description, so prize keeps its default.
                item.description = "You have double Capsule Prize rewards for 24H!";
                break;
            case 4:
                item.description = "You have received a rare accessory!";
                break;
        }

        SetPrize(item.description);
        return item;
    }
}
