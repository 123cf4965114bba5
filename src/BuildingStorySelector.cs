/*
 * Dresses one upper story of a pooled building and, depending on its level, stacks the next story
 * or a roof above it. OnEnable picks the story mesh and an optional balcony and clothing hanger.
 * SpawnStory calls SetLevel on the new story before SetDevelopment, which chooses what goes on top
 * and passes level+1 and the same development upward. Each story remembers only the piece directly
 * above it, so OnDisable tears the tower down one level at a time.
 */
using UnityEngine;

public class BuildingStorySelector : MonoBehaviour
{
	MeshFilter myMeshFilter;
	MeshRenderer myMeshRenderer;
	[SerializeField] BuildingLevel[] BuildingStories;
	[SerializeField] Mesh[] Balconies;
	[SerializeField] MeshFilter Balcony;
	[SerializeField] MeshRenderer ClothingHanger;

	/// <summary>
	/// Height in the stack: levels 0 and 1 may grow another story, level 2 always takes a roof, and
	/// any other value adds nothing.
	/// </summary>
	int level = 0;
	GameObject currentUpperLevel;
	float development = 0.5f;

	void Awake()
	{
		myMeshFilter = GetComponent<MeshFilter>();
		myMeshRenderer = GetComponent<MeshRenderer>();
	}

	void OnEnable()
	{
		int index = Random.Range(0, BuildingStories.Length);

		myMeshFilter.mesh = BuildingStories[index].BuildingStory;

		// Without the balcony option, the balcony filter keeps whatever mesh it had before.
		if (BuildingStories[index].RandomizeBalcony && Balconies.Length > 0)
		{
			Balcony.mesh = Balconies[Random.Range(0, Balconies.Length)];
			Balcony.GetComponent<MeshRenderer>().material = myMeshRenderer.material;
		}

		if (BuildingStories[index].RandomizeClothingHanger)
		{
			// One draw in eight shows the hanger.
			ClothingHanger.enabled = Random.Range(0, 8) == 0;            
		}
		else
		{
			ClothingHanger.enabled = false;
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

	public void SetLevel(int level)
	{
		this.level = level;
	}

	public void SetDevelopment(float development)
	{
		this.development = development;

		if (this.level == 0 || this.level == 1)
		{
			if (Random.Range(0.0f, 1.0f) < this.development)
			{
				SpawnStory();
			}
			else
			{
				SpawnRooftop();
			}
		}

        // this is the last level, spawn a rooftop
		if (this.level == 2)
		{
			SpawnRooftop();
		}        
	}

	void SpawnStory()
	{
		currentUpperLevel = ObjectPools.CurrentObjectPool.BuildingStoryPool.GetPooledObject();

		if (currentUpperLevel != null)
		{
			Vector3 currentUpperLevelPosition = transform.position;
			currentUpperLevelPosition.y += myMeshFilter.sharedMesh.bounds.size.y;

			currentUpperLevel.transform.position = currentUpperLevelPosition;
			currentUpperLevel.transform.rotation = transform.rotation;

			currentUpperLevel.GetComponent<MeshRenderer>().material = myMeshRenderer.material;

			currentUpperLevel.SetActive(true);

            BuildingStorySelector story = currentUpperLevel.GetComponent<BuildingStorySelector>();

            // Must be set before SetDevelopment, which reads level to decide what to stack; a
            // story spawned at level 1 gets 2 and so ends with a roof.
            story.SetLevel(this.level + 1);
            story.SetDevelopment(this.development);
		}
	}

	void SpawnRooftop()
	{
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
	public class BuildingLevel
	{
		public Mesh BuildingStory;
		public bool RandomizeBalcony;
		public bool RandomizeClothingHanger;
	}
}
