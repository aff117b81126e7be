/*
 * Subscribes a handler to TouchScript's TouchesBegan event while the component is enabled and
 * unsubscribes it when disabled, checking each time that a TouchManager instance exists.
 */
using UnityEngine;
using TouchScript;

public class InputController : EMonoBehaviour {
	
	void OnEnable()
	{
		if(TouchManager.Instance != null){
			TouchManager.Instance.TouchesBegan += touchBeganHandler;
		}
	}

	void OnDisable()
	{
		if(TouchManager.Instance != null){
			TouchManager.Instance.TouchesBegan -= touchBeganHandler;
		}
	}

	private void touchBeganHandler(object sender, TouchEventArgs e)
	{

		foreach(var t in e.Touches)
		{

		}
	}

}
