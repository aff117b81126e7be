using System;
using UnityEngine;

public class UIPopUpController : EMonoBehaviour
{
    public CanvasMover panelCanvasMover;
    public UIPopUpView popupView;

    UIMenuPanelController panelController;
    Transform menuPanel;

    const string MPOPUP = "MPPopUp";

    public static UIPopUpController Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start () {
        panelController = GetComponent<UIMenuPanelController>();
        menuPanel = panelController.transform;
	}

    void Update () {
        if (Input.GetKeyDown(KeyCode.L))
        {
            ShowPopUp("test", "test", ButtonType.ONE, PopUpType.WARNING);
        }
	}

    /* method: ShowPopUp
     * arg: title - title of the popup - text
     * arg: content - content text of the popup - text
     * arg: type - confirm - [ButtonType.ONE] , cancel-confirm - [ButtonType.TWO]
     * arg: ptype - choose which type of popup to use - default is notification
     * arg: onConfirm - action to execute in Yes button - default is null - optional
     * arg: onCancel - action to execute in No button - default is null - optional
     * note: see PopUpType and ButtonType for details if you are unsure ^_^
    */
    public void ShowPopUp(string title, string content, ButtonType type, PopUpType ptype = PopUpType.NOTIFICATION, Action onConfirm = null, Action onCancel = null, bool allowRestart = true) 
    {
        panelController.Popup(MPOPUP, GameManager.Instance.currentRoom == (int)Room.Battle, allowRestart);
        menuPanel.localPosition = Vector3.zero;

        if (GameManager.Instance.currentRoom != (int)Room.Battle)
        {
            this.panelCanvasMover.enabled = false;
        }
        else
        {
            this.panelCanvasMover.enabled = true;
        }

        SetPopUp(title, content, type, ptype, onConfirm, onCancel);
    }

    /* method: SetPopUp
    * arg: title - title of the popup - text
    * arg: content - content text of the popup - text
    * arg: type - confirm - [ButtonType.ONE] , cancel-confirm - [ButtonType.TWO]
    * arg: ptype - choose which type of popup to use
    * arg: onConfirm - action to execute in Yes button - default is null - optional
    * arg: onCancel - action to execute in No button - default is null - optional
    * note: this method is different than ShowPopUp, as it only sets popup value and nothing else
    * note: see PopUpType and ButtonType for details if you are unsure ^_^
    */
    public void SetPopUp(string title, string content, ButtonType type, PopUpType ptype, Action onConfirm = null, Action onCancel = null)
    {
        popupView.SetTitle(title);
        popupView.SetContent(content);
        popupView.SetCallbackConfirm(onConfirm);
        popupView.SetCallbackCancel(onCancel);
        popupView.SetButtonType(type);
        popupView.SetPopUpType(ptype);
    }

    public void OnClickYes() {
        if (popupView.callBackConfirm != null) {
            popupView.callBackConfirm();
            popupView.SetCallbackConfirm(null);
        }
        panelController.SwitchBack();
    }

    public void OnClickNo() {
        if (popupView.callBackCancel != null) {
            popupView.callBackCancel();
            popupView.SetCallbackCancel(null);
        }
        panelController.SwitchBack();
    }

    public void PopupExit() {
        panelController.PopupExit();
    }

}
