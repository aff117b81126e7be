/*
 * Offers the same Type-based, interface-friendly component lookups on a MonoBehaviour, plus Hash,
 * which builds a Hashtable from alternating key and value arguments.
 */
using UnityEngine;
using System.Collections;

public static class XMonoBehaviour {
	public static T GetIComponent<T>(this MonoBehaviour mb) where T : class {
		return mb.GetComponent(typeof(T)) as T;
	}
	public static T[] GetIComponents<T>(this MonoBehaviour mb) where T : class {
		return System.Array.ConvertAll(mb.GetComponents(typeof(T)), c => c as T);
	}
	public static T GetIComponentInParent<T>(this MonoBehaviour mb) where T : class {
		return mb.GetComponentInParent(typeof(T)) as T;
	}
	public static T[] GetIComponentsInParent<T>(this MonoBehaviour mb) where T : class {
		return System.Array.ConvertAll(mb.GetComponentsInParent(typeof(T)), c => c as T);
	}
	public static T GetIComponentInChildren<T>(this MonoBehaviour mb) where T : class {
		return mb.GetComponentInChildren(typeof(T)) as T;
	}
	public static T[] GetIComponentsInChildren<T>(this MonoBehaviour mb) where T : class {
		return System.Array.ConvertAll(mb.GetComponentsInChildren(typeof(T)), c => c as T);
	}
    /// <summary>
    /// this.Hash("speed", 2, "loop", true) gives {speed: 2, loop: true}. mb is never read; it only
    /// lets the call be written on a behaviour.
    /// </summary>
    public static Hashtable Hash(this MonoBehaviour mb, params object[] args) {
        int l = args.Length;
        // An odd argument count returns null instead of a table, and a repeated or null key makes
        // Hashtable.Add throw.
        if(l % 2 == 0) {
            Hashtable h = new Hashtable();
            for(int i = 0; i + 1 < l; i += 2) {
                h.Add(args[i], args[i + 1]);
            }
            return h;
        }
        return null;
    }
}
