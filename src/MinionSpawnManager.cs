/*
 * Places spawned objects into horizontal bins kept in a shared static list ordered by priority.
 * AssignToBin walks the list from the lowest priority value and takes the first bin below
 * capacity. It records the object there and returns its position with a random x from that bin's
 * range. If all bins are full, the object's own position is returned.
 */
using System.Collections.Generic;

using System;
using UnityEngine;

public class MinionSpawnManager : MonoSingleton<MinionSpawnManager> {

    public SpawnBin[] spawnBins;

	void Awake () {
		// A bin's constructor runs before its priority is deserialized, and the static list keeps
		// the bins of an earlier load: the list is this manager's bins, by priority.
		SpawnBin.binList.Clear();
		SpawnBin.binList.AddRange(spawnBins);
		SpawnBin.binList.Sort((SpawnBin x, SpawnBin y) => x.priority.CompareTo(y.priority));
	}

	void Start () {
	
	}


	void Update () {
	
	}

    public Vector3 AssignToBin(GameObject go)
    {
        SpawnBin currentBin = SpawnBin.Top;
        // For example, with bins of capacity 2 and 3, the first two objects go to the first bin
        // and the next three to the second. A sixth object keeps its own position.
        while (currentBin != null && currentBin.IsFull)
        {
            currentBin = currentBin.Next;
        }

        if (currentBin != null)
        {
            currentBin.contents.Add(go);

            return new Vector3(currentBin.spawnRange.RandomX(), go.transform.position.y, go.transform.position.z);
        } else {
            return go.transform.position;
        }
    }

    [Serializable]
    public class SpawnBin
    {
        public Range spawnRange;
        public int capacity;
        
        public int priority;
        [HideInInspector]
        public List<GameObject> contents = new List<GameObject>();

        public SpawnBin()
        {
            binList.Add(this);
            binList.Sort((SpawnBin x, SpawnBin y) => x.priority.CompareTo(y.priority));
        }

        public static List<SpawnBin> binList = new List<SpawnBin>();
        /// <summary>
        /// A capacity of 0 or less makes a bin always full, so it is always skipped.
        /// </summary>
        public bool IsFull { get { return contents.Count >= capacity; } }

        public static SpawnBin Top
        {
            get { return binList.Count > 0 ? binList[0] : null; }
        }

        public SpawnBin Next
        {
            get
            {
                // A bin that is not in the list gets -1 from IndexOf, so its Next is the first bin
                // and its Previous is null.
                int ind = binList.IndexOf(this) + 1;
                return (ind < binList.Count) ? binList[ind] : null;
            }
        }

        public SpawnBin Previous
        {
            get
            {
                int ind = binList.IndexOf(this) - 1;
                return (ind >= 0) ? binList[ind] : null;
            }
        }


        ~SpawnBin()
        {
            binList.Remove(this);
        }
    }
}
