/*
 * Scrolls the texture offset of the renderer's third shared material in random quarter steps at
 * random intervals until stopped. The coroutine is started and stopped by its name, which is what
 * lets StopCoroutine(string) find it.
 */
using UnityEngine;
using System;
using System.Collections;

public class MoveTileAnimation : MonoBehaviour
{
	Material material;

	public void MoveTile()
	{
		StartCoroutine("MoveTileCoroutine");
	}

	public void StopTile()
	{
		// Zeroing the shared material's offset resets every renderer that uses that material.
		if(material)
		{
			material.mainTextureOffset =  Vector2.zero;
		}
		StopCoroutine("MoveTileCoroutine");
	}

	Vector2 randRange;

	IEnumerator MoveTileCoroutine()
	{
		// Index 2 needs at least three materials; RareEffectsBase.Initialize adds a third material
		// before calling MoveTile.
		if(GetComponent<Renderer>().sharedMaterials[2])
		{
			material = GetComponent<Renderer>().sharedMaterials[2];
		}

		// The offset restarts at zero and moves ±0.25 in x, y, y, x each cycle; -, +, +, + gives
		// (0, 0.5).
		Vector2 offset = new Vector2();

		while(true)
		{
			// The lower bound falls in 0–0.5 and the upper bound in 0.5–1.5 seconds, and every
			// wait in the cycle is drawn from this range.
			randRange = new Vector2(UnityEngine.Random.Range(0f, 0.5f), UnityEngine.Random.Range(0.5f,1.5f));
			float randTime = UnityEngine.Random.Range(randRange.x,randRange.y);

			offset.x += (UnityEngine.Random.Range(0, 2) < 1 ? -0.25f : 0.25f);
			material.mainTextureOffset = offset;

			yield return new WaitForSeconds(randTime);

			randTime = UnityEngine.Random.Range(randRange.x,randRange.y);
			
			offset.y += (UnityEngine.Random.Range(0, 2) < 1 ? -0.25f : 0.25f);
			material.mainTextureOffset = offset;
			
			yield return new WaitForSeconds(randTime);

			randTime = UnityEngine.Random.Range(randRange.x,randRange.y);
			
			offset.y += (UnityEngine.Random.Range(0, 2) < 1 ? -0.25f : 0.25f);
			material.mainTextureOffset = offset;

			yield return new WaitForSeconds(randTime);

			randTime = UnityEngine.Random.Range(randRange.x,randRange.y);
			
			offset.x += (UnityEngine.Random.Range(0, 2) < 1 ? -0.25f : 0.25f);
			material.mainTextureOffset = offset;
			
			yield return new WaitForSeconds(randTime);
		}
	}
}
