/*
 * Ignores deliveries, so no heart appears, but still despawns once the camera passes.
 */
using UnityEngine;

public class TouristAttraction : CitizenDestination
{
    /// <summary>
    /// Empty, so no heart is taken from the pool and Animate never runs.
    /// </summary>
    protected override void EmitHeart(Vector3 destinationPosition)
    {
        
    }
}
