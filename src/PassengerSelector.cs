/*
 * Works like the driver seat, except that a passenger is taken from its own pool on only some
 * enables. Otherwise the seat stays empty. Disabling returns any seated passenger to that pool.
 */
using UnityEngine;

public class PassengerSelector : MonoBehaviour
{
	private GameObject currentPassenger;

	void OnEnable ()
	{
		// Range with int bounds excludes the upper bound, so this yields 0, 1 or 2; only 0 passes,
		// giving a one-in-three chance.
		int random = Random.Range(0, 3);

		if (random <= 0)
		{
			currentPassenger = ObjectPools.CurrentObjectPool.PassengerCitizenPool.GetPooledObject();

			if (currentPassenger != null)
			{
				currentPassenger.transform.parent = transform;
				currentPassenger.transform.localPosition = Vector3.zero;
				currentPassenger.transform.rotation = transform.rotation;
				currentPassenger.SetActive(true);
			}
		}
	}

	void OnDisable ()
	{
		Invoke("PreDisable", 0);
	}

	private void PreDisable ()
	{
		if (currentPassenger != null)
		{
			currentPassenger.transform.parent = ObjectPools.CurrentObjectPool.PassengerCitizenPool.gameObject.transform;
			currentPassenger.transform.localPosition = Vector3.zero;
			currentPassenger.SetActive(false);
			currentPassenger = null;
		}
	}
}
