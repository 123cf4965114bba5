/*
 * Dresses a pooled street lot on every enable: a draw weighted by the development level either
 * shows the built lot mesh, stacking a pooled main building on it when spawnBuilding is set, or
 * shows a random empty-lot mesh with planters or fences. OnEnable reads the stored development, so
 * only a value set before enabling affects that draw. OnDisable hides the building and the
 * dividers so a reused lot starts bare.
 */
using UnityEngine;

public class BuildingLotSelector : MonoBehaviour
{
	[SerializeField] Mesh[] BuildingLots;

    MeshFilter myMeshFilter;

    GameObject currentBuildingMain;

    /// <summary>
    /// At the default development of 0.5 the threshold is 0.925; from about 0.54 up it passes 1,
    /// and every draw picks the built lot.
    /// </summary>
    const float lotDevelopmentOffset = 1.85f;
    float development = 0.5f;

    [SerializeField] bool spawnBuilding;

    [SerializeField] GameObject Planters;
    [SerializeField] GameObject Fences;

	void Awake()
	{
		this.myMeshFilter = GetComponent<MeshFilter>();
	}

    void OnEnable()
    {
        if (Random.Range(0.0f, 1.0f) < this.development * BuildingLotSelector.lotDevelopmentOffset)
        {
            this.myMeshFilter.mesh = this.BuildingLots[0];

            if(spawnBuilding)
            {
                SpawnBuildingMain();
            }
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so this picks an index from 1 to
            // Length-1 and keeps 0 for the built lot; the array needs at least two meshes.
            this.myMeshFilter.mesh = this.BuildingLots[Random.Range(1, this.BuildingLots.Length)];
            SpawnDividers();
        }
    }

    void OnDisable()
    {
        if (this.currentBuildingMain != null)
        {
            this.currentBuildingMain.SetActive(false);
            this.currentBuildingMain = null;
        }

        if(Planters != null)
            Planters.SetActive(false);

        if (Fences != null)
            Fences.SetActive(false);        
    }

    public void SetDevelopment(float development)
    {
        this.development = development;
    }

    void SpawnBuildingMain()
    {
        this.currentBuildingMain = ObjectPools.CurrentObjectPool.BuildingMainPool.GetPooledObject();

        if (this.currentBuildingMain != null)
        {            
            Vector3 currentBuildingMainPosition = transform.position;
            currentBuildingMainPosition.y += this.myMeshFilter.mesh.bounds.size.y;            

            this.currentBuildingMain.transform.position = currentBuildingMainPosition;
            this.currentBuildingMain.transform.rotation = transform.rotation;
            
            this.currentBuildingMain.SetActive(true);
            
            this.currentBuildingMain.GetComponent<BuildingMainSelector>().SetDevelopment(this.development);
        }
    }

    void SpawnDividers()
    {
        if (Random.Range(0, 2) == 0)
        {
            SpawnPlanters();
        }
        else
        {
            SpawnFences();
        }
    }

    void SpawnPlanters()
    {        
        Planters.SetActive(true);
    }

    void SpawnFences()
    {
        Fences.SetActive(true);
    }
}
