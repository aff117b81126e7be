/*
 * Provides array slicing, pairing of an array into a Hashtable, and a bit test for int-backed flag
 * values.
 */
using UnityEngine;
using System.Collections;
using System;

public static class XCSharp {
	public static T[] SubArray<T>(this T[] data, int index, int length) {
		T[] result = new T[length];
		// Array.Copy throws if index plus length runs past the end of data.
		Array.Copy(data, index, result, 0, length);
		return result;
	}

	public static T[] SubArray<T>(this T[] data, int index) {
		// Takes everything from index onward: five items from index 2 gives three.
		return SubArray(data, index, data.Length - index);
	}

	public static Hashtable ToHash<T>(this T[] data) {
		int l = data.Length;
		// Even and odd slots become keys and values, so {"a","1","b","2"} maps a to 1 and b to 2.
		// An odd length returns null, and a repeated key makes Add throw.
		if(l % 2 == 0) {
			Hashtable h = new Hashtable();
			for(int i = 0; i + 1 < l; i += 2) {
				h.Add(data[i], data[i + 1]);
			}
			return h;
		}
		return null;
	}
    
    public static bool IsSet<T>(this T flags, T flag) where T : struct {
		// Boxing and then unboxing to int works only when T is int or an enum backed by int; any
		// other type throws InvalidCastException.
		int flagsValue = (int)(object)flags;
        int flagValue = (int)(object)flag;

		// Returns true if any bit is shared: flags 0101 with flag 0110 gives 0100, so true. A zero
		// flag always gives false.
		return (flagsValue & flagValue) != 0;
	}
}
