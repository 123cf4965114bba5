//#region libraries

using UnityEngine;

// Change our color to a randomized preset.
public class RandomColor : MonoBehaviour
{
	//#region members
    // Our colors to pick from.
    [SerializeField]
    private Color[] Colors;
    
    // Our Renderer reference.
    private Renderer myRenderer;
	//#endregion members
	
    //#region methods
    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Check our Components.
        myRenderer = GetComponent <Renderer> ();
    }

    // Called when it is active.
    private void OnEnable ()
    {
        // Assign a random color.
        myRenderer.material.color = Colors[Random.Range (0, Colors.Length)];
    }
    //#endregion methods
}
