/*
 * Stops this object's particle system while the rider glides to a delivery, crashes out or runs
 * out of energy. It restarts the system when driving resumes after a delivery or on another life.
 */
using UnityEngine;

public class PlayerParticles : MonoBehaviour
{
    private ParticleSystem myParticleSystem;

	void OnEnable()
	{
		Player.OnTransitionToDestination += DisableParticles;
		Player.OnFinishedDelivery += EnableParticles;
		EnergyBar.OnCrashDepleted += DisableParticles;
        EnergyBar.OnEnergyDepleted += DisableParticles;
        EnergyBar.OnAnotherLife += EnableParticles;
	}

	void OnDisable()
	{
		Player.OnTransitionToDestination -= DisableParticles;
		Player.OnFinishedDelivery -= EnableParticles;
		EnergyBar.OnCrashDepleted -= DisableParticles;
        EnergyBar.OnEnergyDepleted -= DisableParticles;
        EnergyBar.OnAnotherLife -= EnableParticles;
	}

	void Start()
    {
        myParticleSystem = GetComponent<ParticleSystem>();
    }

    void DisableParticles()
    {
        myParticleSystem.Stop();
    }

    void EnableParticles()
    {
        myParticleSystem.Play();
    }
}
