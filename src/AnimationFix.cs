/*
 * When the object is destroyed, stops its legacy Animation component and removes every clip from
 * it by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationFix : MonoBehaviour {
	void OnDestroy() {
		// We need to fix the issue where a animation's clip is not properly release
		// source: http://issuetracker.unity3d.com/issues/unloading-a-scene-with-animation-and-time-dot-dot-dot-slash-slash-resource-dot-assets-dot-1006-leaks-memory
		
		Animation anim = GetComponent<Animation>();
		anim.Stop();
		
		// The names are copied out first because calling RemoveClip inside the foreach would
		// change the collection being enumerated.
		List<string> animationClipNames = new List<string>();
		foreach(AnimationState state in anim) {
			animationClipNames.Add(state.name);
		}
		for(int i = 0; i < animationClipNames.Count;i++){
			anim.RemoveClip(animationClipNames[i]);
		}
	}
}
