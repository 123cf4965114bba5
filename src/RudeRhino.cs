/*
 * Rampage character whose four legs are swung from sine timers. Each crash attack plays a grunt at
 * a random pitch, turns the yaw at random, raises the leg speed and triggers the head-butt
 * animation. StandStill zeroes all four legs.
 */
using UnityEngine;

public class RudeRhino : PlayerRampage
{
    [SerializeField]
    AudioClip RhinoGrunt;

    [SerializeField]
    Transform FRLeg;

    [SerializeField]
    Transform FLLeg;

    [SerializeField]
    Transform RRLeg;

    [SerializeField]
    Transform RLLeg;

    Vector3 FRLegEulerAngles;
    Vector3 FLLegEulerAngles;
    Vector3 RRLegEulerAngles;
    Vector3 RLLegEulerAngles;

    float FRtimer = 0;
    float FLTimer = 0;
    /// <summary>
    /// The left timers count down, so sin(-t) mirrors the matching right leg, and the rear legs
    /// start a quarter cycle off the front ones.
    /// </summary>
    float RRTimer = Mathf.PI / 2;
    float RLTimer = -Mathf.PI / 2;

    /// <summary>
    /// Radians per second for the leg timers. It starts at 10 and gains 0.1 per crash attack,
    /// reaching the cap of 24 after 140 attacks.
    /// </summary>
    float runningSpeed = 10;

    protected override void Awake()
    {
        base.Awake();

        FRLegEulerAngles = Vector3.zero;
        FLLegEulerAngles = Vector3.zero;
        RRLegEulerAngles = Vector3.zero;
        RLLegEulerAngles = Vector3.zero;
    }

    protected override void StandStill ()
    {
        base.StandStill();

        FRLegEulerAngles = Vector3.zero;
        FLLegEulerAngles = Vector3.zero;
        RRLegEulerAngles = Vector3.zero;
        RLLegEulerAngles = Vector3.zero;

        FRLeg.localEulerAngles = FRLegEulerAngles;
        FLLeg.localEulerAngles = FLLegEulerAngles;
        RRLeg.localEulerAngles = RRLegEulerAngles;
        RLLeg.localEulerAngles = RLLegEulerAngles;
    }

    protected override void OnCrashAttack()
    {
        base.OnCrashAttack();

        AudioManager.Instance.PlayAudioClip(RhinoGrunt, Random.Range(0.9f, 1.3f), 1);

        // Adds a random yaw of up to 15 degrees either way to the base rotation.
        rotation.y += Random.Range(-15f, 15f);
        runningSpeed += 0.1f;

        if (runningSpeed > 24)
            runningSpeed = 24;

        myAnimator.SetTrigger("HeadButt");
    }

    protected override void Update ()
    {
        base.Update();

        // Checked after base.Update so the base logic still runs while the legs stay frozen.
        if (isStandStill)
            return;

        FRtimer += Time.deltaTime * runningSpeed;
        RRTimer += Time.deltaTime * runningSpeed;
        FLTimer -= Time.deltaTime * runningSpeed;
        RLTimer -= Time.deltaTime * runningSpeed;

        FRLegEulerAngles.x = (Mathf.Sin(FRtimer)) * 45;
        FLLegEulerAngles.x = (Mathf.Sin(FLTimer)) * 45;
        RRLegEulerAngles.x = (Mathf.Sin(RRTimer)) * 45;
        RLLegEulerAngles.x = (Mathf.Sin(RLTimer)) * 45;

        FRLeg.localEulerAngles = FRLegEulerAngles;
        FLLeg.localEulerAngles = FLLegEulerAngles;
        RRLeg.localEulerAngles = RRLegEulerAngles;
        RLLeg.localEulerAngles = RLLegEulerAngles;
    }
}
