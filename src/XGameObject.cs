/*
 * Wraps GameObject's Type-based component lookups in generic methods whose class constraint admits
 * interface types, casting each result with as.
 */
using UnityEngine;

public static class XGameObject {
	public static T GetIComponent<T>(this GameObject go) where T : class {
		// Returns null when no component matches or the one found is not a T.
		return go.GetComponent(typeof(T)) as T;
	}
	public static T[] GetIComponents<T>(this GameObject go) where T : class {
		return System.Array.ConvertAll(go.GetComponents(typeof(T)), c => c as T);
	}
	public static T GetIComponentInParent<T>(this GameObject go) where T : class {
		return go.GetComponentInParent(typeof(T)) as T;
	}
	public static T[] GetIComponentsInParent<T>(this GameObject go) where T : class {
		return System.Array.ConvertAll(go.GetComponentsInParent(typeof(T)), c => c as T);
	}
	public static T GetIComponentInChildren<T>(this GameObject go) where T : class {
		return go.GetComponentInChildren(typeof(T)) as T;
	}
	public static T[] GetIComponentsInChildren<T>(this GameObject go) where T : class {
		return System.Array.ConvertAll(go.GetComponentsInChildren(typeof(T)), c => c as T);
	}
}
