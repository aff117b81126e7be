/*
 * Shows and hides the wardrobe on ShowWardrobe and ShowRewardPrice messages, the N and M keys, and
 * Escape in room 8, where Escape closes an open wardrobe or else offers an exit confirmation. Show
 * and Hide run as coroutines guarded by isAnimating, which stays set until the last tween
 * finishes, so requests made mid-animation are dropped. While the wardrobe is open, layer 8 is
 * drawn by playerCamera instead of mainCamera.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class UIWardrobeController : EMonoBehaviour {
	private const string M_SHOW = "Show";
	private const string RAREITEM_TYPE = "TYPE";
	private const string RAREITEM_NAME = "NAME";
	public RectTransform topPanel, bottomPanel;
	public CanvasGroup buttonGroup;
	public GameObject shade;
	public GameObject container;
	private CanvasGroup cGroup;
	private bool isAnimating = false;

	public Camera mainCamera;
	public Camera playerCamera;
	bool isShown = false;
	bool exitPopupShown = false;

	void Start() {
		RegisterEvents(this);
		cGroup = GetComponent<CanvasGroup>();
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.N)) {
			ShowWardrobe(true);
		}
		if(Input.GetKeyDown(KeyCode.M)) {
			ShowWardrobe(false);
		}

		// Escape handling runs only in the editor or on Android, and only in room 8 while the room
		// camera is still.
		if(Application.isEditor || Application.platform == RuntimePlatform.Android)
		{
			if(MonoSingleton<GameManager>.Instance.currentRoom == (int)Room.Main && !RoomCameraController.isMoving && Input.GetKeyDown(KeyCode.Escape))
			{
				if(isShown)
				{
					if(!isAnimating)
						ShowWardrobe(false);
				}
				else
				{
					if(MonoSingleton<GameManager>.Instance.allowGameExit && !isAnimating)
					{
						exitPopupShown = true;
						UIPopUpController.Instance.ShowPopUp("CONFIRM EXIT", "Are you sure you want to exit?", ButtonType.TWO, PopUpType.WARNING, () =>
						{
							Application.Quit();
						}, 
						() => {
							exitPopupShown = false;
						}, false);
					}
				}
			}
		}
	}

	[Listen]
	void ShowWardrobe(Message m) {
		ShowWardrobe((bool) m.Get(M_SHOW));
	}

	public void ShowWardrobe(bool show) {
		if(isAnimating) return;

		if(show) {
			StartCoroutine(Show(show));
		} else {
			StartCoroutine(Hide(show));
		}
		
	}

	[Listen]
	void ShowRewardPrice(Message m) {
		// Opens the wardrobe, then forwards the TYPE and NAME values as a ShowRewardItem message.
		ShowWardrobe(true);
		messenger.Send(new Message("ShowRewardItem", RAREITEM_TYPE, (string) m.Get<object>(RAREITEM_TYPE), RAREITEM_NAME, (string) m.Get<object>(RAREITEM_NAME)));
	}

	/// <summary>
	/// Waits 0.1s after enabling the player camera before swapping layer 8 between the cameras; the
	/// panels spring in only after the 0.3s fade, and isShown is set at the very end.
	/// </summary>
	IEnumerator Show(bool show) {
		isAnimating = true;
		cGroup.blocksRaycasts = true;
		container.SetActive(show);
		playerCamera.gameObject.SetActive(true);
		messenger.Send("UpdateIndices");
		yield return new WaitForSeconds(0.1f);
		MonoSingleton<GameManager>.Instance.monsterManager.SetSortingLayer("UI", 7002);
		mainCamera.cullingMask &= ~(1 << 8);
		playerCamera.cullingMask |= (1 << 8);
		mainCamera.transform.parent.parent.DOLocalMoveX(1.1f, 0.5f);
		buttonGroup.DOFade(1, 0.2f);
		cGroup.alpha = 0;
		cGroup.DOFade(1, 0.3f).OnComplete(()=>{
			topPanel.DOAnchorPos(new Vector2(0, -20), 0.5f).SetEase(EaseHelper.Spring);
			bottomPanel.DOAnchorPos(new Vector2(0, 130), 0.5f).SetEase(EaseHelper.Spring).OnComplete(() => {
				isAnimating = false;
				isShown = true;
			});
		});
	}

	/// <summary>
	/// The panels spring out for 0.5s and then the group fades for 0.3s; the 0.8s wait matches that
	/// total, so raycast blocking stops and MoveToUI to room 8 is sent as the hide completes.
	/// </summary>
	IEnumerator Hide(bool show) {
		isAnimating = true;
		mainCamera.transform.parent.parent.DOLocalMoveX(0f, 0.5f);
		buttonGroup.DOFade(0, 0.2f);
		topPanel.DOAnchorPos(new Vector2(0, 900), 0.5f).SetEase(EaseHelper.Spring);
		bottomPanel.DOAnchorPos(new Vector2(0, -350), 0.5f).SetEase(EaseHelper.Spring).OnComplete(()=>{
			cGroup.alpha = 1;
			cGroup.DOFade(0, 0.3f).OnComplete(()=>{
				container.SetActive(show);
				mainCamera.cullingMask |= (1 << 8);
				playerCamera.cullingMask &= ~(1 << 8);
				playerCamera.gameObject.SetActive(false);
				MonoSingleton<GameManager>.Instance.monsterManager.SetSortingLayer("Monster", 0);
				isShown = false;
				isAnimating = false;
			});
		});
		
		yield return new WaitForSeconds(0.8f);
		cGroup.blocksRaycasts = false;
		messenger.Send("MoveToUI", "targetID", (int)Room.Main);
	}
}
