/*
 * Plays a short bounce on the coin or gem icon; the Q and W keys trigger the same bounces.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatIncrementor : MonoSingleton<StatIncrementor> {

	public Image coinImage;
	public Image gemImage;

	public void DisplayCoinText(){
		BounceImage (coinImage);
	}

	public void DisplayGemText(){
		BounceImage (gemImage);
	}

	void BounceImage(Image img){
		RectTransform rt = img.rectTransform;
		// Resetting first makes each bounce start from the origin. The tween lifts the image 10
		// units in 0.05 seconds, and on completion it is put back.
		rt.anchoredPosition = Vector2.zero;
		rt.DOAnchorPos (new Vector2(0, 10), 0.05f, true).
			SetEase(Ease.OutQuad).
			SetLoops(1, LoopType.Yoyo).
			OnComplete( () => {
				rt.anchoredPosition = Vector2.zero;
			});
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Q)){
			DisplayCoinText();
		}
		if(Input.GetKeyDown(KeyCode.W)){
			DisplayGemText();
		}
	}
}
