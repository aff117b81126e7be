/*
 * Keyboard harness for a character Animator, using the mouth parameters and layers that
 * PController drives. A opens the mouth with layers 1 and 2 on, and S closes it with them off. D
 * and Q set RemoveEye to 1 and 0. Space fires StartEating and sets StartEat to 1.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	private Animator animator;

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			animator.SetLayerWeight(1, 1.0f);
			animator.SetLayerWeight(2, 1.0f);

			animator.SetInteger("OpenMouth", 1);
		}

		if(Input.GetKeyDown(KeyCode.S))
		{
			animator.SetLayerWeight(1, 0.0f);
			animator.SetLayerWeight(2, 0.0f);

			animator.SetInteger("OpenMouth", 0);
		}

		if(Input.GetKeyDown(KeyCode.D))
		{
			animator.SetInteger("RemoveEye", 1);
		}

		if(Input.GetKeyDown(KeyCode.Q))
		{
			animator.SetInteger("RemoveEye", 0);
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			animator.SetTrigger("StartEating");
			animator.SetInteger("StartEat", 1);
		}
	}
}
