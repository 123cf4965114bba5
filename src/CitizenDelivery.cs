//#region libraries

using UnityEngine;
using System.Collections;

// Makes Citizens perform a jumping action when emitting a loving heart.
public class CitizenDelivery : CitizenDestination
{
	//#region members

    // Our position to modify.
    private Vector3 position;
	//#endregion members
	
    //#region methods
    // Called when our Citizen emits a heart after our Player calls or passes.
    protected override void Animate ()
    {
        // Start our jump routine, once.
        if (hasEmitHeart != true)
            StartCoroutine (JumpRoutine ());
    }

    // Call this method to perform our jumping animation.
    private IEnumerator JumpRoutine ()
    {
        // Store our position.
        position = transform.position;
        
        // Get our old elevation, old z position and phase.
        float oldElevation = position.y;
        // The jump is anchored to the position at the moment of the call, and it loops until the
        // object is disabled.
        float oldZPosition = position.z;
        // Phase in radians, growing by 10 per second. One hop lasts π/10 s, about 0.31 s.
        float phase = 0.0f;
        
        // Repeat forever.
        while (true)
        {
            // Increase phase.
            phase += Time.deltaTime * 10;
            
            // Increase our Citizen's elevation.
            position.y = oldElevation + 
                         (Mathf.Abs (Mathf.Sin (phase)) * 0.2f);
            
            // Increase our Citizen's z position.
            position.z = oldZPosition - 
                        (Mathf.Cos (phase) * 0.1f) + 0.1f;
            
            // Update our Citizen's position.
            transform.position = position;
            
            // Wait for the next frame.
            yield return null;
        }
    }
    //#endregion methods
}
