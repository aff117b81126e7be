/*
 * Creates 100 inactive copies of each prop prefab, one list per prop, and fits the next copy in
 * rotation onto a minion as its costume. GetProps picks the pool from the minion's own NMType
 * minus one and activates the head copy at the minion's position. It then parents the minion under
 * the costume's holder and moves the copy to the list's tail.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolPropsManager : MonoBehaviour
{
	public static PoolPropsManager instance = null;
	public GameObject[] props;

	private List<List<GameObject>> propPools = new List<List<GameObject>>();

	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
		}

		// Lists are created in Awake, so GetPropList returns an empty list rather than failing
		// before Start fills it.
		for (int i = 0; i < props.Length; i++)
		{
			propPools.Add(new List<GameObject>());
		}
	}

	// Use this for initialization
	void Start ()
	{
		for (int p = 0; p < props.Length; p++)
		{
			// Pool p belongs to NMinionType value p+1, which matches the minus one in GetProps.
			GameObject propParent = new GameObject("_" + (NMinionType)(p+1));
			
			for (int i = 0; i < 100; i++)
			{
				GameObject go = GameObject.Instantiate(props[p]);
				go.SetActive(false);
				go.transform.parent = propParent.transform;
				propPools[p].Add(go);
			}
		}
	}

	public List<GameObject> GetPropList(int index)
	{
		return propPools[index];
	}

	/// <summary>
	/// Gets the props.
	/// </summary>
	/// <param name="minion">Minion.</param>
	/// <param name="nmtype">Nmtype.</param>
	public void GetProps(Transform minion, NMinionType nmtype, bool enableSmoke = true)
	{
		// The pool comes from the minion's AIMinionAnimation.NMType, so value 1 maps to pool 0.
		// Values below 1 return without changing anything.
		int index = (int)minion.GetComponent<AIMinionAnimation>().NMType - 1;

		if (index < 0) return;
		GameObject go = propPools[index][0];

        go.SetActive(true);
		go.transform.position = minion.position;
        go.GetComponent<MinionCostume>().SetLayer(minion.GetComponent<AIMinionAnimation>().ZOrderLayer, minion.GetComponent<AIMinionAnimation>().positionType);

        minion.GetComponent<AIMinionAnimation>().costumeAnimation = go.GetComponent<Animation>();
        minion.parent = go.GetComponent<MinionCostume>().minionHolder.transform;
		minion.localPosition = Vector3.zero;
		minion.GetComponent<AIMinionAnimation>().mainTransform = go.transform;

        // Moving the copy to the tail rotates the pool, so with 100 copies the same costume comes
        // back on the 101st call.
        propPools[index].Remove(go);
		propPools[index].Add(go);

	}
}
