/*
 * On each enable, Range(0, 3) < 2 holds for 0 and 1 out of 0 to 2, so a pooled fence is placed
 * here two times in three.
 */
using UnityEngine;

public class SpawnFence : MonoBehaviour {
    GameObject currentFence;

    private void OnEnable () {
        if (Random.Range (0, 3) < 2) {
            Spawn ();
        }
    }

    private void Spawn () {
        currentFence = ObjectPools.CurrentObjectPool.FencePool.GetPooledObject ();

        if (currentFence != null) {
            currentFence.transform.position = transform.position;
            currentFence.transform.rotation = transform.rotation;
            currentFence.SetActive (true);
        }
    }

}
