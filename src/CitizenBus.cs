//#region libraries

using UnityEngine;
using System.Collections;

// To smoothly move our Citizen into a Bus.
public class CitizenBus : CitizenDestination
{
	//#region members
    // Our player GameObject.
	private GameObject player;
    
    // Our local and destination position.
    private Vector3 localPosition;
    /// <summary>
    /// The target is a local offset under the player transform, so it only holds after the parent
    /// has been set.
    /// </summary>
    private Vector3 destinationPosition;
    
    // The moving direction vector for our Citizen.
    private Vector3 direction;
    //#endregion members

    //#region methods

    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Find a GameObject tagged "Player".
        player = GameObject.FindGameObjectWithTag ("Player");
    }
    
    // Called when our Player enters or exits.
    protected override void Animate ()
    {
        // Check if our Player has entered the bus.
        if (hasEmitHeart != true)
        {
            // - Have our Player enter the bus smoothly. -
            EnterBus ();
        }
        else
        {
            // - Have our Player exit the bus smoothly. -
            ExitBus ();
        }
    }

    // Call this method to begin Player Bus transition.
    private void EnterBus ()
    {
        // Parent ourselves to our Player.
        transform.parent = player.transform;
        
        // Get our local position.
        localPosition = transform.localPosition;
        
        // Store our destination position.
        destinationPosition = new Vector3 (
            0.0f,
            0.4f,
        -0.7f
        );
        
        // Store our direction.
        direction = destinationPosition - localPosition;
        
        // Start transition our Player.
        StartCoroutine (TransitionToDestination ());
        
    }

    // Call this method to perform Player Bus transition.
    private IEnumerator TransitionToDestination ()
    {
        // Keep working as long as our direction is still farther than our destination.
        while (direction.sqrMagnitude > 0.01f)
        {
            // Increase our local position according to our direction and startup.
            localPosition += (direction * Time.deltaTime * 2.0f);
            
            // Update our local position.
            transform.localPosition = localPosition;
            
            // Update our direction.
            direction = destinationPosition - localPosition;
            
            // Wait for the next frame.
            yield return null;
        }
        
        // Update our position to our destination instead of shifting.
        transform.localPosition = destinationPosition;
    }

    // Call this method to exit our Player from a Bus.
    private void ExitBus ()
    {
        // Side is read from the world position before reparenting. A negative x exits to the left
        // and anything else exits to the right.
        bool faceLeft = transform.position.x < 0.0f;
        
        // Step A. Reset.
        
        // Update our position.
        transform.localPosition = new Vector3 (
            0.0f,
            0.4f,
            2.5f
        );

        // Clear our parent transform.
        transform.parent = null;
        
        // Check if our Player had emit a heart to the left.
        if (faceLeft == true)
        {
            // Face our Player to the left.
            transform.eulerAngles = new Vector3 (
                0.0f,
                -90.0f,
                0.0f
            );
        }
        else
        {
            // Turn our Player to the right.
            transform.eulerAngles = new Vector3 (
                0.0f,
                90.0f,
                0.0f
            );
        }
        
        // Step B. Transition.
        
        // Get our local position.
        localPosition = transform.localPosition;
        
        // Store our destination position.
        destinationPosition =
        transform.localPosition +
        (
            transform.forward *
            1.2f
        );
        
        // Update our destination y to the ground.
        destinationPosition.y = 0.2f;
        
        
        // Store our direction.
        direction = destinationPosition - localPosition;

        // Start transition our Player.
        StartCoroutine (TransitionToDestination ());
    }
    //#endregion methods
}
