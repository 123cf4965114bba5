//#region libraries

using UnityEngine;

// Change our MeshFilter to a randomized preset.
public class ShirtSelector : MonoBehaviour
{
    //#region class


    //#region members
    // Our ShirtStyle array.
    [SerializeField]
    private ShirtStyle[] ShirtStyles;

    // Our MeshFilter reference.
    private MeshFilter myMeshFilter;
    // Our Renderer reference.
    private Renderer myRenderer;
    /// <summary>
    /// Both sub meshes take the same style index as the shirt.
    /// </summary>
    [SerializeField]
    private MeshFilter SubShirtA;
    [SerializeField]
    private MeshFilter SubShirtB;
    [SerializeField]
    private MeshRenderer Collar;
    //#endregion members


    //#region methods
    // Called the first time our script is about to run.
    private void Awake()
    {
        // Check our Components.
        myMeshFilter = GetComponent<MeshFilter>();
        // The collar reads this renderer's colour.
        myRenderer = GetComponent<Renderer>();
    }

    // Called when it is active.
    private void OnEnable()
    {
        // Pick a random Shirt Style.
        int index = Random.Range(0, ShirtStyles.Length);


        // Assign our randomized Mesh to our Mesh Filter.
        myMeshFilter.mesh = ShirtStyles[index].Shirt;
        // The sub meshes always match the chosen shirt.
        SubShirtA.mesh = ShirtStyles[index].SubShirtA;
        SubShirtB.mesh = ShirtStyles[index].SubShirtB;
        // Copies whatever colour this renderer has when this runs. If another script sets the
        // shirt colour in its own OnEnable afterwards, the collar keeps the older value.
        Collar.material.color = myRenderer.material.color;
    }
    //#endregion methods
    //#endregion class
    [System.Serializable]
    public class ShirtStyle
    {
        public Mesh Shirt;
        public Mesh SubShirtA;
        public Mesh SubShirtB;
    }
}
