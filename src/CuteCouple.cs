/*
 * Both wreck and energy depletion are overridden without calling the base, so either one only
 * marks the couple out of energy and wrecked and triggers the dance.
 */
using UnityEngine;

public class CuteCouple : Player
{
    protected override void WreckPlayer()
    {
        isOutOfEnergy = true;
        isWrecked = true;
        myAnimator.SetTrigger("Dance");
    }

    protected override void EnergyDepleted()
    {
        isOutOfEnergy = true;
        isWrecked = true;
        myAnimator.SetTrigger("Dance");
    }
}
