/*
 * Every frame this spawns a "Donut" from the pool group at the origin and pushes it in a random
 * direction.
 */
using UnityEngine;

public class PoolManagerTest : EMonoBehaviour {

    void Update() {
        var item = XPoolManager.SpawnFromGroup(NPoolManager.Instance, "Donut", Vector3.zero, Quaternion.identity);
        item.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitSphere * 1000);
    }
}
