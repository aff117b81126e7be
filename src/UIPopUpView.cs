/*
 * Configures a dialog. It sets title and content text and three button labels, applies a normal or
 * warning look chosen by PopUpType, and picks a one- or two-button layout chosen by ButtonType.
 * The confirm and cancel callbacks are only stored here; nothing in this class invokes them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPopUpView : MonoBehaviour
{
	public Text txtTitle;
	public Text txtContent;
	public Text txtLeftButton;
	public Text txtRightButton;
	public Text txtCenterButton;
	public Image containerBG;
	public GameObject btnCenter;
	public GameObject btnLeft;
	public GameObject btnRight;
	public RuntimeAnimatorController btnNormal;
	public RuntimeAnimatorController btnWarning;
	public RuntimeAnimatorController txtNormal;
	public RuntimeAnimatorController txtWarning;
	public Action callBackConfirm;
	public Action callBackCancel;
	public Color normalColor;
	public Color warningColor;

	// Use this for initialization
	void Start()
	{
		// These defaults are applied in Start, so button names set before Start has run are
		// replaced by YES, NO and OK.
		SetRightButtonName("NO");
		SetLeftButtonName("YES");
		SetCenterButtonName("OK");
	}

	public void SetTitle(string title)
	{
		txtTitle.text = title;
	}

	public void SetTextColor(Text txt, Color color)
	{
		txt.color = color;
	}

	public void SetContent(string content)
	{
		txtContent.text = content;
	}

	public void SetRightButtonName(string name)
	{
		txtRightButton.text = name;
	}

	public void SetLeftButtonName(string name)
	{
		txtLeftButton.text = name;
	}

	public void SetCenterButtonName(string name)
	{
		txtCenterButton.text = name;
	}

	public void SetCallbackConfirm(System.Action action)
	{
		callBackConfirm = action;
	}

	public void SetCallbackCancel(System.Action action)
	{
		callBackCancel = action;
	}

	public void SetContainerColor(bool iswarning = false)
	{
		// These two fixed colours match the frame colours UIResultView uses for a win or draw and
		// for a loss.
		containerBG.color = iswarning ? new Color(0.19f,0.1f,0.1f,0.94f) : new Color(0.15f,0.22f,0.2f,0.94f);
	}

	public void SetButtonController(GameObject go, RuntimeAnimatorController controller)
	{
		// Needs an Animator component on go.
		go.GetComponent<Animator>().runtimeAnimatorController = controller;
	}

	public void SetPopUpType(PopUpType type)
	{
		// Recolours the background and both texts, and swaps the animator controller on all three
		// buttons, hidden ones included; any other PopUpType value changes nothing.
		switch (type) {
		case PopUpType.NORMAL:
			SetContainerColor();
			SetButtonController(btnLeft,btnNormal);
			SetButtonController(btnRight,btnNormal);
			SetButtonController(btnCenter,btnNormal);
			SetTextColor(txtTitle,normalColor);
			SetTextColor(txtContent,normalColor);
			break;
		case PopUpType.WARNING:
			SetContainerColor(true);
			SetButtonController(btnLeft,btnWarning);
			SetButtonController(btnRight,btnWarning);
			SetButtonController(btnCenter,btnWarning);
			SetTextColor(txtTitle,warningColor);
			SetTextColor(txtContent,warningColor);
			break;
		}
	}

	public void SetButtonType(ButtonType type)
	{
		// ONE shows only the centre button and TWO shows left and right; any other value leaves
		// the buttons as they are.
		switch (type) {
		case ButtonType.ONE:
			btnLeft.SetActive(false);
			btnRight.SetActive(false);
			btnCenter.SetActive(true);
			break;
		case ButtonType.TWO:
			btnLeft.SetActive(true);
			btnRight.SetActive(true);
			btnCenter.SetActive(false);
			break;
		}
	}
}
