/*
 * A CrazyCyclist variant that swings its arms and legs while running and spawns an explosion when
 * wrecked.
 */
using UnityEngine;

public class HorrifiedHuman : CrazyCyclist
{
    [SerializeField] GameObject Explosion;
    [SerializeField] Transform RightArm;
    [SerializeField] Transform LeftArm;
    [SerializeField] Transform RightLeg;
    [SerializeField] Transform LeftLeg;

    Vector3 RightArmEulerAngles;
    Vector3 LeftArmEulerAngles;
    Vector3 RightLegEulerAngles;
    Vector3 LeftLegEulerAngles;

    /// <summary>
    /// Right limbs start at -90° and left limbs at +90°, in radians. Right timers rise and left
    /// ones fall at the same speed, so each left angle stays the negative of the right and the two
    /// sides swing in opposition.
    /// </summary>
    float RightArmTimer = -90f * Mathf.Deg2Rad;
    float LeftArmTimer = 90f * Mathf.Deg2Rad;
    float RightLegTimer = -90f * Mathf.Deg2Rad;
    float LeftLegTimer = 90f * Mathf.Deg2Rad;

    /// <summary>
    /// In radians per second; one full swing takes 2π/15, about 0.42 s.
    /// </summary>
    float runningSpeed = 15f;

    protected override void Awake()
    {
        base.Awake();
        RightArmEulerAngles = Vector3.zero;
        LeftArmEulerAngles = Vector3.zero;
        RightLegEulerAngles = Vector3.zero;
        LeftLegEulerAngles = Vector3.zero;
    }

    protected override void Update()
    {
        base.Update();
        
        // Once wrecked, the limbs freeze in their last pose.
        if (isWrecked)
            return;

        RightArmTimer += Time.deltaTime * runningSpeed;
        LeftArmTimer -= Time.deltaTime * runningSpeed;
        RightLegTimer += Time.deltaTime * runningSpeed;
        LeftLegTimer -= Time.deltaTime * runningSpeed;

        // Each limb swings between -50 and 50 degrees about its x axis.
        RightArmEulerAngles.x = Mathf.Sin(RightArmTimer) * 50f;
        LeftArmEulerAngles.x = Mathf.Sin(LeftArmTimer) * 50f;
        RightLegEulerAngles.x = Mathf.Sin(RightLegTimer) * 50f;
        LeftLegEulerAngles.x = Mathf.Sin(LeftLegTimer) * 50f;

        RightArm.localEulerAngles = RightArmEulerAngles;
        LeftArm.localEulerAngles = LeftArmEulerAngles;
        RightLeg.localEulerAngles = RightLegEulerAngles;
        LeftLeg.localEulerAngles = LeftLegEulerAngles;
    }

    protected override void WreckPlayer()
    {
        base.WreckPlayer();
        // Spawned after the base wreck logic runs, at this object's position and rotation.
        Instantiate(Explosion, transform.position, transform.rotation);
    }

}
