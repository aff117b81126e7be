/*
 * Applies one rare visual effect. Initialize swaps the floor tile renderer's textures, optionally
 * adds a scrolling third material and starts MoveTileAnimation, plays the particles, and shows a
 * tinted shade and a light. SetDefault undoes all of this and deactivates this object, while
 * ResetTile only restores the textures and deactivates. Texture swaps write to shared materials,
 * so they affect every renderer that uses them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


 public  class RareEffectsBase: EMonoBehaviour
{
	public string nameID;
	public GameObject tileGO;
	public GameObject shade;
	public Color color;
	public GameObject lightGO;


	public Material tileMaterial;
	public Texture[] tile;
	public ParticleSystem[] particles;

	
	public Texture[] defaultTile;

	/// <summary>
	/// Filled by Initialize when tileMaterial is set; SetDefault removes tileMaterial and clears the
	/// list, so Initialize must run first.
	/// </summary>
	List<Material> materialList;

	public void Initialize()
	{
		if(tileMaterial)
		{
			materialList = new List<Material>(tileGO.GetComponent<Renderer>().sharedMaterials);
		}

		// tile[i] goes to material i, so defaultTile needs at least as many entries as tile for
		// the restore loops.
		for(int i = 0; i < tile.Length; i++)
		{
			tileGO.GetComponent<Renderer>().sharedMaterials[i].mainTexture = tile[i];
		}

		if(tileMaterial)
		{
			// tileMaterial is added as the third material only when fewer than three are present.
			if(materialList.Count < 3)
			{
				materialList.Add(tileMaterial);
			}

			tileGO.GetComponent<Renderer>().sharedMaterials = materialList.ToArray();	
			tileGO.GetComponent<MoveTileAnimation>().MoveTile();

		}


		for(int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}

		if(shade)
		{
			shade.SetActive(true);
			shade.GetComponent<SpriteRenderer>().color = color;
		}
		if(lightGO)
		{
			lightGO.SetActive(true);
		}
	}

	public void ResetTile()
	{
		for(int i = 0; i < tile.Length; i++)
		{
			tileGO.GetComponent<Renderer>().sharedMaterials[i].mainTexture = defaultTile[i];
		}

		gameObject.SetActive(false);

	}

	public void SetDefault()
	{
		for(int i = 0; i < tile.Length; i++)
		{
			tileGO.GetComponent<Renderer>().sharedMaterials[i].mainTexture = defaultTile[i];
		}

		if(shade)
		{
			shade.SetActive(false);
		}

		if(lightGO)
		{
			lightGO.SetActive(false);
		}

		if(tileMaterial)
		{
			tileGO.GetComponent<MoveTileAnimation>().StopTile();
			materialList.Remove(tileMaterial);
			tileGO.GetComponent<Renderer>().sharedMaterials = materialList.ToArray();
			materialList.Clear();
		}
		

		gameObject.SetActive(false);
	}

}
