using UnityEngine;

/// <summary>
/// Scrolls a set of horizontal speedlines, each faster than the one before, and wraps each one back
/// inside its own position range.
/// </summary>
public class SpeedlineUIController : MonoBehaviour {

	public SpeedlineInfo[] speedlines;
	private float factor;
	public float factorScale = 3;

	void Start() {
		factor = factorScale / speedlines.Length;
		Debug.Log("Factor: " + factor);
	}

    public void Move(float value) {
		value = value/factorScale;

		for (int i = 0; i< speedlines.Length; ++i) {
			Vector2 position = speedlines[i].speedline.anchoredPosition;

			float x = position.x + (value * factor * (i+1));

			if (x > speedlines[i].maxPosition)
				x = (x - speedlines[i].maxPosition) + speedlines[i].minPosition; 
			else if (x < speedlines[i].minPosition) {
				x = speedlines[i].maxPosition - (speedlines[i].minPosition - x); 
			}

			position.x = x;
			speedlines[i].speedline.anchoredPosition = position;
		}

    }
}
