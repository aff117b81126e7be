/*
 * Drives a character's Animator and sound effects for eating, expressions and fighting. Awake sets
 * the frame rate target to 60, claims the static instance if none is set, and caches the Animator
 * and AnimationController. Start launches a loop that plays random blinks or expressions while the
 * character is neither eating nor in bonus mode. OpenMouth and Eat set isEating and stamp eatTime.
 * Update then waits timeInterval seconds and either holds IdleEating during a boss delivery or
 * closes the mouth. Most other public methods set animator layers, parameters and triggers for
 * callers.
 */
using UnityEngine;
using System.Collections;

public class PController : MonoBehaviour
{
	public static PController instance = null;
	private const string PC_EATING = "eating";
	private const string PC_CLOSE = "close";
	private const string PC_STARTEATING = "StartEating";
	private const string PC_OPENMOUTH = "OpenMouth";
	private const string PC_BITING = "biting";
	private const string PC_IDLEEATING = "IdleEating";

    public ParticleSystem particle;

    private Animator animator;
    private bool isEating;
    private float eatTime;

    private AnimationController animController;

    private bool isAlive = true;

    /// <summary>
    /// Seconds after eatTime before Update acts on an open mouth. It starts at 3 and OpenMouth sets
    /// it to 0.5.
    /// </summary>
    private float timeInterval = 3f;

    private string[] PC_CHEW = {"Chew 1", "Chew 2", "Chew 3"};
    private string[] PC_BOSSCHEW = { "Large candy chew v1", "Large candy chew v2", "Large candy chew v3", "Large candy chew v4", "Large candy chew v5"};
    private string[] PC_BOSSGULP = { "Large candy gulp v1", "Large candy gulp v2", "Large candy gulp v3"};

    void Awake()
    {
		Application.targetFrameRate = 60;

        if(instance == null)
        {
            instance = this;
        }

        animator = GetComponent<Animator>();
        animController = GetComponent<AnimationController>();
    }

    void Start()
    {
        StartCoroutine(RandomAnimation());
        PlayParticle(false);
    }

    void Update()
    {
        if (isEating)
        {
            // During a boss delivery isEating stays true, so IdleEating is set to 1 again every
            // frame. This repeats until a frame outside boss delivery closes the mouth.
            if (eatTime + timeInterval < Time.time)
            {
                if(GameManager.Instance.isBossDelivery)
                {
                    animator.SetInteger(PC_IDLEEATING,1);
                }
                else
                {
                    CloseMouth();

                    isEating = false;
                    eatTime = Time.time;
                }

            }
        }
    }



    IEnumerator RandomAnimation()
    {
        while (isAlive)
        {
            // While eating or in bonus mode, the loop only waits one fixed-update tick and checks
            // again.
            if(!isEating && !BonusModeController.Instance.bonusModeActive)
            {
                // The int Range excludes the maximum, so the wait is 3 to 9 whole seconds.
                yield return new WaitForSeconds(Random.Range(3, 10));

                // Gives 0 or 1, so a blink and a random expression each happen about half the
                // time.
                int randomBlink = Random.Range(0, 2);

                if (randomBlink < 1)
                {
                    animController.PlayEyeAnimation(ExpressionType.BLINK);
                }
                else
                {
                    // Picks one of the first twelve ExpressionType values, 0 to 11.
                    animController.PlayAnimation((ExpressionType)Random.Range(0, 12));

                }

            }

            yield return new WaitForFixedUpdate();
        }
    }

    public void PlayParticle(bool play)
    {
        if (play)
        {
            particle.Play();
        }
        else
        {
            particle.Stop();
        }
    }

    public void PlayDelicious()
    {
        // Gives 0, 1 or 2, which match the three cases, so the default branch is not reached.
        int rand = Random.Range(0,3);

        switch (rand)
        {
            case 0:
                animController.PlayAnimation(ExpressionType.DELICIOUS);
                break;

            case 1:
                animController.PlayAnimation(ExpressionType.COOL);
                break;

            case 2:
                animController.PlayAnimation(ExpressionType.SHOUT);
                break;

            default:

                break;
        }

    }

