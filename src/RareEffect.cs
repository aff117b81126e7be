/*
 * Abstract rare effect with a description text and an activation callback that subclasses
 * implement.
 */
using UnityEngine;

public abstract class RareEffect {
	public string description;
	public abstract void OnEffectActivate();
}
