/*
 * Extension methods on NPoolManager that choose one pool inside a named PoolManagerFrontend group,
 * then spawn or despawn through the NPoolManager singleton rather than the pm argument.
 */
using System;

using UnityEngine;

public static class XPoolManager
{
	public static string GetRandomNameFromGroup(this NPoolManager pm, string name)
	{
		PoolObjectGroup group = MonoSingleton<PoolManagerFrontend>.Instance[name];
		
		int count = group.Count;
		// The integer Range excludes its upper bound, giving 0 to count-1; an empty group yields
		// 0, and the group lookup then throws IndexOutOfRangeException.
		int randomIndex = UnityEngine.Random.Range(0, count);
		
		return group[randomIndex].name;
	}
	
	public static GameObject SpawnFromGroup(this NPoolManager pm, string name, Vector3 position, Quaternion rotation)
	{
		
		PoolObjectGroup group = MonoSingleton<PoolManagerFrontend>.Instance[name];
		
		int count = group.Count;
		int randomIndex = UnityEngine.Random.Range(0, count);
				
		// Starts at a random pool and steps forward with wraparound past empty ones. With 3 pools,
		// a start of 1 and pools 1 and 2 empty, it checks 1, 2, then 0, and spawns from 0. If
		// every pool is empty, it ends back at the start index.
		for(int i = 0; i < group.Count; i ++)
		{
			if(MonoSingleton<NPoolManager>.Instance.IsPoolEmpty(group[randomIndex].name))
			{
				randomIndex = (randomIndex + 1) % group.Count;
			}
			else
			{
				break;
			}
		}
		
		return MonoSingleton<NPoolManager>.Instance.Spawn(group[randomIndex].name, position, rotation);
	}
	
	public static void DespawnFromGroup(this NPoolManager pm, string name, bool pickOptimal = false)
	{
		PoolObjectGroup group = MonoSingleton<PoolManagerFrontend>.Instance[name];
		
		int destroyIndex = 0;
		
		float maxPercentage  = MonoSingleton<NPoolManager>.Instance.GetPoolPercentage(group[0].name);
		
		
		// Picks the pool with the highest GetPoolPercentage, and the strict > keeps the lower
		// index on ties; otherwise a random member is chosen.
		if(pickOptimal)
		{
			for(int i = 1; i < group.Count; i++)
			{
				float p = MonoSingleton<NPoolManager>.Instance.GetPoolPercentage(group[i].name);
				if(p > maxPercentage)
				{
					maxPercentage = p;
					destroyIndex = i;
				}
			}
		}
		else
		{
			destroyIndex = UnityEngine.Random.Range(0, group.Count);
			
		}
		
		MonoSingleton<NPoolManager>.Instance.Despawn(group[destroyIndex].name);			
	}
}
