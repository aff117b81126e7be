/*
 * Times the removal of pooled pickup and effect objects. OnEnable resets color, velocity and
 * rotation and applies a random spin impulse; after that, only objects on layers 9, 15 and 20
 * count down expireTime in Update. At expiry the object is collected through its IPickup if
 * pickupOnExpire is set and one exists, and otherwise fades out; both paths end in a despawn to
 * the pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class DisableGameObject : EMonoBehaviour {
	private float rotdirection;
	public float expireTime = 5f; 
	public bool pickupOnExpire = true; 
	private SpriteRenderer sprRenderer = null;
	private float timer;
	public bool hasExpired;

	private bool canDisable = false;
	void OnEnable()
	{
		timer = expireTime;
		hasExpired = false;
		canDisable = false;
		sprRenderer = GetComponent<SpriteRenderer>();
		sprRenderer.color = new Color(1,1,1,1);
		// Random.Range(0,2) returns 0 or 1, so each sign of spin is picked with even odds.
		rotdirection = (Random.Range(0,2) < 1 ? Random.Range(500,450) : Random.Range(-450,-500));
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.rotation = 0f;

		if(gameObject.layer != 15)
		{
			// Layer 9 gets a far smaller spin, and layer 15 gets none.
			float torqueMultiplier = gameObject.layer == 9 ? .01f : 5f;
			rigidbody2D.AddTorque((rotdirection*torqueMultiplier),ForceMode2D.Impulse);
		}

		if(gameObject.layer == 9 ||
		   gameObject.layer == 15 ||
		   gameObject.layer == 20){
			canDisable = true;
		}
	}
	
	void Update(){
			if(canDisable){
				// Layer 20 objects are removed as soon as the boss delivery ends, whatever the
				// timer shows.
				if(gameObject.layer == 20
				   && !GameManager.Instance.isBossDelivery){
					DisableGO();
				}
				timer -= Time.deltaTime;
				// hasExpired makes expiry run once per enable; the fade takes half a second, so
				// without the flag it would restart every frame.
				if(timer <= 0 && !hasExpired)
				{
					if(pickupOnExpire == true)
					{
						IPickup pickup = XGameObject.GetIComponent<IPickup>(gameObject);
						if(pickup != null){
							pickup.OnPickup();
						}else{
							FadeOut();
						}
					}
					else
					{
						FadeOut();
					}
					hasExpired = true;
				}

			}

	}

	private IEnumerator Disable()
	{
		while(GameManager.Instance.isBossDelivery && gameObject.layer == 20){
			yield return new WaitForFixedUpdate();
			if(!GameManager.Instance.isBossDelivery){
				DisableGO();
			}
		}

			yield return new WaitForSeconds(expireTime);
			if(pickupOnExpire == true)
			{
				IPickup pickup = XGameObject.GetIComponent<IPickup>(gameObject);
				if(pickup != null){
					pickup.OnPickup();
				}else{
					FadeOut();
				}				
			}
			else
			{
				FadeOut();
			}


	}

	/// <summary>
	/// Fades alpha to 0 while rising 2 units over 0.5 s; DisableGO runs when the fade completes.
	/// </summary>
	public void FadeOut(){
		sprRenderer.DOFade(0f, 0.5f).OnComplete(DisableGO);
		transform.DOLocalMoveY(transform.localPosition.y + 2f, 0.5f).SetEase(Ease.InQuad);

	}

	/// <summary>
	/// Clears motion and re-enables the collider before despawning, so the next spawn starts with
	/// no leftover motion and an active collider.
	/// </summary>
	public void DisableGO()
	{
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.angularVelocity = 0;
		rigidbody2D.isKinematic = false;
		GetComponent<Collider2D>().enabled = true;
		MonoSingleton<NPoolManager>.Instance.Despawn(gameObject);

	}
	
	
}
