/*
 * Spawns a particle effect parented to this object whenever any of several crash events fires,
 * unless suppression is on.
 */
using UnityEngine;

public class OnCrashParticleEmitter : MonoBehaviour
{
    [SerializeField] GameObject Particles;
    /// <summary>
    /// Turned on by invincibility or an extra life, and off when invincibility ends or energy runs
    /// out; starts false.
    /// </summary>
    bool isSuppressed;

    void OnEnable()
    {
        CitizenMovement.OnCrash += InstantiateParticles;
        SidewalkAccessory.OnCrash += InstantiateParticles;
        Scooter.OnCrash += InstantiateParticles;
        Player.OnBoundaryCrash += InstantiateParticles;
        EnergyBar.OnInvincible += SuppressParticles;
        EnergyBar.OffInvincible += AllowParticles;
        EnergyBar.OnAnotherLife += SuppressParticles;
        EnergyBar.OnEnergyDepleted += AllowParticles;
    }

    /// <summary>
    /// The events are reached through their type names, so without unsubscribing they would keep
    /// calling this object after it is disabled.
    /// </summary>
    void OnDisable()
    {
        CitizenMovement.OnCrash -= InstantiateParticles;
        SidewalkAccessory.OnCrash -= InstantiateParticles;
        Scooter.OnCrash -= InstantiateParticles;
        Player.OnBoundaryCrash -= InstantiateParticles;
        EnergyBar.OnInvincible -= SuppressParticles;
        EnergyBar.OffInvincible -= AllowParticles;
        EnergyBar.OnAnotherLife -= SuppressParticles;
        EnergyBar.OnEnergyDepleted -= AllowParticles;
    }

    void InstantiateParticles()
    {
        if (isSuppressed)
            return;

        GameObject particles = Instantiate(Particles, transform.position, transform.rotation);
        // Parented so the particles move with this object.
        particles.transform.parent = transform;
    }

    void SuppressParticles()
    {
        isSuppressed = true;
    }

    void AllowParticles()
    {
        isSuppressed = false;
    }
}
