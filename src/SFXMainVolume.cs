/*
 * Sets the main sound-effect volume every frame from this object's x position.
 */
using UnityEngine;

public class SFXMainVolume : EMonoBehaviour {



    private void Update() {
        float volume = Mathf.Lerp(1f, .6f, transform.position.x * .1f);
        MonoSingleton<AudioManagerUIHelper>.Instance.SetSFXMainVolume(volume);

    }


}