    public void PlayLoopAnimation(bool play, int index = 0)
    {
        if(play)
        {
            animController.PlayAnimationInt(index);
        }
        else
        {
            // Passes -1 to turn the loop off, the same value BonusAnimation uses.
            animController.PlayAnimationInt(-1);
        }
    }

    public void BonusAnimation(bool play)
    {
        if(play)
        {
            // A random loop index from 0 to 4.
            animController.PlayAnimationInt(Random.Range(0,5));
        }
        else
        {
            animController.PlayAnimationInt(-1);
        }
    }

    public void Fight(bool fight, bool right = false)
    {
        if (fight)
        {
            // Layer 3 is fully on while fighting and off otherwise. The facing bool below is set
            // in both cases.
            animator.SetLayerWeight(3, 1);
        }
        else
        {
            animator.SetLayerWeight(3, 0);
        }

        animator.SetBool("face - right", right);
    }

    public void Move(bool fight, bool right = false)
    {
        if(fight)
        {
            animator.SetLayerWeight(4, 1);
        }
        else
        {
            animator.SetLayerWeight(4, 0);
        }

        animator.SetBool("wholebody - right", right);
        // Fires "wholebody - fight0" or "wholebody - fight1" at random, whatever fight is.
        animator.SetTrigger("wholebody - fight" + Random.Range(0,2));
    }

    public void IdleEat()
    {
        animator.SetInteger(PC_EATING, 0);
    }

    public void Eat()
    {
        isEating = true;

        animator.SetBool(PC_CLOSE, false);
        animator.SetInteger(PC_EATING, 1);

        // Starts the timer that Update compares against timeInterval.
        eatTime = Time.time;
    }

    public void Gulp()
    {
        int rand = Random.Range(0, PC_BOSSGULP.Length);
        AudioManager.Play(PC_BOSSGULP[rand], "SFX_Main");
    }

    //used to start
    public void StartEat(bool isBossFood = false)
    {
        //reset to false
        animator.SetInteger(PC_IDLEEATING,0);

        animator.SetTrigger(PC_STARTEATING);
        animator.SetTrigger("StartEatingMouth");

        // Boss food draws from the five large-candy chew clips and normal food from the three chew
        // clips.
        if(!isBossFood)
        {
            int randomChew = Random.Range(0, PC_CHEW.Length);
            AudioManager.Play(PC_CHEW[randomChew], "SFX_Main");
        }
        else
        {
            int randomChew = Random.Range(0, PC_BOSSCHEW.Length);
            AudioManager.Play(PC_BOSSCHEW[randomChew], "SFX_Main");
        }
    }

    public void OpenMouth()
    {
        // Turns on mouth layers 1 and 2 and records the time, so Update closes the mouth
        // timeInterval seconds later.
        isEating = true;

        animator.SetLayerWeight(1, 1.0f);
        animator.SetLayerWeight(2, 1.0f);

        animator.SetInteger(PC_OPENMOUTH, 1);

        eatTime = Time.time;

  

        timeInterval = GameManager.Instance.isBossDelivery ? 0.5f : 0.5f;
    }

    public void CloseMouth()
    {
        // Clearing IdleEating as well as OpenMouth also ends the boss-delivery hold that Update
        // keeps setting.
        animator.SetInteger(PC_IDLEEATING,0);
        animator.SetInteger(PC_OPENMOUTH, 0);

        StartCoroutine(ResetLayerWeight());
    }

    IEnumerator ResetLayerWeight()
    {
        yield return new WaitForSeconds(0.5f);
    }

    public void Bite()
    {
        animator.SetInteger(PC_BITING, 1);

        // Bite sets biting to 1 and EatAgain sets it back to 0 after 0.1 s, so the parameter acts
        // as a short pulse.
        StartCoroutine(EatAgain());
    }
    IEnumerator EatAgain()
    {
        yield return new WaitForSeconds(0.1f);

        animator.SetInteger(PC_BITING,0);
    }

    /// <summary>
    /// These wrappers let other scripts drive this Animator by layer index or parameter name.
    /// </summary>
    public void SetLayerWeight(int index, float value)
    {
        animator.SetLayerWeight(index, value);
    }

    public void SetTrigger(string name)
    {
        animator.SetTrigger(name);
    }

    public void SetBool(string name, bool value)
    {
        animator.SetBool(name, value);
    }
}
