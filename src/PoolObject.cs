/*
 * Serializable inspector data: each group has a name and its prefabs, and each prefab carries the
 * number of instances to allocate for it.
 */
using System;

using UnityEngine;

[Serializable]
public struct PoolObjectGroup
{
	public string name;
	public PoolObject[] poolObjects;
	
	public int Count
	{
		get
		{
			return poolObjects.Length;
		}
	}
	
	public PoolObject this[int i]
	{
		get
		{
			return poolObjects[i];
		}
	}
	
	public PoolObject RandomObject()
	{
		return poolObjects[UnityEngine.Random.Range(0, poolObjects.Length)];
	}
}

[Serializable]
public struct PoolObject
{
	public GameObject prefab;
	public int allocateCount;
	
	/// <summary>
	/// The prefab's name is the key passed to NPoolManager for spawn, despawn and empty checks.
	/// </summary>
	public string name
	{
		get
		{
			return prefab.name;
		}
	}
}
