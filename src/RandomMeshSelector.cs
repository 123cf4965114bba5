using UnityEngine;

// RandomMeshSelector allows a gameobject to pick a random mesh out of a selection
// W/ this approach different gameobject instances that spawn from a pool can have different meshes.
// It avoids having to create many instances of the same gameobject just to have it w/ more than one mesh.
// This script goes on the same game object w/ the MeshFilter that should be transitioned

public class RandomMeshSelector : MonoBehaviour
{
	[SerializeField] Mesh[] RandomMeshes;

	MeshFilter myMeshFilter;

	void Awake()
	{
		myMeshFilter = GetComponent<MeshFilter>();
	}

	void OnEnable()
	{
		// RandomMeshes must not be empty. Each index from 0 to Length-1 can be drawn.
		myMeshFilter.mesh = RandomMeshes[Random.Range(0, RandomMeshes.Length)];
	}
}
