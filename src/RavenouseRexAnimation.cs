/*
 * Animates the rex by hand each frame. Its legs swing in opposite phase on a sine of a shared
 * timer, and body, head and tail pitch by the squared distance to JurassicJeep. Several game
 * events start a jaw chomp coroutine, and StandStill zeroes every part and stops Update until
 * AnotherLife clears the flag. Instances tagged Player also chomp on gas tank pickups and freeze
 * when energy or crash runs out.
 */
using UnityEngine;
using System.Collections;

public class RavenouseRexAnimation : MonoBehaviour
{
    [SerializeField]
    Transform RexBody;

    [SerializeField]
    Transform RexUpperJaw;

    [SerializeField]
    Transform RexHead;

    [SerializeField]
    Transform RexTail;

    [SerializeField]
    Transform RexLeftLeg;

    [SerializeField]
    Transform RexRightLeg;

    /// <summary>
    /// Advances 20 per second, so one leg cycle of 2π takes about 0.31 s.
    /// </summary>
    float timer;
    float distance;
    float distanceSquared;

    /// <summary>
    /// Cached angles from Awake; Update only changes x, so the y and z read here stay in place
    /// until StandStill zeroes them.
    /// </summary>
    Vector3 bodyLocalEulerAngles;
    Vector3 upperJawLocalEulerAngles;
    Vector3 headLocalEulerAngles;
    Vector3 tailLocalEulerAngles;
    Vector3 rightLegLocalEulerAngles;
    Vector3 leftLegLocalEulerAngles;

    [SerializeField]
    GameObject JurassicJeep;

    bool isDead = false;

    void Awake ()
    {
        timer = 0;

        bodyLocalEulerAngles = RexBody.localEulerAngles;
        upperJawLocalEulerAngles = RexUpperJaw.localEulerAngles;
        headLocalEulerAngles = RexHead.localEulerAngles;
        tailLocalEulerAngles = RexTail.localEulerAngles;
        rightLegLocalEulerAngles = RexRightLeg.localEulerAngles;
        leftLegLocalEulerAngles = RexLeftLeg.localEulerAngles;
    }

	void OnEnable ()
    {
        Robbers.OnRobberHit += ChompAnimation;
        EnergyBar.OnAnotherLife += AnotherLife;
        Police.OnReachDeadPlayer += StandStill;
        JeepCitizenMovement.OnRexEat += ChompAnimation;
        JeepScooter.OnRexEat += ChompAnimation;
        // OnDisable repeats this same tag test, so each extra subscription is matched by an
        // unsubscribe.
        if(gameObject.tag == "Player")
        {
            GasTank.OnGasTankCollected += ChompAnimation;
            EnergyBar.OnEnergyDepleted += StandStill;
            EnergyBar.OnCrashDepleted += StandStill;
        }
	}
	
	void OnDisable ()
    {
        Robbers.OnRobberHit -= ChompAnimation;
        EnergyBar.OnAnotherLife -= AnotherLife;
        Police.OnReachDeadPlayer -= StandStill;
        JeepCitizenMovement.OnRexEat -= ChompAnimation;
        JeepScooter.OnRexEat -= ChompAnimation;
        if (gameObject.tag == "Player")
        {
            GasTank.OnGasTankCollected -= ChompAnimation;
            EnergyBar.OnEnergyDepleted -= StandStill;
            EnergyBar.OnCrashDepleted -= StandStill;
        }
    }
	
	void Update ()
    {
        if (isDead)
            return;

        timer += 20 * Time.deltaTime;

        rightLegLocalEulerAngles.x = (Mathf.Sin(timer)) * 60;
        // The +π offset keeps the left leg half a cycle behind the right; each swings between -60
        // and 60 degrees.
        leftLegLocalEulerAngles.x = (Mathf.Sin(timer + Mathf.PI)) * 60;

        RexRightLeg.localEulerAngles = rightLegLocalEulerAngles;
        RexLeftLeg.localEulerAngles = leftLegLocalEulerAngles;

        distance = Vector3.Distance(transform.position, JurassicJeep.transform.position);
        distanceSquared = distance * distance;

        // Distance 0 gives 60 degrees, distance 5 gives 60 - 25 = 35, and from about 7.75 units
        // (√60) on it gives 0.
        bodyLocalEulerAngles.x = Mathf.Clamp(60 - distanceSquared, 0, 60);
        RexBody.localEulerAngles = bodyLocalEulerAngles;

        // Head and tail mirror the body, so at distance 5 they pitch to -35.
        headLocalEulerAngles.x = Mathf.Clamp(-60 + distanceSquared, -60, 0);
        RexHead.localEulerAngles = headLocalEulerAngles;

        tailLocalEulerAngles.x = Mathf.Clamp(-60 + distanceSquared, -60, 0);
        RexTail.localEulerAngles = tailLocalEulerAngles;
    }

    /// <summary>
    /// Zeroing the cached vectors too means that after AnotherLife the y and z from Awake are lost
    /// and Update works from zero.
    /// </summary>
    void StandStill ()
    {
        isDead = true;

        bodyLocalEulerAngles = Vector3.zero;
        upperJawLocalEulerAngles = Vector3.zero;
        headLocalEulerAngles = Vector3.zero;
        tailLocalEulerAngles = Vector3.zero;
        rightLegLocalEulerAngles = Vector3.zero;
        leftLegLocalEulerAngles = Vector3.zero;

        RexBody.localEulerAngles = bodyLocalEulerAngles;
        RexUpperJaw.localEulerAngles = upperJawLocalEulerAngles;
        RexHead.localEulerAngles = headLocalEulerAngles;
        RexTail.localEulerAngles = tailLocalEulerAngles;
        RexRightLeg.localEulerAngles = rightLegLocalEulerAngles;
        RexLeftLeg.localEulerAngles = leftLegLocalEulerAngles;
    }

    void AnotherLife()
    {
        // Only the flag is cleared; the pose picks up again on the next Update.
        isDead = false;
    }

    void ChompAnimation ()
    {
        StartCoroutine(Chomp());
    }

    IEnumerator Chomp ()
    {
        // This local shadows the field. At 20 per second the chomp reaches π in about 0.16 s, with
        // the jaw going out to -45 degrees and back, and overlapping chomps all write the same
        // jaw.
        float timer = 0;

        while (timer < Mathf.PI)
        {
            timer += 20 * Time.deltaTime;

            upperJawLocalEulerAngles.x = (Mathf.Sin(timer)) * -45;
            RexUpperJaw.localEulerAngles = upperJawLocalEulerAngles;

            yield return null;
        }

        // Snaps the jaw shut, since the last frame's sine can stop a little past π.
        RexUpperJaw.localEulerAngles = Vector3.zero;
    }
}
