/*
 * Adds a T component to a GameObject and copies another component's members into it.
 */
using UnityEngine;


namespace UnityEx.Extensions {
    public static class ComponentExtensions {

        public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component {
            return go.AddComponent<T>().GetCopyOf(toAdd);
        }
    }
}
