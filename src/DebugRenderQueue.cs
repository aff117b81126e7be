using UnityEngine;

public class DebugRenderQueue : EMonoBehaviour {
	// Use this for initialization
	void Start () {
        debug.Log(renderer.material.renderQueue, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
