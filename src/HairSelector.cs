//#region libraries

using UnityEngine;

// Change our MeshFilter to a randomized preset.
public class HairSelector : MonoBehaviour
{
    //#region class


    //#region members
    // Our hair color gradients.
    [SerializeField]
    private Gradient BlackHair;
    /// <summary>
    /// Each palette is sampled at a random point along the gradient.
    /// </summary>
    [SerializeField]
    private Gradient BlondeHair;
    [SerializeField]
    private Gradient BrownHair;
    [SerializeField]
    private Gradient GrayHair;
    [SerializeField]
    private Gradient DyedHair;
    /// <summary>
    /// Used only for helmet styles.
    /// </summary>
    [SerializeField]
    private Color[] Colors;
    /// <summary>
    /// Must not be empty, or indexing throws.
    /// </summary>
    [SerializeField]
    private HairStyle[] HairStyles;


    // Our MeshFilter reference.
    private MeshFilter myMeshFilter;
    // Our Renderer reference.
    private Renderer myRenderer;
    /// <summary>
    /// The second mesh slot that is filled from the same style entry.
    /// </summary>
    [SerializeField]
    private MeshFilter SubHair;
    //#endregion members


    //#region methods
    // Called the first time our script is about to run.
    private void Awake()
    {
        // Check our Components.
        myMeshFilter = GetComponent<MeshFilter>();
        // Assigning material.color makes a per-renderer material copy.
        myRenderer = GetComponent<Renderer>();
    }

    // Called when it is active.
    private void OnEnable()
    {
        // Pick a random hair.
        int index = Random.Range(0, HairStyles.Length);

        // Assign a random hair.
        myMeshFilter.mesh = HairStyles[index].MainHair;
        // Main and sub hair come from the same index so they always match.
        SubHair.mesh = HairStyles[index].SubHair;

        // Hair colour takes priority. The helmet flag is only checked when hair colour is off.
        if(HairStyles[index].RandomizeHairColor)
        {
            //pick hair color
            float randomChance = Random.Range(0.0f, 1.0f);
        
            // The thresholds split the odds as 88% black, 3% blonde, 3% brown, 3% gray and 3%
            // dyed.
            if(randomChance < 0.88f) // black hair
            {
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
        else if (HairStyles[index].RandomizeHelmetColor)
        {
            // Throws if Colors is empty.
            myRenderer.material.color = Colors[Random.Range(0, Colors.Length)];
        }
        else
        {
            // Styles with neither flag are drawn white.
            myRenderer.material.color = Color.white;
        }
        

    }
    //#endregion methods
    //#endregion class
    [System.Serializable]
    public class HairStyle
    {
        /// <summary>
        /// Mesh for this object's own filter.
        /// </summary>
        public Mesh MainHair;
        public Mesh SubHair;
        /// <summary>
        /// The default is true, so new entries get hair colours.
        /// </summary>
        public bool RandomizeHairColor = true;
        public bool RandomizeHelmetColor = false;
    }
}
