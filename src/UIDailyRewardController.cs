/*
 * Shows the daily-reward popup and, when it is closed as a daily reward, grants the reward for the
 * day before the stored index. The popup can be opened two ways: by a direct call with a day
 * index, or by a message carrying that index under the "Index" key. Both ways store the index,
 * open the popup through the panel controller and start a one-second timer before the back key is
 * honoured. Closing runs OnClicBack, which exits the popup, hides the shade and, after half a
 * second, calls GiveReward. GiveReward then drops gems or coins, sets the double-value flag or
 * opens the rare-item view.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIDailyRewardController : EMonoBehaviour
{
    #region Public Fields
    public CanvasMover panelCanvasMover;
    public UIDailyRewardView rewardView;
    public UIRewardView rareRewardView;
    #endregion

    #region Private Fields
    private UIMenuPanelController panelController;
    private Transform menuPanel;
    private string DAILYREWARD = "DailyReward";
    private string INDEX = "Index";

    /// <summary>
    /// Day index from the last ShowDailyReward call. Delay reads it later to choose which reward
    /// GiveReward pays out.
    /// </summary>
    private int index;
    /// <summary>
    /// Gates the Escape/back key. It becomes true only one second after the popup opens, through
    /// DelayBackSwitching, and false again on close, so an early press cannot close the popup.
    /// </summary>
    private bool isShown;
    #endregion

    #region Monobehaviour Methods
    private void Awake()
    {
        rewardView.ShowShade(false);
        panelController = GetComponent<UIMenuPanelController>();
        menuPanel = panelController.transform;
    }

    private void Start()
    {
        RegisterEvents(this);
    }

    void Update()
    {
        // Back-key closing only works in the editor or on Android, and only while isShown is true.
        if (Application.isEditor || Application.platform == RuntimePlatform.Android)
            if (isShown)
                if (Input.GetKeyDown(KeyCode.Escape))
                    OnClicBack();

        // Editor-only shortcut that opens the popup for day index 0.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.LeftShift))
            ShowDailyReward(0);
    }
    #endregion

    #region Coroutines
    private IEnumerator DelayBackSwitching()
    {
        yield return new WaitForSeconds(1f);

        isShown = true;
    }
    #endregion

    /// <summary>
    /// In a battle room the popup opens with the battle flag set and the canvas mover enabled.
    /// Elsewhere the mover is disabled and the shade is shown.
    /// </summary>
    public void ShowDailyReward(int idx)
    {
        StartCoroutine(DelayBackSwitching());

        index = idx;

        panelController.Popup(DAILYREWARD, MonoSingleton<GameManager>.Instance.currentRoom == (int)Room.Battle, true);
        menuPanel.localPosition = Vector3.zero;
        panelCanvasMover.enabled =
            (MonoSingleton<GameManager>.Instance.currentRoom == (int)Room.Battle) ? true : false;
        rewardView.ReceiveRewardItem(index);

        if (MonoSingleton<GameManager>.Instance.currentRoom != (int)Room.Battle)
            rewardView.ShowShade(true);
    }

    [Listen]
    public void InitializeRareItem(Message m)
    {
        ShowRewardItem(false, true);
    }

    public void ShowRewardItem(bool show, bool forceClose = false)
    {
        rareRewardView.ShowRareItemReward(show, forceClose);
    }

    [Listen]
    public void ShowDailyReward(Message m)
    {
        StartCoroutine(DelayBackSwitching());

        // The message value is unboxed straight to int, so the sender must store a boxed int under
        // this key.
        index = (int)m.Get<object>(INDEX);

        panelController.Popup(DAILYREWARD, MonoSingleton<GameManager>.Instance.currentRoom == (int)Room.Battle, true);
        menuPanel.localPosition = Vector3.zero;
        panelCanvasMover.enabled =
            (MonoSingleton<GameManager>.Instance.currentRoom == (int)Room.Battle) ? true : false;
        rewardView.ReceiveRewardItem(index);
        // Unlike the int overload, this path shows the shade whatever the room.
        rewardView.ShowShade(true);
    }

    public void DisplayPrize(string prize)
    {
        rewardView.SetPrize(prize);
    }

    /// <summary>
    /// Outside battle the panel first switches back and then exits with false; in battle it only
    /// exits with true. The reward itself is granted later, in Delay, and only when isdailyreward
    /// is true.
    /// </summary>
    public void OnClicBack(bool isdailyreward = false)
    {
        if (MonoSingleton<GameManager>.Instance.currentRoom != (int)Room.Battle)
        {
            panelController.SwitchBack();
            panelController.PopupExit(false);
        }
        else
            panelController.PopupExit(true);

        isShown = false;

        StartCoroutine(Delay(isdailyreward));
    }

    private IEnumerator Delay(bool isdailyreward = false)
    {
        rewardView.ShowShade(false);

        yield return new WaitForSeconds(0.5f);

        if (isdailyreward)
        {
            // Pays the reward for the previous day, wrapping to the last day: index 0 gives
            // MAXDAYS - 1 and index 3 gives 2.
            GiveReward((index + GameManager.MAXDAYS - 1) % GameManager.MAXDAYS);
            rewardView.ResetRewardItem();
        }
    }

    /// <summary>
    /// Each case reads its amount from the reward view. Indexes outside 0 to 4 do nothing.
    /// </summary>
    private void GiveReward(int index)
    {
        switch (index)
        {
            case 0:
                MonoSingleton<GameManager>.Instance.isDoubleValue = false;
                MonoSingleton<DropController>.Instance.DropGemMultiple(rewardView.Reward(index).prize, true);
                break;

            // DUMP CURRENCY
            case 1:
                MonoSingleton<DropController>.Instance.DropCoinMultiple(rewardView.Reward(index).prize, true, rewardView.Reward(index).prize);
                break;

            // Day 2 uses the prize the view currently shows rather than Reward(index). A coin
            // prize drops 50 coins worth that prize in total; otherwise it drops gems.
            case 2:
                if (rewardView.shownPrize.iscoin)
                    MonoSingleton<DropController>.Instance.DropCoinMultiple
                        (50, false, rewardView.shownPrize.prize);
                else
                    MonoSingleton<DropController>.Instance.DropGemMultiple(rewardView.shownPrize.prize, true);
                break;

            // Day 3 pays nothing directly and only turns on the double-value flag in GameManager.
            case 3:
                MonoSingleton<GameManager>.Instance.isDoubleValue = true;
                break;

            case 4:
                MonoSingleton<GameManager>.Instance.isDoubleValue = false;
                ShowRewardItem(true);
                break;

            default:
                break;

        }
    }
}
