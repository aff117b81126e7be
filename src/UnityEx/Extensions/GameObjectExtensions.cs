/*
 * Copies property and field values from one component into another of the same runtime type using
 * reflection. It returns the target cast to T, or null when the two types differ.
 */
using System.Reflection;
using UnityEngine;

namespace UnityEx.Extensions {
    public static class GameObjectExtensions {

        public static T GetCopyOf<T>(this Component comp, T other) where T : Component {
            System.Type type = comp.GetType();

            if(type != other.GetType())
                return null; // type mis-match

            // DeclaredOnly limits copying to members declared on the exact runtime type, so
            // members inherited from base classes are not copied.
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            PropertyInfo[] pinfos = type.GetProperties(flags);

            foreach(var pinfo in pinfos) {
                var attrs = pinfo.GetCustomAttributes(true);
                bool skip = false;

                for(int j = 0; j < attrs.Length; ++j) {
                    if(attrs[j] is System.ObsoleteAttribute) {
                        skip = true;
                        break;
                    }
                }

                if(skip || !pinfo.CanWrite)
                    continue;

                // A property whose getter or setter throws is skipped silently, while the field
                // loop below has no such guard.
                try {
                    var value = pinfo.GetValue(other, null);
                    pinfo.SetValue(comp, value, null);
                }

                catch { }
            }

            FieldInfo[] finfos = type.GetFields(flags);

            for(int i = 0; i < finfos.Length; ++i)
                finfos[i].SetValue(comp, finfos[i].GetValue(other));

            return comp as T;
        }
    }
}
