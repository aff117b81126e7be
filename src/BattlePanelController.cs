/*
 * Drives a tug-of-war bar: it shows or hides the bar by canvas alpha, labels both sides and
 * colours the side the signed value favours.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattlePanelController : MonoBehaviour {

	public Slider slider;
	public Image sliderBG;
	public Image sliderFill;
	public Text leftName;
	public Text rightName;
	public Color normalColor;
	public Color dangerColor;
	public CanvasGroup canvasGroup;

	void Start () {
		Deactivate();
	}

	public void Activate () {
		canvasGroup.alpha = 1;
	}

	public void Deactivate () {
		canvasGroup.alpha = 0;
	}

	/// <summary>
	/// reverse flips the sign first. A positive value colours the background, a negative value
	/// colours the fill and zero leaves both normal. For example, 3 with reverse becomes -3, so
	/// only the fill turns dangerColor.
	/// </summary>
	public void SetSliderValue (int value, bool reverse = false) {
		if (reverse) {
			value = -value;
		}

		sliderBG.color = value > 0 ? dangerColor : normalColor;
		sliderFill.color = value < 0 ? dangerColor : normalColor;
		slider.value = value;
	}

	public void SetName (string leftName, string rightName) {
		this.leftName.text = leftName;
		this.rightName.text = rightName;
	}
}
