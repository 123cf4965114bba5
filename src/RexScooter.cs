/*
 * Extends the crash flash of a scooter. Once the base flash finishes, it places a pooled effect
 * 0.4 units ahead in z and deactivates itself.
 */
using System.Collections;
using UnityEngine;

public class RexScooter : Scooter
{
    protected override IEnumerator Flash()
    {
        // Yielding the started coroutine waits until the base flash has restored the original
        // materials.
        yield return StartCoroutine(base.Flash());

        GameObject explodeParticle = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject();
        if (explodeParticle != null)
        {
            Vector3 position = transform.position;
            position.z += 0.4f;
            explodeParticle.transform.position = position;
            explodeParticle.transform.rotation = Quaternion.identity;
            explodeParticle.SetActive(true);
        }

        // Deactivation runs Scooter.OnDisable, which lowers the spawner's shared count. This
        // happens even when the pool returned nothing.
        gameObject.SetActive(false);
    }
}
