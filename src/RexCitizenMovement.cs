/*
 * After the base crash flash ends, activates an object from the energy pool 0.4 units further
 * along z with identity rotation rather than the citizen's, then deactivates the citizen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RexCitizenMovement : CitizenMovement {
    protected override IEnumerator Flash () {
        yield return StartCoroutine (base.Flash ());

        GameObject clone = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject ();

        if (clone != null) {
            Vector3 spawnPosition = transform.position;
            spawnPosition.z += 0.4F;
            clone.transform.position = spawnPosition;
            clone.transform.rotation = Quaternion.identity;
            clone.SetActive (true);
        }

        gameObject.SetActive (false);
    }
}
