/*
 * On each enable, Range(0, 3) < 2 holds for 0 and 1 out of 0 to 2, so a pooled planter is placed
 * here two times in three.
 */
using UnityEngine;

public class SpawnPlanter : MonoBehaviour {

    GameObject currentPlanter;

    private void OnEnable () {
        if (Random.Range (0, 3) < 2) {
            Spawn ();
        }
    }

    private void Spawn () {
        currentPlanter = ObjectPools.CurrentObjectPool.PlanterPool.GetPooledObject ();

        if (currentPlanter != null) {
            currentPlanter.transform.position = transform.position;
            currentPlanter.transform.rotation = transform.rotation;
            currentPlanter.SetActive (true);
        }
    }

}
