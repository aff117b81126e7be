/*
 * Array helpers. SubArray copies a slice into a new array, and its two-argument form takes
 * everything from index to the end. ToHash pairs consecutive elements as key and value in a
 * Hashtable.
 */
using System.Collections;
using UnityEngine;


namespace UnityEx.Extensions {
    public static class DataExtensions {

        public static T[] SubArray<T>(this T[] data, int index, int length) {
            T[] result = new T[length];
            System.Array.Copy(data, index, result, 0, length);
            return result;
        }

        public static T[] SubArray<T>(this T[] data, int index) {
            return data.SubArray(index, data.Length - index);
        }

        // Packs inside an array (size must be even) into a HashTable.
        public static Hashtable ToHash<T>(this T[] data) {
            int n = data.Length;

            if(n % 2 == 0) {
                Hashtable map = new Hashtable();

                for(int i = 0; i + 1 < n; i += 2) {
                    // Hashtable.Add throws on a repeated key, so [a, 1, a, 2] throws instead of
                    // overwriting the first pair.
                    map.Add(data[i], data[i + 1]);
                }

                return map;
            }

            else {
                Debug.Log("DataExtensions::ToHash() ERROR: Parameter count should be even.");
                return null;
            }
        }
    }
}
