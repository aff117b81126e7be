/*
 * While isActive is set, collects objects on the drops layer under the cursor and picks them up
 * one at a time, one every frameDelay frames. FixedUpdate sets DropChecker.isPickup on each item
 * so it is queued only once. Update calls the item's IPickup.OnPickup and clears the mark when the
 * pickup fails, so the item can be queued again later.
 */
using System.Collections.Generic;

using UnityEngine;

public class PickupCursor: EMonoBehaviour {
	
	private int frameCounter;
	
	private List<GameObject> itemGO = new List<GameObject>();
	
	public int frameDelay = 3;

	public bool isActive = false;

	void FixedUpdate()
	{
		if(isActive)
		{
			Collider2D[] colliders2D = (Physics2D.OverlapCircleAll(transform.position, 0.5f, 1 << LayerMask.NameToLayer("drops")));
			
			int len = colliders2D.Length;
			
			for(int i = 0; i < len; i++)
			{
				DropChecker dc= colliders2D[i].gameObject.GetComponent<DropChecker>();
				if(!dc.isPickup)
				{
					itemGO.Add(colliders2D[i].gameObject);
					dc.isPickup = true;
				}
			}
		}
	}
	
	void Update()
	{	
		frameCounter++;
		
		// With frameDelay 3 a pickup is tried every third frame; the counter resets even when the
		// queue is empty.
		if(frameCounter >= frameDelay)
		{
			if(itemGO.Count > 0)
			{
				GameObject targetGO = itemGO[0];
				IPickup ip = XGameObject.GetIComponent<IPickup>(targetGO);
				bool success = ip.OnPickup();
				itemGO.Remove(targetGO);

				if(!success)
				{
					targetGO.GetComponent<DropChecker>().isPickup = false;
				}
			}
			
			
			frameCounter = 0;
		}
	}
}
