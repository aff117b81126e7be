/*
 * Keeps a static instance and a lookup of rare effects by nameID. At startup it hides every
 * effect, and on request it returns active effects to their defaults.
 */
using System.Collections.Generic;

using UnityEngine;

public class RareEffectsManager : MonoBehaviour
{
	public static RareEffectsManager instance = null;

	public RareEffectsBase[] rareFX;

	Dictionary<string, GameObject> rareFXDictionary = new Dictionary<string, GameObject>();

	void Awake () 
	{
		if(instance == null)
		{
			instance = this;
		}
	
		Initiaize();
	}

	public void Initiaize()
	{
		// Children are gathered only when rareFX was left empty, and the nameID dictionary is
		// filled only in this branch; a duplicate nameID keeps the first.
		if(rareFX.Length <= 0)
		{	
			rareFX = GetComponentsInChildren<RareEffectsBase>();

			for(int i = 0; i < rareFX.Length; i++)
			{
				RareEffectsBase rb = rareFX[i];

				if(!rareFXDictionary.ContainsKey(rb.nameID))
				{
					rareFXDictionary.Add(rb.nameID,rb.gameObject);
				}

				if(rb.GetComponent<RareEffectsBase>().lightGO)
				{
					rb.GetComponent<RareEffectsBase>().lightGO.SetActive(false);
				}

				// ResetTile restores the default textures and deactivates, so every effect starts
				// hidden.
				rb.ResetTile();

			}
		}
	}

	public GameObject GetRareFX(string nameID)
	{
		if(rareFXDictionary.ContainsKey(nameID))
		{
			return rareFXDictionary[nameID];
		}

		return null;
	}

	/// <summary>
	/// An empty id sets every active effect to default; otherwise the effect whose nameID equals id
	/// keeps running.
	/// </summary>
	public void ResetRareFX(string id = "")
	{
		for(int i = 0; i < rareFX.Length; i++)
		{
			if(rareFX[i].gameObject.activeSelf)
			{
				RareEffectsBase r = rareFX[i];
				if(id != string.Empty)
				{
					if(r.GetComponent<RareEffectsBase>().nameID != id)
					{
						r.SetDefault();
					}
				}
				else
				{
					r.SetDefault();
				}
			}
		}
	}
}
