/*
 * Each time this object is enabled, takes one object from the assigned pool, moves it to this
 * object's position and rotation, and activates it. If the pool is exhausted, it prints this
 * object's name instead.
 */
using UnityEngine;

public class PooledObjectSpawner : MonoBehaviour
{
    [SerializeField] private ObjectPoolerScript PooledObjects;

    private void OnEnable()
    {
        GameObject pooledObject = PooledObjects.GetPooledObject();
        if (pooledObject != null)
        {
            pooledObject.transform.position = this.transform.position;
            pooledObject.transform.rotation = this.transform.rotation;
            pooledObject.SetActive(true);
        }
        else
        {
            print("Out of pooledObjects: " + gameObject.name);
        }
    }
}
