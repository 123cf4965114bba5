/*
 * On each enable, with a one-in-four chance (the int Range(0, 4) yields 0 to 3), takes a bus stop
 * from the pool and places it at this object's position and rotation.
 */
using UnityEngine;

public class SpawnBusStop : MonoBehaviour {

    GameObject currentBusStop;

    private void OnEnable () {
        if (Random.Range (0, 4) == 0) {
            Spawn ();
        }
    }

    private void Spawn () {
        currentBusStop = ObjectPools.CurrentObjectPool.BusStopPool.GetPooledObject ();

        if (currentBusStop != null) {
            currentBusStop.transform.position = transform.position;
            currentBusStop.transform.rotation = transform.rotation;
            currentBusStop.SetActive (true);
        }
    }

}
