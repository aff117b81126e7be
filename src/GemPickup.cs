/*
 * A pooled gem that falls, spins and waits to be collected. It becomes clickable on its first
 * collision or after expireTime. StartPrize then either flies it toward the target or snaps it
 * there, sends "OnGemPickup" if it has value, and despawns it to the pool.
 */
using System;
using UnityEngine;
using System.Collections;

public class GemPickup : EMonoBehaviour, IPickup
{
	public float expireTime = 5f;
	private float force = 8f;
	private float damping = 0.1f;
    private float dampingDecay = 0.25f;
    public Transform target;

	private bool clickable = false;
    public int value;
    private bool isRunning = false;

    void OnEnable()
    {
        // A pooled object is reused, so OnEnable resets the physics, layer and flags left over
        // from its last flight.
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.gravityScale = 1;
        rigidbody2D.rotation = 0;
        gameObject.layer = LayerMask.NameToLayer("drops");

        clickable = false;
        isRunning = false;
        
        //random torque, then start the expire timer
        float side = UnityEngine.Random.Range(0, 2) < 1 ? UnityEngine.Random.Range(100, 50) : UnityEngine.Random.Range(-50, -100);
        float strength = 0.1f;
        rigidbody2D.AddTorque(side * strength, ForceMode2D.Impulse);

        StopAllCoroutines();
        StartCoroutine(StartTimer());
    }

	public bool StartPrize(bool move = true)
    {
		if(this.clickable == true)
        {
            this.clickable = false;
            
			if(this.gameObject.activeInHierarchy == true)
            {
				// A flight is never started twice. An instant collect (move false) still proceeds,
				// and OnBecameInvisible stops all coroutines before calling it that way.
				if(move == false || this.isRunning == false)
                {
					Vector2 direction = new Vector2(0, 1);
					StartCoroutine(MoveCoroutine(direction, move));
				}
			}
		}

		return this.clickable;
	}

    /// <summary>
    /// Leaving the screen collects the gem at once: it is made clickable, its timer is stopped, and
    /// it jumps to the target.
    /// </summary>
    void OnBecameInvisible()
    {
        clickable = true;
        StopAllCoroutines();
        StartPrize(false);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!clickable)
        {
            clickable = true;
            AudioManager.Play("gem fall", "SFX_Main", false, 0, false, (x)=>x.volume = 0.4f);
        }
    }

	private IEnumerator StartTimer()
    {
		yield return new WaitForSeconds(this.expireTime);
        clickable = true;
        StartPrize();
	}

	private IEnumerator MoveCoroutine(Vector2 initialDirection, bool move = true)
    {
        this.isRunning = true;

		Vector3 direction = initialDirection.normalized;
        // Layer 2 is Unity's built-in Ignore Raycast layer. With gravity off, the gem's path comes
        // only from the steering below.
        this.gameObject.layer = 2;
        rigidbody2D.gravityScale = 0;

        float currentDamping = 0;

        if (move)
        {
            AudioManager.Play("gem pick up", "SFX_Main", false, 0, false, (x) => x.volume = 0.4f);
            while (Vector3.Distance(transform.position, target.position) > 1f)
            {
                // With a 0.02 s fixed step, steering grows by 0.005 per step and caps at 0.1 after
                // 20 steps. Meanwhile the gem moves 0.16 units per step, turning ever more sharply
                // until it is within 1 unit of the target.
                currentDamping = Mathf.Min(currentDamping + dampingDecay * Time.fixedDeltaTime, damping);

                transform.Translate(direction * force * Time.fixedDeltaTime, Space.World);
                direction = Vector3.Lerp(direction, (target.position - transform.position).normalized, currentDamping);
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            transform.position = target.position;
        }

        if (value > 0)
        {
            messenger.Send("OnGemPickup");
        }

        DisableGO();
	}

	public bool OnPickup()
    {
        return StartPrize();
	}
	
	public void DisableGO()
    {
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.angularVelocity = 0;
        rigidbody2D.isKinematic = false;
        GetComponent<Collider2D>().enabled = true;

        GetComponent<DropChecker>().isPickup = false;

        NPoolManager.Instance.Despawn(gameObject);
	}
}
