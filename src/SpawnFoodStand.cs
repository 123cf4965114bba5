/*
 * On each enable, Range(0, 7) < 4 holds for 0 to 3 out of 0 to 6, so a pooled food stand is placed
 * here four times in seven.
 */
using UnityEngine;

public class SpawnFoodStand : MonoBehaviour {

    GameObject currentFoodStand;

    private void OnEnable () {
        if (Random.Range (0, 7) < 4) {
            Spawn ();
        }
    }

    private void Spawn () {
        currentFoodStand = ObjectPools.CurrentObjectPool.FoodStandPool.GetPooledObject ();

        if (currentFoodStand != null) {
            currentFoodStand.transform.position = transform.position;
            currentFoodStand.transform.rotation = transform.rotation;
            currentFoodStand.SetActive (true);
        }
    }

}
