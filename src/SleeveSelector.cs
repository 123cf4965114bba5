//#region libraries

using UnityEngine;

// Change our MeshFilter to a randomized preset.
public class SleeveSelector : MonoBehaviour
{
    //#region class


    //#region members
    // Our SleeveStyle array.
    [SerializeField]
    private SleeveStyle[] SleeveStyles;

    // Our MeshFilter reference.
    private MeshFilter myMeshFilter;
    /// <summary>
    /// Chosen from the same index as the sleeve.
    /// </summary>
    [SerializeField]
    private MeshFilter Hand;
    //#endregion members


    //#region methods
    // Called the first time our script is about to run.
    private void Awake()
    {
        // Check our Components.
        myMeshFilter = GetComponent<MeshFilter>();
    }

    // Called when it is active.
    private void OnEnable()
    {
        // Pick a random Sleeve Style.
        int index = Random.Range(0, SleeveStyles.Length);


        // Assign our randomized Mesh to our Mesh Filter.
        myMeshFilter.mesh = SleeveStyles[index].Sleeve;
        // Keeps the hand paired with the sleeve style.
        Hand.mesh = SleeveStyles[index].Hand;
    }
    //#endregion methods
    //#endregion class
    [System.Serializable]
    public class SleeveStyle
    {
        /// <summary>
        /// Mesh for this object.
        /// </summary>
        public Mesh Sleeve;
        /// <summary>
        /// Mesh for the Hand filter.
        /// </summary>
        public Mesh Hand;
    }
}
