//#region libraries

using UnityEngine;

// Change our hair color to a randomized preset.
public class RandomHairColor : MonoBehaviour
{
    //#region members
    // Our hair color gradients.
    [SerializeField]
    private Gradient BlackHair;
    /// <summary>
    /// The gradients are sampled uniformly. Dyed gets whatever is left above 0.97.
    /// </summary>
    [SerializeField]
    private Gradient BlondeHair;
    [SerializeField]
    private Gradient BrownHair;
    [SerializeField]
    private Gradient GrayHair;
    [SerializeField]
    private Gradient DyedHair;

    // Our Renderer reference.
    private Renderer myRenderer;
    //#endregion members

    //#region methods
    // Called the first time our script is about to run.
    private void Awake()
    {
        // Check our Components.
        myRenderer = GetComponent<Renderer>();
    }

    // Called when it is active.
    private void OnEnable()
    {
        //pick hair color
        float randomChance = Random.Range(0.0f, 1.0f);

        // Odds are 88% black and 3% each for blonde, brown and gray, with the last 3% dyed.
        if(randomChance < 0.88f) // black hair
        {
            // Each pick takes a random shade from the chosen gradient.
            myRenderer.material.color = BlackHair.Evaluate(Random.Range(0f, 1f));
        }
        else if(randomChance < 0.91f) // blonde hair
        {
            myRenderer.material.color = BlondeHair.Evaluate(Random.Range(0f, 1f));
        }
        else if(randomChance < 0.94f) // brown hair
        {
            myRenderer.material.color = BrownHair.Evaluate(Random.Range(0f, 1f));
        }
        else if(randomChance < 0.97f) // gray hair
        {
            myRenderer.material.color = GrayHair.Evaluate(Random.Range(0f, 1f));
        }
        else // dyed hair
        {
            myRenderer.material.color = DyedHair.Evaluate(Random.Range(0f, 1f));
        }
    }
    //#endregion methods
}
