using UnityEngine;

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
			Vector2 temp = speedlines[i].speedline.anchoredPosition;

			float tempX = temp.x + (value * factor * (i+1));

			if (tempX > speedlines[i].maxPosition)
				tempX = (tempX - speedlines[i].maxPosition) + speedlines[i].minPosition; 
			else if (tempX < speedlines[i].minPosition) {
				tempX = speedlines[i].maxPosition - (speedlines[i].minPosition - tempX); 
			}

			temp.x = tempX;
			speedlines[i].speedline.anchoredPosition = temp;
		}

    }
}
