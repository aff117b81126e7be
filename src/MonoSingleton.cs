/*
 * Singleton access to a behaviour: Instance is the registered instance, else one found in the
 * scene, else a new GameObject carrying T. A destroyed instance compares equal to null, so it is
 * never handed out again.
 */
using UnityEngine;

public class MonoSingleton<T> : EMonoBehaviour where T : EMonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// A scene-placed singleton claims Instance for itself (call first in Awake).
	/// </summary>
	protected void OverrideSingletonGrouping()
	{
		instance = this as T;
	}

	/// <summary>
	/// Registers this as Instance unless a live instance is registered already.
	/// </summary>
	protected void Init()
	{
		if (instance == null) {
			instance = this as T;
		}
	}
}
