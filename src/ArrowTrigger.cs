//#region libraries

using UnityEngine;
using System.Collections;

// Makes a destination arrow fade out when our Player enters.
public class ArrowTrigger : MonoBehaviour
{
    //#region members
    // Our current opacity reference.
    private Color currentColor;
    
    /// <summary>
    /// Assigned in the inspector. It must be set before Awake reads it.
    /// </summary>
    [SerializeField]
    private Renderer arrowRenderer;
    //#endregion members
    
    //#region methods
    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Store our Material's original color for consistency.
        currentColor = arrowRenderer.material.color;
    }

    // Called when it is active.
    private void OnEnable ()
    {
        // Make sure our arrow is fully visible again.
        currentColor.a = 1.0f;
        
        // Update our arrow's color.
        arrowRenderer.material.color = currentColor;
    }

    // Called when another Collider enters our trigger Collider.
    private void OnTriggerEnter (Collider other)
    {
        // Check if we collided with our Player.
        if (other.CompareTag ("Player"))
        {
            // Start with a fade out transition.
            StartCoroutine (FadeOut ());
        }
    }

    // Call this method to perform fade out.
    private IEnumerator FadeOut ()
    {
        // Keep working as long as our opacity has not exceeded minimum distance.
        while (currentColor.a > -2.0f)
        {
            // Decrease reference opacity.
            currentColor.a -= Time.deltaTime * 2.2f;
            
            // Update our material's color.
            arrowRenderer.material.color = currentColor;
            
            // Wait for the next frame.
            yield return null;
        }
    }
    //#endregion methods
}
