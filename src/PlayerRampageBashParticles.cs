/*
 * Spawns an energy-pop effect at this object on every crash with a citizen, scooter or sidewalk
 * accessory. Each effect is rotated -90 degrees about x and parented here so it follows the
 * object.
 */
using UnityEngine;

public class PlayerRampageBashParticles : MonoBehaviour
{
    [SerializeField]
    private GameObject EnergyPop;

    void OnEnable()
    {
        CitizenMovement.OnCrash += InstantiateEnergyPop;
        Scooter.OnCrash += InstantiateEnergyPop;
        SidewalkAccessory.OnCrash += InstantiateEnergyPop;
    }

    void OnDisable()
    {
        CitizenMovement.OnCrash -= InstantiateEnergyPop;
        Scooter.OnCrash -= InstantiateEnergyPop;
        SidewalkAccessory.OnCrash -= InstantiateEnergyPop;
    }

    void InstantiateEnergyPop()
    {
        GameObject energyPop = Instantiate(EnergyPop, transform.position, Quaternion.Euler(-90f, 0,  0));
        energyPop.transform.parent = transform;
    }
}
