/*
 * Finds food and capsule objects overlapping the mouth's box collider on every physics step and
 * queues each with its position. It then consumes one queued object every other rendered frame.
 * Ordinary food is hidden at once, returned to the pool and reported with its position. A capsule
 * is frozen, parented at the mouth's origin and scaled, and becomes the boss food that later bite
 * messages push downward. Boss state is shared with the DropController singleton through its
 * dropBossFood and isBossFoodEating flags, which are set when a capsule arrives and cleared when
 * the boss food is finished or reset.
 */
using System.Collections.Generic;

using UnityEngine;

public class MouthController: EMonoBehaviour
{
	private const string MC_POOLPARTICLEDONUT = "PoolParticleDonut";
	
	private const string MC_POOLPARTICLECAPSULE = "PoolParticleCapsule";

	private const string MC_PLAYCAPSULENOTIFICATION = "PlayCapsuleNotification";

	private const string MC_ENABLE = "enable";
	private const string MC_POSITION = "position";

	private const string MC_ONFOODEATEN = "OnFoodEaten";

	private const string MC_ONCAPSULEEATEN = "OnCapsuleEaten";

	private const int FOODS_LAYER = 10;
	private const int CAPSULES_LAYER = 20;
	
	private BoxCollider2D boxCollider2D;
	private	int layerMask;
	private Vector2 boundsMin;
	private Vector2 boundsMax;
	private Bounds currentBounds;
	private List<GameObject> buffer = new List<GameObject>();
	private List<Vector3> bufferPosition = new List<Vector3>();
	
	public Sprite[] maskBite;
	public SpriteRenderer mask;

	private GameObject foodGO = null;

	private int foodBossCount = 0;
	private int maxFoodBossCount = 10;
   
	void Start()
	{ 
		boxCollider2D = GetComponent<BoxCollider2D>();

		// Shifts bind tighter than |, so the mask is 1024 | 1048576 = 1049600 and the overlap
		// query sees only layers 10 and 20.
		layerMask = 1 << FOODS_LAYER | 
			1 << CAPSULES_LAYER;
    
		boundsMin = boxCollider2D.bounds.min;
		boundsMax = boxCollider2D.bounds.max;
		currentBounds = boxCollider2D.bounds;


        RegisterEvents(this);
   }

    void FixedUpdate () 
	{
		// The cached corners feed the overlap query and are refreshed only when the collider's
		// bounds change, for example after the mouth moves or scales.
		if(boxCollider2D.bounds != currentBounds)
		{
			boundsMin = boxCollider2D.bounds.min;
			boundsMax = boxCollider2D.bounds.max;
			currentBounds = boxCollider2D.bounds;
		}

		Collider2D[] collisionResults = Physics2D.OverlapAreaAll(boundsMin, boundsMax, layerMask);

		foreach(Collider2D c in collisionResults)
		{
			GameObject go = c.gameObject;
			// A capsule keeps its collider until it is processed, so later steps find it again.
			if(buffer.Contains(go))
				continue;
			buffer.Add(go);
			// The position is stored now so the eaten message can still report where the item was
			// after it is moved or despawned.
			bufferPosition.Add(go.transform.position);

			// Food is deactivated at once so later steps do not find it again; capsules stay
			// active and are handled in ProcessColliderEvent.
			if(c.gameObject.layer != CAPSULES_LAYER)
				c.gameObject.SetActive(false);

		}
   }
	void Update()
	{
		// At most one object is consumed every other frame, so three hits queued together finish
		// over about six frames.
		if(Time.frameCount % 2 == 0)
		{
			ProcessColliderEvent();
		}
	}

	void ProcessColliderEvent()
	{
		if(buffer.Count > 0)
		{
			GameObject go = buffer[0];
			Vector3 pos = bufferPosition[0];
			Rigidbody2D rb2D = go.GetComponent<Rigidbody2D>();

			rb2D.velocity = Vector2.zero;
			rb2D.angularVelocity = 0.0f;

			if(go.layer != CAPSULES_LAYER)
			MonoSingleton<NPoolManager>.Instance.Despawn(go);

			if(go.layer == FOODS_LAYER)
			{
					messenger.Send(new Message(MC_ONFOODEATEN, new object[]{ MC_POSITION, pos }));
			}
			else if(go.layer == CAPSULES_LAYER)
			{
				// Freezing the capsule and disabling its collider keeps it fixed at the mouth and
				// out of later overlap queries.
				rb2D.isKinematic = true;
				go.GetComponent<Collider2D>().enabled = false;
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				// The Vector2 sum converts to a Vector3 with z set to 0.
				go.transform.localScale = MonoSingleton<DropController>.Instance.ResizeBossFood() + Vector2.one;

				// Only the first capsule becomes foodGO; bites keep targeting it until it is
				// finished or reset.
				if(foodGO == null)
				{
					foodGO = go;
				}

				MonoSingleton<DropController>.Instance.dropBossFood = true;
				MonoSingleton<DropController>.Instance.isBossFoodEating = true;
				messenger.Send(new Message(MC_ONFOODEATEN, new object[]{ MC_POSITION, pos }));

				Debug.Log("Food Boss Count Hit Mouth" + foodBossCount);

			}

			PController.instance.StartEat( false );
			// Both lists drop their front entry together so each position stays paired with its
			// object.
			buffer.RemoveAt(0);
			bufferPosition.RemoveAt(0);
		}
	}

	[Listen]
	void OnBossFoodEaten(Message m)
	{
		if(foodGO != null)
		{
			Vector2 pos = foodGO.transform.position;
			// Each bite lowers the boss food by half its rendered height divided by maxFoodBossCount; a
			// height of 2 gives 0.1 per bite and 1.0 after ten bites.
			pos.y -= ( ( foodGO.GetComponent<SpriteRenderer>().bounds.size.y / 2 ) / maxFoodBossCount) ;
			foodGO.transform.position = pos;

			PController.instance.StartEat( true );

			foodBossCount++;

			// On the tenth bite the boss food is disabled and all boss state is cleared, so the
			// count starts again at 0.
			if(foodBossCount % maxFoodBossCount == 0)
			{
				foodGO.GetComponent<DisableGameObject>().DisableGO();
				foodGO = null;
				MonoSingleton<DropController>.Instance.dropBossFood = false;
				MonoSingleton<DropController>.Instance.isBossFoodEating = false;
				foodBossCount = 0;
				PController.instance.Gulp();
			}
		}
	}

	[Listen]
	void OnBossFoodReset(Message m)
	{
		// Clears the boss state without disabling foodGO itself.
		foodGO = null;
		foodBossCount = 0;
		MonoSingleton<DropController>.Instance.dropBossFood = false;
		MonoSingleton<DropController>.Instance.isBossFoodEating = false;
	}
}
