/*
 * Blinks the light by switching its mesh material every 0.15 s. The mesh's starting material is
 * shown while isLit is true and LitMaterial while it is false.
 */
using UnityEngine;

public class PoliceLight : MonoBehaviour
{
    MeshRenderer myMeshRenderer;

    Material diffuseMaterial;

    [SerializeField]
    Material LitMaterial;

    [SerializeField]
    bool isLit = false;

    void Awake()
    {
        myMeshRenderer = GetComponent<MeshRenderer>();

        diffuseMaterial = myMeshRenderer.material;

        // A zero delay makes the first switch happen at once. Because isLit starts false, that
        // first call shows the original material.
        InvokeRepeating("SwitchMaterial", 0, 0.15f);
    }

    void SwitchMaterial()
    {
        isLit = !isLit;

        if (isLit)
        {
            myMeshRenderer.material = diffuseMaterial;
        }
        else
        {
            myMeshRenderer.material = LitMaterial;
        }
    }
}
