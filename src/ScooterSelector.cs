/*
 * Picks a random mesh from ScooterMeshes on every enable; because the int Range excludes its upper
 * bound, every index can be chosen.
 */
using UnityEngine;

public class ScooterSelector : MonoBehaviour
{
	[SerializeField]
	private Mesh[] ScooterMeshes;

	private MeshFilter myMeshFilter;

	void Awake ()
	{
		myMeshFilter = GetComponent<MeshFilter>();
	}

	void OnEnable ()
	{
		myMeshFilter.mesh = ScooterMeshes[Random.Range(0,ScooterMeshes.Length)];
	}
}
