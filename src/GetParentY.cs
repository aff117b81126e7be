/*
 * Sets a sprite's sorting order from the depth of the first ancestor whose AIMinionAnimation is
 * initialized, and passes a matching order to that animation component.
 */
using UnityEngine;


public class GetParentY : EMonoBehaviour {
	private int OriginalZOrder;

	int currentOrderLayer = -1000;

	
	Transform parentWithAnimator = null;

	SpriteRenderer spr;
	private int posInt;
	
	private SpriteRenderer spriteRenderer;
	
	private AIMinionAnimation minionAnimation;
	
	void Awake ()
	{		
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	
	void OnEnable ()
	{
		OriginalZOrder = spriteRenderer.sortingOrder;
		
		spr = spriteRenderer;

		// currentOrderLayer holds the last order applied, so a re-enable that still has that order
		// skips this step instead of adding the depth a second time.
		if (OriginalZOrder == currentOrderLayer)
		{
			return;
		}

		Transform minionTrans = transform;
		while (minionTrans != null)
		{

			minionAnimation = minionTrans.GetComponent<AIMinionAnimation>();

			if(minionAnimation && minionAnimation.isInitialize){
				parentWithAnimator = minionTrans;

				if(spr)
				{
					// Example: a z of −0.5 gives ceil(100) = 100, so ZOrderLayer becomes 96 and a
					// sprite with order 3 gets 103.
					int posInt = Mathf.CeilToInt (Mathf.Abs (parentWithAnimator.position.z) * 200);
					
					minionAnimation.ZOrderLayer = posInt -4;
					
					spriteRenderer.sortingOrder = posInt + OriginalZOrder;
					
					currentOrderLayer = spriteRenderer.sortingOrder;				
					
				}
				
				break;
			}
			
			minionTrans = minionTrans.parent;
		}
		
	}
}
