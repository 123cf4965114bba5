/*
 * When a citizen, scooter or sidewalk accessory crash event fires, swaps to the bash mesh for 0.2
 * seconds and then restores the normal head mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoatHead : MonoBehaviour
{
    private MeshFilter myMeshFilter;
    [SerializeField] private Mesh GoatHeadMesh;
    [SerializeField] private Mesh GoatBashMesh;

    private void Awake()
    {
        myMeshFilter = GetComponent<MeshFilter>();
    }

    private void OnEnable()
    {
        CitizenMovement.OnCrash += Bash;
        Scooter.OnCrash += Bash;
        SidewalkAccessory.OnCrash += Bash;
    }

    private void OnDisable()
    {
        CitizenMovement.OnCrash -= Bash;
        Scooter.OnCrash -= Bash;
        SidewalkAccessory.OnCrash -= Bash;
    }

    private void Bash()
    {
        // Stopping the running routine first means a second crash restarts the full 0.2 seconds,
        // so an earlier routine cannot restore the head too soon.
        StopAllCoroutines();
        StartCoroutine(BashRoutine());
    }

    IEnumerator BashRoutine()
    {
        myMeshFilter.mesh = GoatBashMesh;
        yield return new WaitForSeconds(0.2f);
        myMeshFilter.mesh = GoatHeadMesh;
    }
}
