/*
 * On wake, randomly picks a male or female mesh set and applies it to the body and all four limbs.
 */
using UnityEngine;

public class HorrifiedHumanBodySelector : MonoBehaviour
{
    [SerializeField] MeshFilter Body;
    [SerializeField] MeshFilter RightArm;
    [SerializeField] MeshFilter LeftArm;
    [SerializeField] MeshFilter RightLeg;
    [SerializeField] MeshFilter LeftLeg;

    [SerializeField] Mesh MaleBodyMesh;
    [SerializeField] Mesh FemaleBodyMesh;
    [SerializeField] Mesh MaleArmMesh;
    [SerializeField] Mesh FemaleArmMesh;
    [SerializeField] Mesh MaleLeftLegMesh;
    [SerializeField] Mesh MaleRightLegMesh;
    [SerializeField] Mesh FemaleLegMesh;

    void Awake()
    {
        // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1, each
        // about half the time.
        if (Random.Range(0, 2) == 1)
        {
            // Male
            Body.mesh = MaleBodyMesh;
            RightArm.mesh = MaleArmMesh;
            LeftArm.mesh = MaleArmMesh;
            // Male legs use separate left and right meshes, while female legs share one.
            RightLeg.mesh = MaleRightLegMesh;
            LeftLeg.mesh = MaleLeftLegMesh;
        }
        else
        {
            // Female
            Body.mesh = FemaleBodyMesh;
            RightArm.mesh = FemaleArmMesh;
            LeftArm.mesh = FemaleArmMesh;
            RightLeg.mesh = FemaleLegMesh;
            LeftLeg.mesh = FemaleLegMesh;
        }
    }

}
