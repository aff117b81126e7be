/*
 * Runs the donut machine: the pump animation with a throttled pump sound, smoke and a running
 * light, plus particle effects keyed by caller ids and a boss icon. Update maps the W, Space and
 * Left Shift keys to the same methods other scripts call. The first PlayDonutAnimation of a run
 * sets isplaying and istapping, stamps the timer and starts the light coroutine. Update calls
 * StopDonutAnimation once timerInterval passes after the last CheckTimer. dictEffects gives each
 * id at most one playing effect until StopEffects removes it and hides the object five seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PropsManager : MonoSingleton<PropsManager>
{
	private const string GENERATE = "Generate";

	public GameObject parentGO;

	public GameObject mainBodyGO;

	public GameObject donutLightGO;

	public GameObject[] lightsGO;

	public GameObject partyPoppers;

	public GameObject[] effectsGO;

    public Sprite[] bossIcon;

    public GameObject txtDelivery;

    public SpriteRenderer sprBossIcon;

	private ParticleSystem[] effects;

	public ParticleSystem smoke;

	private AudioSource pumpAudioSource;

	/// <summary>
	/// Time of the last pump sound. 0 means none has played yet, which lets the first press through
	/// the throttle.
	/// </summary>
	private float pumpTimeStamp = 0.0f;

	private float pumpTimeInterval = 0.1f;

	private readonly string[] candyPumpClipNames = {"Machine Pump v1", "Machine Pump v2", "Machine Pump v3", "Machine Pump v4"};

	private bool isplaying;

	private bool istapping;

	private bool isparticleplaying;

	/// <summary>
	/// Set by CheckTimer. Update compares it with timerInterval to decide when tapping has stopped.
	/// </summary>
	private float timer;

    private float timerInterval = 1f;

	private Animator animator;

	/// <summary>
	/// Maps a caller id to the effect object it started. While an id is present, further
	/// PlayEffects calls with that id do nothing.
	/// </summary>
	private Dictionary<int, GameObject> dictEffects;

	private int fxindex;

	void Awake()
	{
		OverrideSingletonGrouping ();
	}

	// Use this for initialization
	void Start()
	{
		Initialize ();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.W))
		{
			StartAnimation ();
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			PlayDonutAnimation ();
		}

		if(Input.GetKeyDown(KeyCode.LeftShift))
		{
			StopDonutAnimation();
		}

        if(istapping)
        {
            //Check if hold
            if(timer + timerInterval < Time.time)
            {
                StopDonutAnimation();                
                istapping = false;
            }
        }
    }

	#region private

	private void Initialize()
	{	
		animator = parentGO.GetComponent<Animator> ();
		dictEffects = new Dictionary<int, GameObject> ();
		// Smoke and every effect object start off, so each appears only once it is played.
		smoke.Stop ();
		
		for(int x = 0; x < effectsGO.Length; x++)
		{
			effectsGO[x].SetActive(false);
		}
	}

	private void StartAnimation()
	{
		
	}
    #endregion

    #region boss icon

    public void ShowBossIcon(bool isboss)
    {
        if(isboss)
        {
            txtDelivery.SetActive(false);
            sprBossIcon.gameObject.SetActive(true);
            // The sprite is chosen by MainStageManager's current food index, so bossIcon needs an
            // entry for each such index.
            sprBossIcon.sprite = bossIcon[MainStageManager.Instance.GetFoodIndex()];
        }
        else
        {
            sprBossIcon.gameObject.SetActive(false);
            txtDelivery.SetActive(true);
        }
    }

    #endregion

    #region effects

    /// <summary>
    /// Each call pushes back by timerInterval (1 s) the moment Update calls StopDonutAnimation.
    /// </summary>
    public void CheckTimer()
    {
        timer = Time.time;
    }

    public void PlayEffects(int id, FXType type=FXType.FXTOTAL)
    {
        if(!dictEffects.ContainsKey(id))
        {
			// FXTOTAL picks a random index from 0 to 6, so effectsGO needs at least seven entries.
			// Any other type uses its enum value as the index.
			fxindex = type == FXType.FXTOTAL ? UnityEngine.Random.Range (0, 7) : (int)type;
			GameObject go = effectsGO[fxindex];
            go.SetActive(true);

            dictEffects.Add(id, go);
            // The effects field is overwritten on each play and holds only the latest effect's
            // particle systems.
            effects = go.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < effects.Length; i++)
            {
                // Systems that are already playing are left alone. The overload below restarts
                // every system.
                if(!effects[i].isPlaying)
                {
                    effects[i].Play();
                }
            }
        }       
    }

    public void PlayEffects(int id, Vector3 pos, FXType type = FXType.FXTOTAL)
    {
        if (!dictEffects.ContainsKey(id))
        {
			fxindex = type == FXType.FXTOTAL ? UnityEngine.Random.Range (0, 7) : (int)type;
			GameObject go = effectsGO[fxindex];
            go.SetActive(true);
            go.transform.position = pos;

            dictEffects.Add(id, go);
            effects = go.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].Play();
            }
        }
    }

    public void StopEffects(int id)
    {
        if(dictEffects.ContainsKey(id))
        {
            GameObject go = dictEffects[id];
            // A delayed deactivation is queued for each particle system, and every one runs the
            // same check after 5 seconds.
            ParticleSystem[] newEffects = go.GetComponentsInChildren<ParticleSystem>();

            for(int i = 0;i < newEffects.Length;i++)
            {
                newEffects[i].Stop();
                StartCoroutine(Delay(go));
            }            

            // The id is removed at once, so the same id can start a new effect during the 5-second
            // delay.
            dictEffects.Remove(id);
        }
    }

    IEnumerator Delay(GameObject go)
    {
        yield return new WaitForSeconds(5f);
        // Left on when the effect was played again meanwhile.
        if(!dictEffects.ContainsValue(go))
            go.SetActive(false);
    }

    #endregion

    #region donut animation

    public void ShowDonut(bool show)
    {
        
    }

    public void PlayDonutAnimation()
    {
        bool play = false;

        // During a boss delivery the pump fires only while the boss food is not being eaten.
        // Otherwise it always fires.
        if(GameManager.Instance.isBossDelivery)
        {
            if(!DropController.Instance.isBossFoodEating)
            {
                play = true;                
            }
        }
        else
        {
            play = true;
        }

        if(play)
        {
            animator.SetTrigger(GENERATE);

            // With a 0.1 s interval, presses at 1.00 s and 1.05 s play one sound, and a press at
            // 1.12 s plays another.
            if (pumpTimeStamp == 0.0f || (Time.time - pumpTimeStamp) >= pumpTimeInterval)
            {
                int index = Random.Range(0, candyPumpClipNames.Length);
                pumpAudioSource = AudioManager.Play(candyPumpClipNames[index], "SFX_Main", false, 0f, true, delegate(AudioSource x) {

                    x.volume = 0.5f;

                });//donut shot event sound
                pumpTimeStamp = Time.time;
            }
        }

        // While a run is active, further presses only fire the trigger and the sound. The setup
        // below runs once per run.
        if (isplaying)
        {
            return;
        }

        isplaying = true;
        istapping = true;

        CheckTimer();

        pumpAudioSource.volume = 1.0f;

        smoke.Play ();

        StartCoroutine(BlinkLightAnimation());
    }

    public void StopDonutAnimation()
    {
    }

    IEnumerator DelayStop()
    {
        yield return new WaitForSeconds(1.0f);

        isplaying = false;
    }

    /// <summary>
    /// Every 0.2 s the light at index turns cyan and the previous light turns white. With 3 lights:
    /// L0 lights, then L1 lights as L0 clears, then L2 lights as L1 clears. When index wraps to 0,
    /// L2 is cleared too. The cycle repeats while isplaying is true.
    /// </summary>
    IEnumerator BlinkLightAnimation()
    {
        int index = 0;

        while (isplaying)
        {
            for (int x = 0; x < lightsGO.Length; x++)
            {
                if(index == x)
                {
                    lightsGO[x].GetComponent<SpriteRenderer>().color = new Color(0f, 0.99f, 1f, 1);
                }

                if(index != 0)
                {
                    lightsGO[x-1].GetComponent<SpriteRenderer>().color = Color.white;
                }

                yield return new WaitForSeconds(0.2f);

                index++;

                // The last light is cleared here because the next pass starts at index 0, where
                // the index != 0 branch does not run.
                if(index > lightsGO.Length - 1)
                {
                    lightsGO[x].GetComponent<SpriteRenderer>().color = Color.white;

                    index = 0;
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }
    #endregion
}
