//#region libraries

using UnityEngine;

// Match our color to the color of our shirt.
public class ShirtArm : MonoBehaviour
{
	//#region members
    // Our Renderer reference.
    private Renderer myRenderer;
    // Our Parent's Renderer reference.
    private Renderer myParentRenderer;
	//#endregion members
	
    //#region methods
    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Check our Component.
        myRenderer = GetComponent <Renderer> ();

        // Check our parent's Component.
        myParentRenderer = transform.parent.parent.parent.GetComponent <Renderer> ();
    }

    // Called when it is active.
    private void OnEnable ()
    {
        // Match our color to our parent.
        myRenderer.material.color = myParentRenderer.material.color;
    }
    //#endregion methods
}
