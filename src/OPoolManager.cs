/*
 * Builds named pools of prefab copies at startup and hands them out in rotation by name. Awake
 * claims the static instance if none is set and creates the lookup dictionary. Start then has each
 * configured PObject create its copies inactive, and registers each pool under its Name.
 * PoolObject activates the object at the head of a pool's list and moves it to the tail, so
 * objects are reused in a fixed rotating order. Nothing here deactivates an object that has been
 * handed out.
 */
using UnityEngine;
using System.Collections.Generic;

public class OPoolManager : EMonoBehaviour
{
    public PObject[] ObjectPool;

    /// <summary>
    /// Keyed by PObject.Name and filled in Initialize, so lookups before Start find nothing.
    /// </summary>
    System.Collections.Generic.Dictionary<string, PObject> PObjectDictionary;

    public static OPoolManager instance = null;

    void Awake ()
    {
        if(instance == null)
        {
            instance = this;
        }

        PObjectDictionary = new Dictionary<string, PObject>();

    }

    // Use this for initialization
    void Start ()
    {
        Initialize ();
    }

    void Initialize()
    {
        for(int x = 0; x < ObjectPool.Length; x++)
        {
            ObjectPool[x].Init(false);
            // Two pools with the same Name make Dictionary.Add throw an ArgumentException.
            PObjectDictionary.Add(ObjectPool[x].Name, ObjectPool[x]);
        }
    }

    public GameObject PoolObject(string name)
    {
        // An unknown name returns null rather than throwing.
        if(PObjectDictionary.ContainsKey(name))
        {
            return PoolObjectFromList(PObjectDictionary[name].List);
        }
        else
        {
            return null;
        }
    }

    GameObject PoolObjectFromList(List <GameObject> list)
    {
        // Rotation example: [A,B,C] returns A and leaves [B,C,A], so the next call returns B. An
        // empty pool list throws on this index.
        GameObject newGo = list[0];
        newGo.SetActive(true);
        list.Remove(newGo);
        list.Add(newGo);

        return newGo;
    }
}

[System.Serializable]
public struct PObject
{
    public string Name;

    [HideInInspector]
    public List <GameObject> List;
    public GameObject[] Assets;
    public int Count;

    /// <summary>
    /// Creates one parent object named after the pool and Count copies of each asset under it. For
    /// example, 2 assets with Count 5 give 10 objects. show sets their initial active state, and
    /// OPoolManager passes false.
    /// </summary>
    public void Init(bool show = true)
    {
        GameObject poolParent = new GameObject(Name);

        List = new List<GameObject>();

        for(int y = 0; y < Assets.Length; y++)
        {
            for(int x = 0; x < Count; x++)
            {
                GameObject go = GameObject.Instantiate(Assets[y]);
                go.transform.parent = poolParent.transform;

                go.SetActive(show);

                List.Add(go);
            }
        }

        ShuffleList(List);
    }

    /// <summary>
    /// Each pass picks j in [0, n), since the int Random.Range excludes its maximum. It swaps
    /// list[j] with the last unshuffled slot n-1 only when both objects are inactive, and n shrinks
    /// by one either way. When all objects are inactive, as Init with show false leaves them, this
    /// is a full Fisher–Yates shuffle. Any active object leaves its pair where it is.
    /// </summary>
    void ShuffleList(List <GameObject> list)
    {
        int n = list.Count;

        for(int i = 0; i < list.Count; i++)
        {
            int j = Random.Range(0, n) % n;

            GameObject tempGo = list[j];

            if((tempGo.activeSelf && list[n-1].activeSelf) ||
               (tempGo.activeSelf && !list[n-1].activeSelf) ||
               (!tempGo.activeSelf && list[n-1].activeSelf))
            {
                list[j] = tempGo;
                n--;
            }
            else
            {
                list[j] = list[n-1];
                list[n-1] = tempGo;
                n--;
            }
        }
    }
}
