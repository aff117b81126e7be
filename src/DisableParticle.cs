/*
 * Each time the object is enabled, stops its particle system after one second and deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class DisableParticle : MonoBehaviour {

	void OnEnable(){
		StartCoroutine(Disable());
	}
	private IEnumerator Disable()
	{
		yield return new WaitForSeconds(1);
		gameObject.GetComponent<ParticleSystem>().Stop();
		gameObject.SetActive(false);


	}

}
