/*
 * Holds the pool groups set in the inspector. In Awake it registers every prefab of every group
 * with the NPoolManager singleton, using that prefab's allocateCount. Callers can then fetch a
 * group by index or by name.
 */
using System.Collections.Generic;

using UnityEngine;

public class PoolManagerFrontend: MonoSingleton<PoolManagerFrontend>
{	
	public PoolObjectGroup[] poolObjectGroups;
	
	private bool hasInit = false;
	private Dictionary<string, int> map = new Dictionary<string, int>();
	
	public PoolObjectGroup this[int i]
	{
		get
		{
			return poolObjectGroups[i];			
		}
	}
	
	public PoolObjectGroup this[string name]
	{
		get
		{	
			if(!hasInit)
			{
				InitMap();
				hasInit = true;
			}
			// The name map is built on the first name lookup; an unknown name throws
			// KeyNotFoundException.
			return poolObjectGroups[map[name]];
		}
	}
	
	void InitMap()
	{
		
		for(int i = 0; i < poolObjectGroups.Length; i ++)
		{
			// Two groups with the same name make Dictionary.Add throw ArgumentException.
			map.Add(poolObjectGroups[i].name, i);
		}
	}
	
	void Awake()
	{		
		OverrideSingletonGrouping();
		
		for(int i = 0; i < poolObjectGroups.Length; i++)
		{
			PoolObject[] poolObjects = poolObjectGroups[i].poolObjects;
			
			for(int j = 0; j < poolObjects.Length; j++)
			{
				MonoSingleton<NPoolManager>.Instance.Add(poolObjects[j].prefab, poolObjects[j].allocateCount);	
			}
		}
	}
	
	
}
