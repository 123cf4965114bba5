using UnityEngine;
using System.Collections;

/// <summary>
/// Rides on the player with an arc and a spin. The first served delivery boards and the next one
/// gets off.
/// </summary>
public class CitizenCyclo : CitizenDestination
{
    /// <summary>
    /// Found by the "Player" tag in Awake. If nothing has that tag, this is null and boarding
    /// throws.
    /// </summary>
    private GameObject player;
    
    /// <summary>
    /// The working position is kept in the parent's local space while boarding and in world space
    /// after exit.
    /// </summary>
    private Vector3 localPosition;
    private Vector3 destinationPosition;

    /// <summary>
    /// The y angle is kept between -180 and 180 so the Lerp turns the short way.
    /// </summary>
    private Vector3 localEulerAngles;
    private Vector3 destinationEulerAngles;
    
    private void Awake ()
    {
        // This has to run before the first delivery event.
        player = GameObject.FindGameObjectWithTag ("Player");
    }
    
    protected override void Animate ()
    {
        // The heart flag is still false on the first call, because the base sets it only after
        // Animate returns.
        if (hasEmitHeart != true)
        {
            EnterCyclo ();
        }
        else
        {
            // Runs on the second delivery near this citizen, once the heart flag is true.
            ExitCyclo ();
        }
    }
    
    private void EnterCyclo ()
    {
        // Parent ourselves to our Player.
        transform.parent = player.transform;
        
        // Get our local position.
        localPosition = transform.localPosition;
        
        // Store our destination position.
        destinationPosition = new Vector3 (
            0.0f,
            0.3f,
            0.45f
        );
        
        
        
        // Get our local eulerAngles.
        localEulerAngles = transform.localEulerAngles;
        
        // Euler y comes back between 0 and 360. For example, 270 becomes -90 so the turn toward
        // -360 stays continuous.
        if (localEulerAngles.y > 180)
        {
            localEulerAngles.y -= 360.0f;
        }
        
        // Update our destination eulerAngles.
        destinationEulerAngles = new Vector3 (
            0.0f,
            -360,
            0.0f
        );

        // Start transition our Player.
        StartCoroutine (TransitionToDestination ());
    }

    // Call this method to perform the Player position transition.
    private IEnumerator TransitionToDestination ()
    {
        // The fraction of distance from origin to destination we have traveled.
        float transitionFraction = 0.0f;
        
        // Store our look origin.
        Vector3 origin = localPosition;
        
        // Store our rotation origin.
        float rotationFrom = localEulerAngles.y;

        // Keep working as long as we have not completed our distance.
        while (transitionFraction < 1.0f)
        {
            // Increase our transition fraction.
            transitionFraction += (Time.deltaTime * 1.1f);
            
            // Get our local position.
            localPosition.x = Mathf.SmoothStep (origin.x, destinationPosition.x, transitionFraction);
            // X and z ease in and out, so they start and stop slowly.
            localPosition.z = Mathf.SmoothStep (origin.z, destinationPosition.z, transitionFraction);
            // Y climbs linearly to the target and a sine hump adds a jump of up to 1 unit, which
            // is back to 0 when the fraction reaches 1.
            localPosition.y = (transitionFraction * destinationPosition.y) + Mathf.Sin (transitionFraction * Mathf.PI);
            
            // Update our position.
            transform.localPosition = localPosition;
            
            // Get our local eulerAngles.
            localEulerAngles.y = Mathf.Lerp (rotationFrom, destinationEulerAngles.y, transitionFraction);
            
            // Update our rotation.
            transform.localEulerAngles = localEulerAngles;

            // Wait for the next frame.
            yield return null;
        }
        
        // Update our position to our destination instead of shifting.
        transform.localPosition = destinationPosition;
        // The snap makes up for the fraction overshooting 1 on the last frame.
        transform.localEulerAngles = destinationEulerAngles;
    }

    // Call this method to exit our Player from a Cyclo.
    private void ExitCyclo ()
    {
        // The side is sampled while the citizen is still parented, before the world position is
        // kept by unparenting.
        bool faceLeft = transform.position.x < 0.0f;
        
        // Step A. Reset.

        // Clear our parent transform.
        transform.parent = null;
        
        
        // Check if we are going left.
        if (faceLeft == true)
        {
            // Face our Player to the left.
            destinationEulerAngles = new Vector3 (
                0.0f,
                -90.0f,
               0.0f
            );
            
            // Store our destination position.
            destinationPosition =
            transform.localPosition +
            (
                transform.right *
                -1.2f
            );
            
            // Update our destination y to the ground.
            destinationPosition.y = 0.2f;
        }
        else
        {
            // Turn our Player to the right.
            destinationEulerAngles = new Vector3 (
                0.0f,
                90.0f,
                0.0f
            );
            
            // Store our destination position.
            destinationPosition =
            transform.localPosition +
            (
                transform.right *
                1.2f
            );
            
            // Update our destination y to the ground.
            destinationPosition.y = 0.2f;
        }
       
        
        // Step B. Transition.
        
        // Get our local position.
        localPosition = transform.localPosition;
        
        // Get our local eulerAngles.
        localEulerAngles = transform.localEulerAngles;

        // Keeps the start angle signed so the lerp toward ±90 takes the short turn.
        if (localEulerAngles.y > 180)
        {
            localEulerAngles.y -= 360.0f;
        }
        
        // Start transition our Player.
        StartCoroutine (TransitionToDestination ());
    }
}
