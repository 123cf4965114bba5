/*
 * A Player variant in which crashing into citizens, scooters and sidewalk accessories speeds the
 * rider up instead of wrecking it. Each crash raises driving speed and the energy bar's decay rate
 * up to caps and plays a rubble sound. The rider drops pooled hearts at fixed distances along the
 * track and reports wall hits through its own event. Heart drops pause from the time energy runs
 * out until another life is granted.
 */
using UnityEngine;

public partial class PlayerRampage : Player
{
    /// <summary>
    /// Raised instead of the base OnBoundaryCrash when this rider hits a wall.
    /// </summary>
    public static event DefaultAction OnBoundaryHit;

    [SerializeField]
    private float SpeedIncrease;
    [SerializeField]
    private float MaxSpeed;
    [SerializeField]
    private float DecayIncrease;

    [SerializeField]
    private AudioClip HeartAudioClip;

    protected bool isStandStill;
    /// <summary>
    /// Starts at the energy bar's rate and grows with each crash.
    /// </summary>
    protected float decayRate;

    [SerializeField]
    protected EnergyBar myEnergyBar;

    /// <summary>
    /// The first heart drops at z = 15.6 and then every 31.2 units after it: 15.6, 46.8, 78.0.
    /// </summary>
    float distanceToHeart = 15.6f;
    float nextHeartDistance = 31.2f;

    protected override void Awake()
    {
        base.Awake();

        isStandStill = false;

        decayRate = myEnergyBar.DecayRate;

        myRenderers = GetComponentsInChildren<Renderer>();

        flashTimeInInvulnerability = 0.4f;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        EnergyBar.OnEnergyDepleted += StandStill;
        EnergyBar.OnAnotherLife += RideOn;
        CitizenMovement.OnCrash += OnCrashAttack;
        Scooter.OnCrash += OnCrashAttack;
        SidewalkAccessory.OnCrash += OnCrashAttack;

        // When sound effects are off in preferences, both rubble clips are cleared, so
        // OnCrashAttack plays no sound.
        if (Prime31.P31Prefs.GetInt("SoundEffects", 1) == 0)
        {
            rubbleAudioClip = null;
            rubbleExtraAudioClip = null;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EnergyBar.OnEnergyDepleted -= StandStill;
        EnergyBar.OnAnotherLife -= RideOn;
        CitizenMovement.OnCrash -= OnCrashAttack;
        Scooter.OnCrash -= OnCrashAttack;
        SidewalkAccessory.OnCrash -= OnCrashAttack;
    }

    protected virtual void StandStill()
    {
        isStandStill = true;

        // This should revert the animation back to actual Animation State
        myAnimator.speed = 1;
    }

    void RideOn()
    {
        isStandStill = false;
    }

    protected virtual void OnCrashAttack()
    {
        // Example: with SpeedIncrease 1 and MaxSpeed 14, a crash at speed 13.5 brings the speed to
        // 14.
        DrivingSpeed += SpeedIncrease;

        if(DrivingSpeed > MaxSpeed)
        {
            DrivingSpeed = MaxSpeed;
        }

        decayRate += DecayIncrease;

        // The energy bar gets the new rate on every crash, capped at 0.4.
        if (decayRate > 0.4f)
        {
            decayRate = 0.4f;
        }
        myEnergyBar.SetDecayRate(decayRate);

        if(isRampage && rubbleExtraAudioClip != null)
            AudioManager.Instance.PlayAudioClip(rubbleExtraAudioClip, Random.Range(0.9f, 1.3f), 1);
        else if(rubbleAudioClip != null)
            AudioManager.Instance.PlayAudioClip(rubbleAudioClip, Random.Range(0.9f, 1.3f), 1);
    }

    protected override void Update()
    {
        base.Update();

        // base.Update has already moved the rider; standing still only skips the heart drops.
        if (isStandStill)
        {
            return;
        }

        // Drops at most one heart per frame. The threshold advances even when the pool has no free
        // heart, so that heart is skipped.
        if (transform.position.z >= distanceToHeart)
        {  
			AudioManager.Instance.PlayAudioClip(HeartAudioClip, minPitch: 1f, maxPitch: 0.6f);

			GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject();

			if (heart != null)
			{
				heart.transform.position = transform.position + transform.up;
				heart.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                heart.SetActive(true);
			}

			distanceToHeart += nextHeartDistance;
        }
    }

	/// <summary>
	/// Left empty so crashes never wreck this rider, even when it is out of energy.
	/// </summary>
	override protected void WreckPlayerDead()
	{

	}

	/// <summary>
	/// Unlike the base check, this runs even when out of energy, so walls still hold the rider
	/// while SlowDown coasts it.
	/// </summary>
	protected override void CheckBoundary()
    {
        if (position.x > 5.4f - mainBodyCollider.bounds.extents.x)
        {
            rotation.y = 0f;
            position.x = 5.3f - mainBodyCollider.bounds.extents.x;
			AudioManager.Instance.PlayAudioClip(OnHitBoundaryAudioClip, minPitch: 1f, maxPitch: 0.6f);

			if (OnBoundaryHit != null)
			{
				OnBoundaryHit();
			}
        }
        else if (position.x < -5.4f + mainBodyCollider.bounds.extents.x)
        {
            rotation.y = 0f;
            position.x = -5.3f  + mainBodyCollider.bounds.extents.x;
			AudioManager.Instance.PlayAudioClip(OnHitBoundaryAudioClip, minPitch: 1f, maxPitch: 0.6f);

			if (OnBoundaryHit != null)
			{
				OnBoundaryHit();
			}
        }
    }

    protected override void EnergyDepleted()
    {
        // Resetting speed first makes the coast start from 10 whatever crashes have added, so it
        // lasts about one second. The added speed is not restored on another life.
        DrivingSpeed = 10f;
        base.EnergyDepleted();
    }

}
