/*
 * Keeps a fixed array of scene objects and deactivates them all on Awake. It hands out inactive
 * ones in round-robin order; callers place and activate what they receive, and deactivating an
 * object returns it.
 */
using UnityEngine;

public class ObjectPoolerScript : MonoBehaviour
{
    [SerializeField] private GameObject[] PooledObjects;
    private int currentIterator;

    private void Awake()
    {
        for (int i = 0; i < PooledObjects.Length; i++)
        {
            PooledObjects[i].SetActive(false);
        }
    }

    public GameObject GetPooledObject()
    {
        // Each slot is checked at most once, starting where the last search stopped, and null is
        // returned if all are active. For example, with 3 objects and slot 1 active, a search
        // starting at 1 returns slot 2.
        for (int i = 0; i < PooledObjects.Length; i++)
        {
            if (!PooledObjects[currentIterator].activeInHierarchy)
            {
                int saveCurrentIterator = currentIterator;
                IncreaseIterator();
                return PooledObjects[saveCurrentIterator];
            }
            IncreaseIterator();
        }
        return null;
    }

    private void IncreaseIterator()
    {
        currentIterator++;
        if (currentIterator >= PooledObjects.Length)
        {
            currentIterator = 0;
        }
    }
}
