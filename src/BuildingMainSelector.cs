/*
 * Builds the ground floor of a pooled building and decides what sits on it. OnEnable picks a
 * random floor mesh and, when that floor has a storefront, a random storefront mesh.
 * SetDevelopment is called after activation and stacks either a pooled story or a roof at the
 * floor's height, carrying the floor's material up. The stacked piece is remembered so OnDisable
 * can deactivate it, which runs that piece's own OnDisable and clears the rest of the stack.
 */
using UnityEngine;

public class BuildingMainSelector : MonoBehaviour
{
    [SerializeField] BuildingMainFloor[] BuildingMainFloors;
	[SerializeField] Mesh[] StoreFronts; 

    MeshFilter myMeshFilter;
    [SerializeField] MeshFilter StoreFront;
    MeshRenderer myMeshRenderer;
    float development = 0.5f;       
    
    GameObject currentUpperLevel;

	void Awake()
	{
		myMeshFilter = GetComponent<MeshFilter>();

        myMeshRenderer = GetComponent<MeshRenderer>();
	}

    void OnEnable()
    {        
        int index = Random.Range(0, BuildingMainFloors.Length);

        myMeshFilter.mesh = BuildingMainFloors[index].MainFloor;

        if (BuildingMainFloors[index].HasStoreFront)
        {
            StoreFront.mesh = StoreFronts[Random.Range(0, StoreFronts.Length)];
        }
        else
        {
            // Clearing the mesh keeps a storefront from a previous use from showing on a floor
            // that has none.
            StoreFront.mesh = null;
        }        
    }

    void OnDisable()
    {
        if (currentUpperLevel != null)
        {
            currentUpperLevel.SetActive(false);
            currentUpperLevel = null;
        }
    }    

    public void SetDevelopment(float development)
    {
        this.development = development;

        // A draw below development adds a story, so 0.8 gives about an 80% chance of a taller
        // building, and 0.0 always ends in the roof path.
        if (Random.Range(0.0f, 1.0f) < this.development)
        {
            SpawnStory();
        }
        else
        {
            SpawnRoofTop();
        }
    }

    void SpawnStory()
    {
        currentUpperLevel = ObjectPools.CurrentObjectPool.BuildingStoryPool.GetPooledObject();

        if (currentUpperLevel != null)
        {
            Vector3 currentUpperLevelPosition = transform.position;
            // sharedMesh reads the height without creating a mesh instance; the floor mesh was
            // already chosen in OnEnable, which ran when this object was activated.
            currentUpperLevelPosition.y += myMeshFilter.sharedMesh.bounds.size.y;

            currentUpperLevel.transform.position = currentUpperLevelPosition;
            currentUpperLevel.transform.rotation = transform.rotation;

            currentUpperLevel.GetComponent<MeshRenderer>().material = myMeshRenderer.material;

            currentUpperLevel.SetActive(true);

            currentUpperLevel.GetComponent<BuildingStorySelector>().SetDevelopment(this.development);
        }
        else
        {
            SpawnRoofTop();
        }        
    }

    void SpawnRoofTop()
    {
        // chance to spawn nothing
        if (Random.Range(0, 6) == 0)
        {
            return;
        }

        // This point is reached five times in six; the one-in-six early return leaves the floor
        // with nothing on top.
        currentUpperLevel = ObjectPools.CurrentObjectPool.BuildingRoofPool.GetPooledObject();

        if (currentUpperLevel != null)
        {           
            Vector3 currentUpperLevelPosition = transform.position;
            currentUpperLevelPosition.y += myMeshFilter.sharedMesh.bounds.size.y;

            currentUpperLevel.transform.position = currentUpperLevelPosition;
            currentUpperLevel.transform.rotation = transform.rotation;

            MeshRenderer roofRenderer = currentUpperLevel.GetComponent<MeshRenderer>();

            if (roofRenderer != null)
            {
                roofRenderer.material = myMeshRenderer.material;
            }

            currentUpperLevel.SetActive(true);            
        }
    }

    [System.Serializable]
    public class BuildingMainFloor
    {
        public Mesh MainFloor;
        public bool HasStoreFront;
    }
}
