/*
 * A basic citizen that, after its crash flash ends, activates an object from the energy pool 0.4
 * units further along z with its own rotation, then deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GhoulGobblerZombie : CitizenMovement {
    protected override IEnumerator Flash () {
        yield return StartCoroutine (base.Flash ());

        GameObject clone = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject ();

        if (clone != null) {
            Vector3 spawnPosition = transform.position;
            spawnPosition.z += 0.4F;
            clone.transform.position = spawnPosition;
            clone.transform.rotation = transform.rotation;
            clone.SetActive (true);
        }

        // Runs even when the pool returned nothing.
        gameObject.SetActive (false);
    }

}
