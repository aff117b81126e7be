/*
 * Grants a random rare accessory and plays its reveal. ShowRareItemReward(true) first rebuilds the
 * list of locked accessories from the wardrobe. OpenReward then picks one, marks it unlocked,
 * shows its name and sprite, and runs a DOTween sequence that opens the shade, rays, circles and
 * icon in turn. CloseReward plays the sequence in reverse, then sends a ShowRewardPrice message
 * about the item in rewardData and deactivates the object, so it relies on OpenReward having run
 * first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardView : EMonoBehaviour
{
	private const string CM_ACCESSORY = "Accessory";
	private const string CM_GIFT = "gift";
    private const string CM_HASUNLOCKED = "HasUnlocked";
    private const string CM_VALUE = "value";
    private const string RAREITEM_TYPE = "TYPE";
    private const string RAREITEM_NAME = "NAME";

    public GameObject shadeGO;
    public GameObject[] circleGO;
    public GameObject rayGO;
	public Image sprItemIcon;
    public Text txtDescription;
    public Text txtItemName;
	public WardrobeController wardrobeController;

    private GameDataEditor.GDES_AccessoryData rewardData;
	/// <summary>
	/// Rebuilt by InitializeRareItemReward on each show, so entries whose unlocked flag is already
	/// set are left out.
	/// </summary>
	private List<GameDataEditor.GDES_AccessoryData> rareItemList = new System.Collections.Generic.List<GameDataEditor.GDES_AccessoryData>();
	
	public void Initialize()
    {
		InitializeRareItemReward();
    }
    
    public void ShowRareItemReward(bool show, bool forceClose = false)
    {
        if (show)
        {
            Initialize();
            OpenReward();
        }
        else
        {
            CloseReward(forceClose);
        }
    }

	void Update()
	{
		// Y opens a reward only when running in the editor; T closes with the animation.
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Y))
		{
			OpenReward();
		}

		if (Input.GetKeyDown(KeyCode.T))
		{
			CloseReward();
		}
	}
	
	GameDataEditor.GDES_AccessoryData RequestRareItem()
    {
		// Integer Range excludes the upper bound, so the index is always valid; OpenReward's check
		// keeps an empty list from reaching here.
		int randomIndex = UnityEngine.Random.Range(0, rareItemList.Count);
		rareItemList[randomIndex].unlocked = true;
		return rareItemList[randomIndex];
    }

	public void OpenReward()
    {
		// With nothing left to unlock, the panel is not shown at all.
		if (rareItemList.Count == 0)
			return;

        gameObject.SetActive(true);
		rewardData = RequestRareItem();
        txtItemName.text = rewardData.name;

		ResourceManager resourceHandler = ResourceManager.LoadResource(rewardData.resource_name);
		sprItemIcon.sprite = resourceHandler.Get<Sprite>(rewardData.sprite_name);
		
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (shadeGO.transform.DOScaleX (1f, 0.01f).SetEase (Ease.Linear));
        mySequence.Append(shadeGO.GetComponent<Image>().DOFade(1f, 0.1f));
        mySequence.Append(rayGO.transform.DOScale(Vector2.one, 0.1f));
		// The ray spin is a separate endless tween, not part of the sequence, and starts 0.15 s
		// after the call; CloseReward kills it once the ray has shrunk.
		rayGO.transform.DORotate(new Vector3(0, 0, 360), 10f, RotateMode.FastBeyond360) 
		               .SetLoops(-1).SetEase(Ease.Linear).SetDelay(0.15f);
		// Needs at least three entries in circleGO; they grow in order 0, 1, 2, each after the one
		// before.
		mySequence.Append (circleGO[0].transform.DOScale (Vector2.one, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append (circleGO[1].transform.DOScale (Vector2.one, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append (circleGO[2].transform.DOScale (Vector2.one, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append (sprItemIcon.transform.DOScale (Vector2.one, 0.1f).SetEase (EaseHelper.Spring));
        mySequence.Append(txtDescription.DOFade(1f, 0.5f));
        // Join makes the name fade in together with the description.
        mySequence.Join(txtItemName.DOFade(1f, 0.5f));
	}

	public void CloseReward(bool forceClose = false)
	{
		// A forced close skips both the animation and the ShowRewardPrice message.
		if(forceClose)
		{
			gameObject.SetActive(false);
			return;
		}
		
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(txtDescription.DOFade(0f, 0.5f));
        mySequence.Join(txtItemName.DOFade(0f, 0.5f));
		mySequence.Append(sprItemIcon.transform.DOScale (Vector2.zero, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append(circleGO[2].transform.DOScale (Vector2.zero, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append(circleGO[1].transform.DOScale (Vector2.zero, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append(circleGO[0].transform.DOScale (Vector2.zero, 0.1f).SetEase (EaseHelper.Spring));
		mySequence.Append(rayGO.transform.DOScale(Vector2.zero, 0.1f));
        mySequence.AppendCallback(() => {
            rayGO.transform.DOKill();
        });
        mySequence.Append(shadeGO.GetComponent<Image>().DOFade(0f, 0.1f));
		mySequence.Append(shadeGO.transform.DOScaleX(0f, 0.05f).SetEase(Ease.Linear));
		mySequence.AppendCallback(()=> {
			// The payload holds RAREITEM_TYPE followed by the item's target, then RAREITEM_NAME
			// followed by its sprite name.
			messenger.Send(new Message("ShowRewardPrice", new object[] {RAREITEM_TYPE,rewardData.target,RAREITEM_NAME,rewardData.sprite_name}));	
			gameObject.SetActive (false);
		});
	}

	private void InitializeRareItemReward()
	{
		rareItemList.Clear();
		// Walks item types 0, 1 and 2 of accessoryMap and keeps only entries not yet unlocked.
		for(int j=0;j<3;j++)
		{
			for(int i=0;i<wardrobeController.accessoryMap[(WardrobeController.ItemType)j].Count;i++)
			{
				GameDataEditor.GDES_AccessoryData accessoryData = wardrobeController.accessoryMap[(WardrobeController.ItemType)j][i];
				if(!accessoryData.unlocked)
				{
					rareItemList.Add(accessoryData);
				}
			}
		}
		Debug.Log("RARE ITEM COUNT "+rareItemList.Count);
	}
	
}
