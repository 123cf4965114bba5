using UnityEngine;
using System.Collections;

/// <summary>
/// Boards the player with a slide and a shrink to 0.6, and leaves by sliding out and growing back
/// to 0.75.
/// </summary>
public class CitizenTaxi : CitizenDestination
{
    /// <summary>
    /// Looked up by tag once in Awake.
    /// </summary>
    private GameObject player;
    
    /// <summary>
    /// The same fields are reused for both boarding and exit.
    /// </summary>
    private Vector3 localPosition;
    private Vector3 destinationPosition;
    /// <summary>
    /// Each frame it covers 2*deltaTime of the remaining gap, so it slows as it nears the target.
    /// It stops once the gap is under 0.1 units.
    /// </summary>
    private Vector3 direction;

    /// <summary>
    /// Scale follows the same easing but does not affect when the loop ends. The last line snaps
    /// it.
    /// </summary>
    private Vector3 localScale;
    /// <summary>
    /// The target scale differs between boarding (0.6) and exit (0.75).
    /// </summary>
    private Vector3 destinationScale;
    

    /// <summary>
    /// Runs before OnEnable, so the player is set before any delivery event.
    /// </summary>
    private void Awake ()
    {
        player = GameObject.FindGameObjectWithTag ("Player");
    }

    /// <summary>
    /// Alternates on the heart flag. The first nearby delivery boards and the next one exits.
    /// </summary>
    protected override void Animate ()
    {
        // The flag is read before the base sets it, so the first call sees false.
        if (hasEmitHeart != true)
        {
            // Parenting makes the citizen follow the player while it rides.
            EnterTaxi ();
        }
        else
        {
            // Exit uses world space because the citizen is unparented first.
            ExitTaxi ();
        }
    }

    /// <summary>
    /// Boarding keeps the current local offset as the start, so the slide starts from where it
    /// stands.
    /// </summary>
    private void EnterTaxi ()
    {
        // Parent ourselves to our Player.
        transform.parent = player.transform;

        // Get our local position.
        localPosition = transform.localPosition;

        // Store our destination position.
        destinationPosition = new Vector3 (
            0.0f, 
            0.1f,
            - 0.5f
        );

        // Store our direction.
        direction = destinationPosition - localPosition;


        // Get our local scale.
        localScale = transform.localScale;
        
        // Store our destination scale.
        destinationScale = new Vector3 (
           0.6f,
            0.6f,
            0.6f
        );            

        // Start transition our Player.
        StartCoroutine (TransitionToDestination ());
    }

    // Call this method to perform Player Taxi transition.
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


            // Increase local scale towards destination scale.
            localScale += (destinationScale - localScale) * Time.deltaTime * 2.0f;

            // Update our local scale.
            transform.localScale = localScale;


            // Wait for the next frame.
            yield return null;
        }

        // Update our position to our destination instead of shifting.
        transform.localPosition = destinationPosition;

        // Update our scale to our destination instead of shifting.
        transform.localScale = destinationScale;
    }

    // Call this method to exit our Player from a Taxi.
    private void ExitTaxi ()
    {
        // Sampled before unparenting. A negative x exits to the left.
        bool faceLeft = transform.position.x < 0.0f;

        // Step A. Reset.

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


        // Get our local scale.
        localScale = transform.localScale;
        
        // Store our destination scale.
        destinationScale = new Vector3 (
            0.75f,
            0.75f,
            0.75f
        );

        // Start transition our Player.
        StartCoroutine (TransitionToDestination ());
    }
}
