/*
 * Each time this object is enabled, it takes one energy item from the pool and places it here.
 */
using UnityEngine;

public class BananaSpawner : MonoBehaviour
{	
	void OnEnable ()
	{
		GameObject obj = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject();
		if(obj != null)
		{
			obj.transform.position = transform.position;
			obj.transform.rotation = transform.rotation;
			obj.SetActive(true);
		}
	}

	void OnDisable ()
	{
	}
}
