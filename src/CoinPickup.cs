using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a pooled coin drop: it falls under gravity, becomes collectable, then flies to target and
/// reports its value. OnEnable resets state each time the coin comes out of the pool and starts an
/// expiry timer. A landing sets clickable, and clickable gates StartPrize. StartPrize, reached from
/// OnPickup, the timer or going off-screen, starts MoveCoroutine. That coroutine sends
/// "OnCoinPickup" and returns the object to the pool through DisableGO.
/// </summary>
public class CoinPickup : EMonoBehaviour, IPickup
{
    public Transform target;
    public bool clickable;
    public int value;
    public bool isRunning;
    public float expireTime = 5f;

    private float force = 8f;
    private float damping = 0.1f;
    private float dampingDecay = 0.25f;

    /// <summary>
    /// Clears what the previous use left behind, so a reused coin falls again and is not
    /// collectable until it lands or the timer runs out.
    /// </summary>
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        gameObject.layer = LayerMask.NameToLayer("drops");
        clickable = false;
        isRunning = false;

        StopAllCoroutines();
        StartCoroutine(StartTimer());
    }

    /// <summary>
    /// Acts only while clickable, clearing it first so a second call cannot start another flight.
    /// With move true it does nothing if a flight is already running; with move false it always
    /// snaps to the target.
    /// </summary>
    public bool StartPrize(bool move = true)
    {
        if (clickable){
            clickable = false;
            if(gameObject.activeInHierarchy)
                if(!move || !isRunning){
                    StartCoroutine(MoveCoroutine(new Vector2(0, 1), move));
                }
        }
        else
        {
            
        }

        return clickable;
    }

    /// <summary>
    /// Going off-screen cancels the timer and any flight, then snaps the coin to the target so its
    /// value is still counted.
    /// </summary>
    void OnBecameInvisible()
    {

        clickable = true;
        StopAllCoroutines();
        StartPrize(false);
        
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (!clickable) {
            clickable = true;
        }
    }

    private IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(this.expireTime);
        clickable = true;

        StartPrize(true);
    }

    private IEnumerator MoveCoroutine(Vector2 initialDirection, bool move = true)
    {
        isRunning = true;

        Vector3 direction = initialDirection.normalized;

        // Layer 2 is Unity's built-in Ignore Raycast layer, so the flying coin stops receiving
        // pointer and raycast hits.
        gameObject.layer = 2;

        GetComponent<Rigidbody2D>().gravityScale = 0f;
        
        float currentDamping = 0;

        if (move) {
            AudioManager.Play("coin pick up", "SFX_Main", false, 0f, false, (AudioSource x) => {
                x.volume = 0.2f;
            });

            // Moves 8 units per second along the current direction until within 1 unit of the
            // target; target must be assigned.
            while (Vector3.Distance(transform.position, target.position) > 1f) {
                // The steering blend grows by 0.25 × fixedDeltaTime per step, capped at 0.1. At a
                // 0.02 s step it rises by 0.005, reaching the cap after 20 steps, so the coin
                // starts straight up and then curves toward the target.
                currentDamping = Mathf.Min(currentDamping + dampingDecay * Time.fixedDeltaTime, damping);
                transform.Translate(direction * force * Time.fixedDeltaTime, Space.World);
                direction = Vector3.Lerp(direction, (target.position - transform.position).normalized, currentDamping);
                yield return new WaitForFixedUpdate();
            }
        }
        else {
            transform.position = target.position;
        }

        if (value > 0) {
            messenger.Send("OnCoinPickup", "value", value);
        }

        DisableGO();            
    }

    public bool OnPickup()
    {
        return StartPrize(true);
    }

    /// <summary>
    /// Restores the physics and collider settings before handing the object back to the pool, so
    /// the next spawn starts from a normal state.
    /// </summary>
    public void DisableGO()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Collider2D>().enabled = true;
        GetComponent<DropChecker>().isPickup = false;

        MonoSingleton<NPoolManager>.Instance.Despawn(gameObject);
    }
}
