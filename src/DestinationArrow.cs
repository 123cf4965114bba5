//#region libraries

using UnityEngine;

// Makes a destination UI button-like pulse over time.
public class DestinationArrow : MonoBehaviour
{
    //#region members
    // Our reusable local position.
    private Vector3 localPosition;

    // Keep track of our initial position.
    private float yPosition;

    // Our timer variable.
    private float timer;

    // We need this often so let's just calculate it once.
    private float twoPi;
    //#endregion members

    //#region methods
    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Get our local position and elevation.
        localPosition = transform.localPosition;
        // The rest height that the bob is centred on. It is captured once, so later moves of the
        // parent offset do not change it.
        yPosition = transform.localPosition.y;

        // Calculate twoPi.
        twoPi = 2 * Mathf.PI;
    }
    // Update is called once per frame.
    private void Update ()
    {
        // Increase our timer.
        timer += Time.deltaTime * 10.0f;

        // Check if timer exceeds twoPi.
        if (timer > twoPi)
        {
            // Bring timer back to a safe range below twoPi.
            timer -= twoPi;
        }

        // Calculate our destination y position.
        localPosition.y = (0.2f * Mathf.Sin (timer)) + yPosition;

        // Update our local position.
        transform.localPosition = localPosition;
    }
    //#endregion methods
}
