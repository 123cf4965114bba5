/*
 * Each time this object is enabled, it takes a riding citizen from the current pool and seats it
 * at this transform with the same rotation. When the object is disabled, the citizen goes back
 * under the pool's object.
 */
using UnityEngine;

public class DriverSelector : MonoBehaviour
{
	private GameObject currentDriver;

	void OnEnable ()
	{
		currentDriver = ObjectPools.CurrentObjectPool.RidingCitizenPool.GetPooledObject();

		if (currentDriver != null)
		{
			currentDriver.transform.parent = transform;
			currentDriver.transform.localPosition = Vector3.zero;
			currentDriver.transform.rotation = transform.rotation;
			currentDriver.SetActive(true);
		}
	}

	void OnDisable ()
	{
		// The citizen is not reparented inside OnDisable itself; the work is scheduled through
		// Invoke with zero delay.
		Invoke("PreDisable", 0);
	}

	private void PreDisable ()
	{
		if (currentDriver != null)
		{
			currentDriver.transform.parent = ObjectPools.CurrentObjectPool.RidingCitizenPool.gameObject.transform;
			currentDriver.transform.localPosition = Vector3.zero;
			currentDriver.SetActive(false);
			currentDriver = null;
		}
	}
}
