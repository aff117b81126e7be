/*
 * A component with empty Start and Update methods, so it does nothing.
 */
using UnityEngine;

public class IController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
