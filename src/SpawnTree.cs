/*
 * On each enable, Range(0, 3) == 0 holds once in three values, so a pooled tree is placed at this
 * object's position and rotation a third of the time.
 */
using UnityEngine;

public class SpawnTree : MonoBehaviour {
    GameObject currentTree;

    private void OnEnable () {
        if (Random.Range (0, 3) == 0) {
            Spawn ();
        }
    }

    private void Spawn () {
        currentTree = ObjectPools.CurrentObjectPool.TreePool.GetPooledObject ();

        if (currentTree != null) {
            currentTree.transform.position = transform.position;
            currentTree.transform.rotation = transform.rotation;
            currentTree.SetActive (true);
        }
    }
}
