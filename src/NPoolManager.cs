/*
 * Object pools keyed by prefab name. Add makes inactive clones under this object; Spawn hands out
 * an active clone (making a new one when the pool has none left, as callers use the result
 * unchecked); Despawn deactivates it and puts it back under this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPoolManager : MonoSingleton<NPoolManager> {

	private class Pool {
		public GameObject prefab;
		public List<GameObject> free = new List<GameObject>();
		public List<GameObject> used = new List<GameObject>();
	}

	private Dictionary<string, Pool> pools = new Dictionary<string, Pool>();
	private Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>();

	public void Add(GameObject prefab, int count)
	{
		Pool pool;
		if (!pools.TryGetValue(prefab.name, out pool)) {
			pools[prefab.name] = pool = new Pool { prefab = prefab };
		}
		for (int i = 0; i < count; i++) {
			pool.free.Add(Create(pool));
		}
	}

	private GameObject Create(Pool pool)
	{
		GameObject go = Instantiate(pool.prefab, transform);
		go.name = pool.prefab.name;
		go.SetActive(false);
		owners[go] = pool;
		return go;
	}

	public GameObject Spawn(string name)
	{
		GameObject go = Take(name);
		if (go != null) {
			go.SetActive(true);
		}
		return go;
	}

	public GameObject Spawn(string name, Vector3 position, Quaternion rotation)
	{
		GameObject go = Take(name);
		if (go != null) {
			// Placed before activation, so OnEnable sees the new position.
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.SetActive(true);
		}
		return go;
	}

	private GameObject Take(string name)
	{
		Pool pool;
		if (!pools.TryGetValue(name, out pool)) {
			Debug.LogError("NPoolManager: no pool named " + name);
			return null;
		}
		Prune(pool);
		GameObject go = pool.free.Count > 0 ? pool.free[0] : Create(pool);
		pool.free.Remove(go);
		pool.used.Add(go);
		return go;
	}

	/// <summary>
	/// Drops clones destroyed elsewhere (for example with a parent they were moved under).
	/// </summary>
	private void Prune(Pool pool)
	{
		pool.free.RemoveAll(g => g == null);
		pool.used.RemoveAll(g => g == null);
	}

	public void Despawn(GameObject go)
	{
		Pool pool;
		if (go == null) {
			return;
		}
		if (!owners.TryGetValue(go, out pool)) {
			go.SetActive(false);
			return;
		}
		pool.used.Remove(go);
		if (!pool.free.Contains(go)) {
			pool.free.Add(go);
		}
		go.SetActive(false);
		if (go.transform.parent != transform) {
			go.transform.SetParent(transform, false);
		}
	}

	/// <summary>
	/// Returns the longest-spawned object of that pool.
	/// </summary>
	public void Despawn(string name)
	{
		Pool pool;
		if (pools.TryGetValue(name, out pool)) {
			Prune(pool);
			if (pool.used.Count > 0) {
				Despawn(pool.used[0]);
			}
		}
	}

	/// <summary>
	/// True when the pool has no inactive object left (or no such pool exists).
	/// </summary>
	public bool IsPoolEmpty(string name)
	{
		Pool pool;
		return !pools.TryGetValue(name, out pool) || pool.free.Count == 0;
	}

	/// <summary>
	/// The share of the pool's objects in use, 0 to 1.
	/// </summary>
	public float GetPoolPercentage(string name)
	{
		Pool pool;
		if (!pools.TryGetValue(name, out pool)) {
			return 0f;
		}
		Prune(pool);
		int total = pool.free.Count + pool.used.Count;
		return total == 0 ? 0f : (float)pool.used.Count / total;
	}
}
