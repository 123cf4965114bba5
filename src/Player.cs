/*
 * Drives a rider that moves forward along a lane. Update advances a cached position, snaps it to
 * the ground, holds it between side walls, applies keyboard or touch steering, and then writes the
 * position to the transform. Static events from other objects switch it between phases. A start
 * transition enables driving. Reaching a destination hands control to a coroutine that glides the
 * rider to the drop-off point and triggers a delivery animation, whose events resume driving.
 * Energy events either coast the rider to a stop or burst it into physics-driven parts. Its own
 * static events report the start of play, deliveries, wall hits and wrecks.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    public delegate void DefaultAction();
    public static event DefaultAction OnStartGame;
	public static event DefaultAction OnTransitionToDestination;
	public static event DefaultAction OnFinishedDelivery;
	public static event DefaultAction OnBoundaryCrash;
	public static event DefaultAction OnWreckPlayer;

	public delegate void DeliverGoodAction(Vector3 position);
	public static event DeliverGoodAction OnDeliveredGood;

    /// <summary>
    /// Sets how fast the glide to a destination closes the remaining gap: at 60 fps each frame
    /// covers about 5.4% of it (3.25 / 60).
    /// </summary>
    private const float transitionSpeed = 3.25f;

    [SerializeField]
    private float TurningSpeed = 30f;
    [SerializeField]
    protected float DrivingSpeed = 10f;
    /// <summary>
    /// Starts true and is set true again by StartGameAction. Update clears it the first time the
    /// rider crosses z = 0, which raises OnStartGame once per start.
    /// </summary>
    protected bool isInvincible = true;

    /// <summary>
    /// Steering limits in degrees for rotation.y, applied after every keyboard or touch turn.
    /// </summary>
    protected float minTurnAngle = -150f;
	protected float maxTurnAngle = 150f;

    protected Rigidbody myRigidbody;
    protected Collider[] myColliders;
    [SerializeField]
    protected Collider mainBodyCollider;
    protected Animator myAnimator;

    /// <summary>
    /// These vectors hold the rider's pose: movement, ground and wall code change them, and the
    /// transform is overwritten from them, so a direct write to transform.position is lost on the
    /// next frame.
    /// </summary>
    protected Vector3 position;
    protected Vector3 rotation;

	/// <summary>
	/// The ground ray starts 0.3 above the pivot and is cast 0.6 down, so it finds ground from 0.3
	/// above to 0.3 below the pivot.
	/// </summary>
	protected Vector3 raycastOffset;
    [SerializeField]
	protected LayerMask GroundLayerMask;

    protected bool isOutOfEnergy;
	protected bool isWrecked;
    protected bool isDriving;
    protected bool hasCrash;
    protected float flashTimeInInvulnerability;

	[SerializeField]
	protected AudioClip OnHitBoundaryAudioClip;

    protected virtual void OnEnable()
    {
        DestinationBox.OnDestinationReached += TransitionToCenter;
        EnergyBar.OnCrashDepleted += WreckPlayer;
        EnergyBar.OnEnergyDepleted += EnergyDepleted;
        EnergyBar.OnAnotherLife += AnotherLife;
        StartGame.OnTransitionIn += StartGameAction;

		// Crashes into citizens, accessories and scooters wreck the rider only when it is already
		// out of energy; see WreckPlayerDead.
		CitizenMovement.OnCrash += WreckPlayerDead;
		SidewalkAccessory.OnCrash += WreckPlayerDead;
		Scooter.OnCrash += WreckPlayerDead;
    }

    protected virtual void OnDisable()
	{
		DestinationBox.OnDestinationReached -= TransitionToCenter;
		EnergyBar.OnCrashDepleted -= WreckPlayer;
		EnergyBar.OnEnergyDepleted -= EnergyDepleted;
		EnergyBar.OnAnotherLife -= AnotherLife;
		StartGame.OnTransitionIn -= StartGameAction;

		CitizenMovement.OnCrash -= WreckPlayerDead;
		SidewalkAccessory.OnCrash -= WreckPlayerDead;
		Scooter.OnCrash -= WreckPlayerDead;
	}

    protected virtual void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
        myColliders = GetComponents<Collider>();
        myAnimator = GetComponent<Animator>();

		position = transform.position;
		raycastOffset = new Vector3(0f, 0.3f, 0f);

    }

	/// <summary>
	/// Runs when the start transition begins: it makes the colliders on this object solid, starts
	/// driving, and marks the rider invincible until Update sees it cross z = 0.
	/// </summary>
	void StartGameAction()
    {
        for (int i = 0; i < myColliders.Length; i++)
        {
            myColliders[i].isTrigger = false;
        }

        isDriving = true;
        isInvincible = true;
    }

    /// <summary>
    /// Once out of energy, Update neither moves the rider nor writes the transform, leaving
    /// SlowDown or the physics wreck in charge.
    /// </summary>
    protected virtual void Update()
    {
        if (isOutOfEnergy)
        {
            return;
        }

		CheckGround();

        if (isDriving)
        {
            // At a DrivingSpeed of 10 and 60 fps the rider moves about 0.17 units along its facing
            // per frame.
            position += transform.forward * DrivingSpeed * Time.deltaTime;

            if (isInvincible && position.z > 0f)
            {
                isInvincible = false;

                if (OnStartGame != null)
                {
                    OnStartGame();
                }
            }

            KeyboardInput();
            TouchInput();
        }

        // Written every frame, even when not driving, so ground corrections still reach the
        // transform.
        transform.position = position;
    }

    void TransitionToCenter(Vector3 transitionPosition)
    {
        // Driving stops first so that Update adds no forward motion while the coroutine moves
        // position.
        isDriving = false;   
		StartCoroutine(TransitionToCenterRoutine(transitionPosition));
    }

    IEnumerator TransitionToCenterRoutine(Vector3 transitionPosition)
    {
        // Each frame moves a fixed fraction of the remaining gap, so the approach eases out: with
        // a gap of 2 units at 60 fps the first step is about 0.11 units. Yaw eases back to 0 at
        // the same rate.
        Vector3 transitionVelocity = transitionPosition - position;

		// The loop stops within about 0.14 units (squared distance 0.02), and the rider is then
		// snapped exactly onto the target.
		while (transitionVelocity.sqrMagnitude > 0.02f)
        {
			position += transitionVelocity * Time.deltaTime * transitionSpeed;
            rotation.y += -rotation.y * Time.deltaTime * transitionSpeed;

            transitionVelocity = transitionPosition - position;
            
            transform.position = position;
            transform.eulerAngles = rotation;

            yield return null;
        }

        position = transitionPosition;
        transform.position = position;

        if (OnTransitionToDestination != null)
        {
            OnTransitionToDestination();
        }

        // A destination left of x = 0 plays the left-hand delivery animation; any other plays the
        // right-hand one.
        OnTransitionToDestinationFinished(transitionPosition.x < 0f);
    }

    protected virtual void OnTransitionToDestinationFinished(bool isLeft)
    {
        if (isLeft)
        {
            myAnimator.SetTrigger("DeliverGoodsLeft");
        }
        else
        {
            myAnimator.SetTrigger("DeliverGoodsRight");
        }
    }

    //Invoked on animation event during Delivering Animation
    void FinishDelivery()
    {
        // Ends the pause in forward motion that began in TransitionToCenter.
        isDriving = true;

        if (OnFinishedDelivery != null)
        {
            OnFinishedDelivery();
        }
    }
        
    //Invoked on animation event during Delivering Animation
    protected virtual void DeliveredGood()
    {
        if(OnDeliveredGood != null)
        {
            // Passes the rider's current position so listeners can place the delivered good there.
            OnDeliveredGood(transform.position);
        }
    }

	protected virtual void CheckGround()
	{
		RaycastHit hit;

		if (Physics.Raycast(transform.position + raycastOffset, Vector3.down, out hit, 0.6f, GroundLayerMask, QueryTriggerInteraction.Ignore))
		{
			position.y = hit.point.y;
		}
		else
		{
			// With no ground within reach, height drops to 0 rather than keeping the last hit.
			position.y = 0f;
		}

		// Walls are checked after grounding, so every Update and every SlowDown frame also runs
		// CheckBoundary.
		CheckBoundary();
	}

    protected virtual void CheckBoundary()
    {
        if (isOutOfEnergy)
        {
            return;
        }

        // The wall sits at x = ±5.4, measured at the body's edge. On contact, the rider is set 0.1
        // inside it and its yaw reset, so it does not trigger again unless it steers back out.
        // Example: with a half-width of 0.5, x = 5.0 triggers and is set to 4.8.
        if (position.x > 5.4f - mainBodyCollider.bounds.extents.x)
        {
            rotation.y = 0f;
            position.x = 5.3f - mainBodyCollider.bounds.extents.x;
			AudioManager.Instance.PlayAudioClip(OnHitBoundaryAudioClip, minPitch: 1f, maxPitch: 0.6f);

			if (OnBoundaryCrash != null)
			{
				OnBoundaryCrash();
			}
        }
        else if (position.x < -5.4f + mainBodyCollider.bounds.extents.x)
        {
            rotation.y = 0f;
            position.x = -5.3f + mainBodyCollider.bounds.extents.x;
			AudioManager.Instance.PlayAudioClip(OnHitBoundaryAudioClip, minPitch: 1f, maxPitch: 0.6f);

			if (OnBoundaryCrash != null)
			{
				OnBoundaryCrash();
			}
        }
    }

    protected virtual void KeyboardInput()
    {
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            // Turning back toward straight ahead runs at double rate: with TurningSpeed 30, a
            // rider yawed right steers left at 60 degrees per second.
            if (rotation.y > 0f)
            {
                rotation.y -= TurningSpeed * Time.deltaTime * 2f;
            }
            else
            {
                rotation.y -= TurningSpeed * Time.deltaTime;
            }
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            if (rotation.y < 0f)
            {
                rotation.y += TurningSpeed * Time.deltaTime * 2f;
            }
            else
            {
                rotation.y += TurningSpeed * Time.deltaTime;
            }
        }

        rotation.y = Mathf.Clamp(rotation.y, minTurnAngle, maxTurnAngle);
        transform.eulerAngles = rotation;
    }

    protected virtual void TouchInput()
    {
        // Every touch steers. A touch left of the screen midpoint turns left and one right of it
        // turns right. A touch exactly at the midpoint does nothing, and two touches on one side
        // turn twice as fast.
        for (int i = 0; i < Input.touches.Length; i++)
        {
            Vector2 touchPos = Input.touches[i].position;
            if (touchPos.x < Screen.width / 2f)
            {
                if (rotation.y > 0f)
                {
                    rotation.y -= TurningSpeed * Time.deltaTime * 2f;
                }
                else
                {
                    rotation.y -= TurningSpeed * Time.deltaTime;
                }
            }

            if (Input.touches[i].position.x > Screen.width / 2f)
            {
                if (rotation.y < 0f)
                {
                    rotation.y += TurningSpeed * Time.deltaTime * 2f;
                }
                else
                {
                    rotation.y += TurningSpeed * Time.deltaTime;
                }
            }

            rotation.y = Mathf.Clamp(rotation.y, minTurnAngle, maxTurnAngle);
            transform.eulerAngles = rotation;
        }
    }

    /// <summary>
    /// Called for a wreck from EnergyBar and for a crash while out of energy. The two flags stop
    /// Update and block a second wreck through WreckPlayerDead.
    /// </summary>
    protected virtual void WreckPlayer()
    {
        isOutOfEnergy = true;
        isWrecked = true;

        if (OnWreckPlayer != null)
        {
            OnWreckPlayer();
        }

		// Removing the animator stops it from posing the child parts, so the physics below can
		// throw them.
		if (myAnimator != null)
		{
			Destroy(myAnimator);
		}

		Collider[] colliders = transform.GetComponentsInChildren<Collider>();

		foreach (Collider collider in colliders)
		{
			collider.isTrigger = false;
		}

		Rigidbody[] bodyParts = transform.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody bodyPart in bodyParts)
		{
			bodyPart.isKinematic = false;
			// Applies an impulse of strength 8 from a point 2 units behind the rider, with radius
			// 5 and an upward modifier of 2.
			bodyPart.AddExplosionForce(8, transform.position - transform.forward * 2f, 5, 2f, ForceMode.Impulse);
		}
    }

	protected virtual void WreckPlayerDead()
	{
		// Only a crash after energy has run out, and before any wreck, wrecks the rider.
		if(isOutOfEnergy && !isWrecked)
		{
			WreckPlayer();
		}
	}

    protected virtual void EnergyDepleted()
	{
		isOutOfEnergy = true;
		StartCoroutine(SlowDown());
	}

	/// <summary>
	/// Speed falls by 10 units per second, so from a speed of 10 the rider stops after about one
	/// second and about 5 units. CheckGround is called here because Update returns early while out
	/// of energy.
	/// </summary>
	IEnumerator SlowDown()
	{
		float speed = DrivingSpeed;

		while (speed > 0f)
		{
			CheckGround();

			position += transform.forward * speed * Time.deltaTime;
			transform.position = position;
			speed -= Time.deltaTime * 10f;

			yield return null;
		}
	}

    // Hooks the rampage riders override.
    protected virtual void SetHasCrash(bool value) { hasCrash = value; }
    protected virtual void RubbleDelivered() { }

	void AnotherLife()
	{
        isOutOfEnergy = false;
        // Stops SlowDown, along with any other coroutine on this component such as a glide in
        // progress, so Update resumes moving the rider from where it stopped.
        StopAllCoroutines();
	}


}
