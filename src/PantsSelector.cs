//#region libraries

using UnityEngine;

// Change our MeshFilter to a randomized preset.
public class PantsSelector : MonoBehaviour
{
    //#region class


	//#region members
	// Our PantsStyle array.
    [SerializeField]
    private PantsStyle[] PantsStyles;
    
    // Our MeshFilter reference.
    private MeshFilter myMeshFilter;
    /// <summary>
    /// Shares an index with the pants so the belt matches the pants mesh.
    /// </summary>
    [SerializeField]
    private MeshFilter Belt;
	//#endregion members
	
    //#region methods
    // Called the first time our script is about to run.
    private void Awake ()
    {
        // Check our Components.
        myMeshFilter = GetComponent <MeshFilter> ();
    }

    // Called when it is active.
    private void OnEnable ()
    {
        // Pick a random Pants Style.
        int index = Random.Range (0, PantsStyles.Length);

        
        // Assign our randomized Mesh to our Mesh Filter.
        myMeshFilter.mesh = PantsStyles[index].Pants;
        // The same index keeps the pants and belt meshes paired.
        Belt.mesh = PantsStyles[index].Belt;
    }
    //#endregion methods
    //#endregion class
    [System.Serializable]
    public class PantsStyle
    {
        /// <summary>
        /// Mesh for this object's filter.
        /// </summary>
        public Mesh Pants;
        /// <summary>
        /// Mesh for the belt filter.
        /// </summary>
        public Mesh Belt;
    }
}
