using UnityEngine;

// RandomMaterialSelector allows a gameobject to choose a random material out of a selection
// W/ this approach different gameobject instances that spawn from a pool can have different materials
// It avoids having to create many instances of the same gameobject just to have it w/ more than one material.
// This script goes on the same game object that has the MeshRenderer that needs material transitions

public class RandomMaterialSelector : MonoBehaviour
{
	[SerializeField] Material[] RandomMaterials;

	MeshRenderer myMeshRenderer;

	void Awake()
	{
		myMeshRenderer = GetComponent<MeshRenderer>();
	}

	void OnEnable()
	{
		// RandomMaterials must not be empty. The int Range excludes the upper bound, so each index
		// from 0 to Length-1 can be drawn.
		myMeshRenderer.material = RandomMaterials[Random.Range(0, RandomMaterials.Length)];        
	}
}
