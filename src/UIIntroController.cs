/*
 * Shows and hides the multiplayer intro panel, titling it with a stage number derived from a
 * target id. Start must have run before ShowRoomDisplay, because that is where the panel
 * controller, transform and canvas mover are cached.
 */
using UnityEngine;

public class UIIntroController : EMonoBehaviour
{
    #region Constants
    private const string MPINTRO = "MPIntro";
    #endregion

    #region Public Fields
    public static UIIntroController Instance = null;

    public UIInroView introView;
    #endregion

    #region Private Fields
    private UIMenuPanelController panelController;
    private CanvasMover panelCanvasMover;
    private Transform menuPanel;
    #endregion

    #region Monobehaviour Methods
    private void Awake()
    {
        // The first instance to wake keeps the static reference; later ones leave it unchanged.
        if (Instance == null)
            Instance = this;
    }

    private void Start()
    {
        panelController = GetComponent<UIMenuPanelController>();
        menuPanel = panelController.transform;
        panelCanvasMover = GetComponent<CanvasMover>();
    }
    #endregion

    #region Public Methods
    public void ShowRoomDisplay(int targetID)
    {
        // The stage number given to the view is UMath.Log2 of targetID.
        int stageNum = UMath.Log2(targetID);
        panelCanvasMover.enabled = false;
        // The canvas mover is turned off so it does not move the panel away from this fixed spot,
        // 750 units below the origin.
        menuPanel.localPosition = Vector3.up * -750;
        panelController.Popup(MPINTRO, false, true);
        introView.SetTitleContent(stageNum);
    }

    public void HideRoomDisplay()
    {
        panelController.PopupExit(false);
    }
    #endregion
}
