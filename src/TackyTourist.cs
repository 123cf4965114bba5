/*
 * After base delivery handling, places a pooled heart just above the Tourist transform; nothing is
 * placed when the pool is empty.
 */
using UnityEngine;

public class TackyTourist : Player
{
    [SerializeField]
    Transform Tourist;

    protected override void DeliveredGood ()
    {
        base.DeliveredGood();

        GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject();

        if (heart != null)
        {
            heart.transform.position = Tourist.position + Tourist.up;
            heart.transform.rotation = Quaternion.Euler(0, 90, 0);
            heart.SetActive(true);
        }
    }
}
