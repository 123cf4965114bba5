/*
 * Destroys its own object once the particle system's configured duration has passed.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour 
{

	private void Start()
	{
        Destroy(gameObject, GetComponent<ParticleSystem>().duration);
	}

}
