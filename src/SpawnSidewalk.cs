/*
 * Takes a sidewalk piece from the pool on every enable and places it here; on disable it
 * deactivates that piece and drops the reference, so the next enable fetches a piece again.
 */
using UnityEngine;

public class SpawnSidewalk : MonoBehaviour {
    GameObject currentSidewalk;

    private void OnEnable () {
        GrabSidewalk ();
    }

    private void OnDisable () {
        if (currentSidewalk != null) {
            currentSidewalk.SetActive (false);
            currentSidewalk = null;
        }
    }

    private void GrabSidewalk () {
        currentSidewalk = ObjectPools.CurrentObjectPool.SideWalkPool.GetPooledObject ();

        if (currentSidewalk != null) {
            currentSidewalk.transform.position = transform.position;
            currentSidewalk.transform.rotation = transform.rotation;
            currentSidewalk.SetActive (true);
        }
    }

}
