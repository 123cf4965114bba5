using UnityEngine;

/// <summary>
/// Spawns crash particles as a child of this object for every crash source, except while
/// invincible.
/// </summary>
public class OnCrashParticleEmitter : MonoBehaviour
{
    [SerializeField] GameObject Particles;
    bool isSuppressed;

    void OnEnable()
    {
        CitizenMovement.OnCrash += new CitizenMovement.DefaultAction(InstantiateParticles);
        SidewalkAccessory.OnCrash += new SidewalkAccessory.DefaultAction(InstantiateParticles);
        Scooter.OnCrash += new Scooter.DefaultAction(InstantiateParticles);
        Player.OnBoundaryCrash += new Player.DefaultAction(InstantiateParticles);
        // Invincibility and an extra life both suppress the particles; invincibility ending or
        // energy running out turns them back on.
        EnergyBar.OnInvincible += new EnergyBar.DefaultAction(SuppressParticles);
        EnergyBar.OffInvincible += new EnergyBar.DefaultAction(AllowParticles);
        EnergyBar.OnAnotherLife += new EnergyBar.DefaultAction(SuppressParticles);
        EnergyBar.OnEnergyDepleted += new EnergyBar.DefaultAction(AllowParticles);
    }

    void OnDisable()
    {
        CitizenMovement.OnCrash -= new CitizenMovement.DefaultAction(InstantiateParticles);
        SidewalkAccessory.OnCrash -= new SidewalkAccessory.DefaultAction(InstantiateParticles);
        Scooter.OnCrash -= new Scooter.DefaultAction(InstantiateParticles);
        Player.OnBoundaryCrash -= new Player.DefaultAction(InstantiateParticles);
        EnergyBar.OnInvincible -= new EnergyBar.DefaultAction(SuppressParticles);
        EnergyBar.OffInvincible -= new EnergyBar.DefaultAction(AllowParticles);
        EnergyBar.OnAnotherLife -= new EnergyBar.DefaultAction(SuppressParticles);
        EnergyBar.OnEnergyDepleted -= new EnergyBar.DefaultAction(AllowParticles);
    }

    void InstantiateParticles()
    {
        // The flag means suppressed, not enabled: true skips spawning.
        if (isSuppressed)
            return;

        GameObject particles = Instantiate(Particles, transform.position, transform.rotation);
        // Parenting makes the particles follow this object as it moves.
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
