/*
 * Shows IMGUI test buttons that fire Animator triggers on this object, and logs a line each time
 * the A key goes down.
 */
using UnityEngine;

public class TestAnimation : MonoBehaviour {
	Animator animator;
	
	void Start () {
		// OnGUI depends on this cached reference, so the same GameObject needs an Animator.
		animator = GetComponent<Animator>();
	}
	
	void Update () {
	    if (Input.GetKeyDown(KeyCode.A))
	    {
			Debug.Log("Test");
		}
	}

	void OnGUI()
	{
		// GUI.Button returns true only for the click event, so at most one branch runs per OnGUI
		// call. The buttons are 100x30 and sit in two rows at 110-pixel steps.
		if (GUI.Button(new Rect(10, 10, 100, 30), "Smile"))
		{

		}
		else if (GUI.Button(new Rect(120, 10, 100, 30), "Blink"))
		{
			animator.SetTrigger("blink");
		}
		else if (GUI.Button(new Rect(230, 10, 100, 30), "Crave"))
		{
			// The label and the trigger name differ here: "Crave" sets "dream".
			animator.SetTrigger("dream");
		}
		else if (GUI.Button(new Rect(340, 10, 100, 30), "Suspicious"))
		{
			animator.SetTrigger("suspicious");
		}
		else if (GUI.Button(new Rect(10, 60, 100, 30), "Awkward"))
		{
			animator.SetTrigger("awkward");
		}
		else if (GUI.Button(new Rect(120, 60, 100, 30), "Open"))
		{
			animator.SetTrigger("open");
		}
	}
}
