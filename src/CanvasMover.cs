/*
 * Keeps this UI element over a world object by mapping the target's screen position to
 * canvas-local coordinates every frame.
 */
using UnityEngine;

/**
 * Follows the given target's in-world coordinates instead of screen position
 * Target must not have an rect transform attached to itself
 */
public class CanvasMover : EMonoBehaviour {
	public Camera camera;
	public RectTransform canvasTransform;
	public Transform toFollow;
	public bool moveY = false;
	public float offsetY;

	float previousWidth, inverseWidth, previousHeight, inverseHeight;

	void Update () {
		UpdatePosition();
	}

	public void UpdatePosition () {
		Vector2 screenPos = camera.WorldToScreenPoint(toFollow.position);
		// The reciprocal is recomputed only when the width changes; its initial 0 forces it on the
		// first call.
		if (previousWidth != Screen.width) {
			inverseWidth = 1f / Screen.width;
			previousWidth = Screen.width;
		}
		// For example, screen x 810 on a 1080-wide screen gives 0.75, and a 1920-wide canvas then
		// gives x = 0.25 * 1920 = 480 from the centre.
		float relativeValue = screenPos.x * inverseWidth;
		
		Vector3 newPosition = transform.localPosition;
		newPosition.x = (relativeValue - 0.5f) * canvasTransform.rect.width;
		if (moveY) {
			if (previousHeight != Screen.height) {
				inverseHeight = 1f / Screen.height;
				previousHeight = Screen.height;
			}
			relativeValue = screenPos.y * inverseHeight;
			newPosition.y = (relativeValue - 0.5f) * canvasTransform.rect.height + offsetY;
		}
		
		transform.localPosition = newPosition;

	}
}
