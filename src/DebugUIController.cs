/*
 * Drives the debug console panel. It shows the text DebugEx sends, sizes the scroll content to the
 * measured line count, toggles the panel with the backquote key and passes typed commands to
 * ParseCommand on Enter. Awake registers the listener, starts the panel hidden and hooks input
 * validation. Each incoming text, and each opening of the panel, starts a coroutine that
 * re-measures the line count after the canvas rebuilds; the next resize uses that count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TouchScript.Behaviors;

public class DebugUIController : EMonoBehaviour {
    /// <summary>
    /// Must match the key DebugEx uses for the joined log text.
    /// </summary>
    private const string DUC_TEXT = "text";

    public GameObject panel;
    public Text panelText;
    public GameObject buttonActiveText;
    public GameObject buttonInactiveText;
    public RectTransform scrollPanelContent;
    public Scrollbar scrollbar;
    public InputField commandField;
    private CanvasScaler scaler;
    private bool panelActive;

    private int lines;

    void Awake() {
        RegisterEvents(this);
        // Set to true so the TogglePanel call below flips it to false, which starts the panel
        // hidden with the button labels in step.
        panelActive = true;
        TogglePanel();
        scaler = GetComponent<CanvasScaler>();
        AdjustCanvasScale();
        panelText.text = String.Empty;
        // Filters out the backquote so the key that toggles the panel is never typed into the
        // field.
        commandField.onValidateInput += ValidateInput;
    }

    [Listen("~DST")]
    void SetPanelText(Message m) {
        panelText.text = (string)m.Get(DUC_TEXT);
        // Saving and restoring the scrollbar value keeps the view at the same relative position
        // when the content height changes.
        float lastNormPos = scrollbar.value;
        // Uses the line count from the last measurement at 15 pixels per line: 40 lines give
        // 600-pixel-high content.
        scrollPanelContent.sizeDelta = new Vector2(0, lines * 15);
        scrollbar.value = lastNormPos;

        if(panelActive) {
            // Re-measures for the new text; the new count takes effect on the next resize.
            StartCoroutine(CountLinesCoroutine());
        }
    }

	public void TogglePanel() {
		panelActive = !panelActive;
		panel.SetActive(panelActive);
		buttonActiveText.SetActive(panelActive);
		buttonInactiveText.SetActive(!panelActive);
        scrollPanelContent.sizeDelta = new Vector2(0, lines * 15);

        if(panelActive) {
            StartCoroutine(CountLinesCoroutine());    
        }
    }

    /// <summary>
    /// Forces a canvas rebuild and waits for the end of the frame so the text generator has laid
    /// out the new text before its line count is read.
    /// </summary>
    IEnumerator CountLinesCoroutine() {
        Canvas.ForceUpdateCanvases();
        yield return new WaitForEndOfFrame();
        lines = panelText.cachedTextGeneratorForLayout.lineCount;
    }

    public void SendCommand() {
        // Non-empty text is run and then cleared; an empty submit only puts focus back in the
        // field.
        if(!string.IsNullOrEmpty(commandField.text)) {
            debug.ParseCommand(commandField.text);
            commandField.text = string.Empty;
        }
        else {
            // Re-select InputField only if its text is empty
            if(!commandField.isFocused) { // Do not reselect if it's already focused
                commandField.Select();
            }
        }
    }

    public char ValidateInput(string text, int charIndex, char addedChar) {
        if(addedChar == '`') {
            // Returning '\0' makes the InputField drop the character.
            return '\0';
        }
        return addedChar;
    }

    void AdjustCanvasScale() {
        // Brute ass-force of the canvas scaler reference pixels per unit for devices with higher dpi and resolution (better/newer devices)
        if(Screen.dpi > 240 && Screen.width > 640) { // brute ass-force the canvas for retina devices and higher specs
            // double it for retina dispslays
            scaler.scaleFactor = 2.12f;
            // A scale of 2.12 gives about 47.2 reference pixels per unit. This only runs once,
            // from Awake.
            scaler.referencePixelsPerUnit = 100 / scaler.scaleFactor;
        }
    }

	void Update() {
		// Backquote toggles the panel, and ValidateInput keeps that key out of the command field.
		if(Input.GetKeyDown(KeyCode.BackQuote)) {
			TogglePanel();
		}

        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
            SendCommand();
        }
	}
}
