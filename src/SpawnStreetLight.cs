/*
 * Each enable has a one-in-eight chance of placing a pooled street light here, but only when a
 * raycast 3.2 units along this object's up axis hits nothing on trafficLayerMask.
 */
using UnityEngine;

public class SpawnStreetLight : MonoBehaviour {
    GameObject currentStreetLight;

    LayerMask trafficLayerMask = 256;

    private void OnEnable () {
        if (Random.Range (0, 8) == 0 && !Physics.Raycast (transform.position, transform.up, 3.2f, trafficLayerMask)) {
            SpawnStreetLights ();
        }
    }

    private void SpawnStreetLights () {
        currentStreetLight = ObjectPools.CurrentObjectPool.StreetLightPool.GetPooledObject ();

        if (currentStreetLight != null) {
            currentStreetLight.transform.position = transform.position;
            currentStreetLight.transform.rotation = transform.rotation;
            currentStreetLight.SetActive (true);
        }
    }

}
