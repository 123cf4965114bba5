/*
 * Replaces the base subscriptions without calling them, so only sidewalk-accessory and boundary
 * crashes cost energy, and destination pauses, other crash sources and skater jumps are ignored.
 */
using UnityEngine;

public class GhoulGobblerEnergyBar : EnergyBar 
{
    protected override void OnEnable()
    {
        SidewalkAccessory.OnCrash += DecreaseEnergy;
        Player.OnBoundaryCrash += DecreaseEnergy;

        GasTank.OnGasTankCollected += IncreaseEnergy;
        Player.OnStartGame += UnpauseEnergyImmediate;

    }

    protected override void OnDisable()
    {
        SidewalkAccessory.OnCrash -= DecreaseEnergy;
        Player.OnBoundaryCrash -= DecreaseEnergy;

        GasTank.OnGasTankCollected -= IncreaseEnergy;

        Player.OnStartGame -= UnpauseEnergyImmediate;
    }
}
