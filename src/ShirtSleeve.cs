//#region libraries

using UnityEngine;

// Usually match our parent's color, else pick a random preset color.
public class ShirtSleeve : MonoBehaviour
{
	//#region members
    // Our colors to pick from.
    [SerializeField]
    private Color[] Colors;
    
    // Our Renderer reference.
    private Renderer myRenderer;
    // Our Parent's Renderer reference.
    private Renderer myParentRenderer;
	//#endregion members
	
    //#region methods
    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Check our Components.
        myRenderer = GetComponent <Renderer> ();
        // Needs a parent with a Renderer.
        myParentRenderer = transform.parent.GetComponent <Renderer> ();
    }

    // Called when it is active.
    private void OnEnable ()
    {
        // An 80% chance to copy the parent colour. Otherwise a preset is picked.
        if(Random.Range(0f, 1f) < 0.8f)
        {
            myRenderer.material.color = myParentRenderer.material.color;
        }
        else
        {
            // Throws if Colors is empty.
            myRenderer.material.color = Colors[Random.Range (0, Colors.Length)];
        }
    }
    //#endregion methods
}
