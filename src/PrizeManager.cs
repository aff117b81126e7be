/*
 * Picks random prizes and hands them out. RequestPrize rolls from 1 to 100 and keeps only prizes
 * whose rarity is at least the roll. It also drops rare prizes unless an ad is ready and the rare
 * cooldown has ended. PrizeBundle.Unwrap requests the chosen prize, and a rare prize closes rare
 * drops and restarts the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PreviewLabs;
using UnityEngine.Advertisements;

public class PrizeManager : MonoSingleton<PrizeManager>
{
	public PrizeItem[] prizes;
    public float rareCapsuleCooldown = 120;
    [SerializeField]
    private float _capsuleRareTimer;

    public bool allowRareDrops;
    public float capsuleRareTimer
    {
        get
        {
            // Every read reloads the value from PlayerPrefs (default 120), so the countdown
            // survives restarts.
            return this._capsuleRareTimer = PreviewLabs.PlayerPrefs.GetFloat("capsuleRareTimer", 120);
        }
        set
        {
            this._capsuleRareTimer = value;
            PreviewLabs.PlayerPrefs.SetFloat("capsuleRareTimer", this._capsuleRareTimer);
        }
    }

    private List<PrizeItem> prizeList;
    private List<PrizeItem> rarePrizeList;

	void Start()
    {
		prizeList = new List<PrizeItem> (prizes);
	}

    void Update()
    {
        if (this.capsuleRareTimer > 0)
        {
            this.capsuleRareTimer -= Time.deltaTime;
        }
        else
        {
            allowRareDrops = true;
        }
    }

    public void ResetCapsuleRareCooldown()
    {
        this.capsuleRareTimer = rareCapsuleCooldown;
        // The multiplier shortens the wait: 120 s with 0.25 starts the timer at 90 s. A multiplier
        // of 1 or more reopens rare drops on the next Update.
        if (MonoSingleton<MainStageManager>.Instance.capsuleTimerMultiplier > 0)
            this.capsuleRareTimer -= rareCapsuleCooldown * MonoSingleton<MainStageManager>.Instance.capsuleTimerMultiplier;
    }

	public int GetRarityProc()
    {
		return UnityEngine.Random.Range(1, 101);
	}

	public PrizeItem RequestPrize(List<PrizeItem> prizes) {
		int proc = GetRarityProc();
        
        // A prize with rarity 30 stays in the pool for rolls 1 to 30, a 30% chance, and rarity 100
        // always stays.
        Predicate<PrizeItem> missesRoll = (PrizeItem p) => {
			return p.rarity < proc;
		};

        Predicate<PrizeItem> isRareOrMissesRoll = (PrizeItem p) => {
            return p.isRare || p.rarity < proc;
        };

        List<PrizeItem> availablePrizes = new List<PrizeItem>(prizes);

        if (Advertisement.IsReady() && allowRareDrops)
        {
            availablePrizes.RemoveAll(missesRoll);
        }
        else
        {
            availablePrizes.RemoveAll(isRareOrMissesRoll);
        }
        
        // With nothing left, an empty PrizeItem is returned; its null typeName makes Unwrap do
        // nothing and return false.
        return availablePrizes.Count > 0 ? availablePrizes[UnityEngine.Random.Range(0, availablePrizes.Count)] : new PrizeItem();
	}
	
	public PrizeBundle RequestPrizeBundle(GameObject go)
    {
        return new PrizeBundle(RequestPrize(prizeList), go);
	}
}

[Serializable]
public struct PrizeItem
{
	public string typeName;
	public bool isRare;

	[Range(0,100)]
	public int rarity;

	public Type type {
		get { return Type.GetType(typeName); }
	}
}

public struct PrizeBundle
{
	public PrizeItem content;
	private GameObject owner;

	public PrizeBundle(PrizeItem content, GameObject owner)
    {
		this.content = content;
		this.owner = owner;
	}

	public bool Unwrap(GameObject obj = null)
    {
		if (obj == null)
        {
			obj = PrizeManager.Instance.gameObject;
		}

        if (!string.IsNullOrEmpty(content.typeName))
        {
			// An existing component of that type is reused, so a prize that is already running is
			// requested again instead of being added twice.
			IPrize prize = obj.GetComponent(content.type) as IPrize;
			if (prize == null)
            {
				prize = obj.AddComponent(content.type) as IPrize;
			}

			prize.OnPrizeRequested(owner);
            if (content.isRare)
            {
                PrizeManager.Instance.allowRareDrops = false;
                PrizeManager.Instance.ResetCapsuleRareCooldown();
            }
		}

		return content.isRare;
	}
}
