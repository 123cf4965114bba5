/*
 * Drives an AI car forward along its own heading each frame, steering away from obstacles found by
 * a forward raycast and keeping it on the ground and within x of ±5.4. Game events set its state.
 * The transition-in event sets the starting speed and lets the car move. The start-game event
 * turns on collisions and speed matching against the player's distance. The energy events stop or
 * resume movement. The position and eulerAngles fields hold the car's pose; the methods change
 * them, and Update writes them to the transform.
 */
using UnityEngine;

public class AIDriver : MonoBehaviour 
{
	/// <summary>
	/// Working copy of the transform position. The ground, boundary and movement code edit this
	/// copy, and it is written back to the transform only while the player is active.
	/// </summary>
	protected Vector3 position;
	protected Vector3 eulerAngles;
	protected float drivingSpeed;
	[SerializeField] protected float MaxSpeed;
	[SerializeField] protected float MinSpeed;
	[SerializeField] private float IncreaseSpeedDistance;
	[SerializeField] private float DecreaseSpeedDistance;
	[SerializeField] private LayerMask ObstaclesLayerMask;
	private Vector3 raycastOffset;
	private Vector3 raycastPosition;
	protected Collider myCollider;
	protected GameObject player;
	/// <summary>
	/// Set by OnStartGame; until then the speed stays at the value set on transition in.
	/// </summary>
	private bool isAdjustingSpeed;
	protected bool isPlayerActive;
	protected bool isCollisionActive;
	private bool isIncreasingSpeed;

	private float turningSpeed = 90f;

	protected virtual void Awake ()
	{
		position = transform.position;
		eulerAngles = Vector3.zero;
		// Random starting heading within 30 degrees either side of straight ahead.
		eulerAngles.y = Random.Range (-30f, 30f);
		transform.eulerAngles = eulerAngles;
		drivingSpeed = 0;
		raycastOffset = new Vector3 (0, 0.3f, 0);
		myCollider = GetComponent<Collider> ();
		player = GameObject.FindGameObjectWithTag ("Player");
	}

	private void OnEnable ()
	{
		StartGame.OnTransitionIn += OnTransitionIn;
		Player.OnStartGame += OnStartGame;
		EnergyBar.OnCrashDepleted += PlayerInactive;
		EnergyBar.OnEnergyDepleted += PlayerInactive;
		EnergyBar.OnAnotherLife += PlayerActive;
	}
	
	private void OnDisable ()
	{
		StartGame.OnTransitionIn -= OnTransitionIn;
		Player.OnStartGame -= OnStartGame;
		EnergyBar.OnCrashDepleted -= PlayerInactive;
		EnergyBar.OnEnergyDepleted -= PlayerInactive;
		EnergyBar.OnAnotherLife -= PlayerActive;
	}

	protected virtual void OnTransitionIn ()
	{
		drivingSpeed = MaxSpeed;
		isPlayerActive = true;
	}

	private void OnStartGame ()
	{
		myCollider.isTrigger = false;
		isAdjustingSpeed = true;
		isCollisionActive = true;
	}

	protected virtual void PlayerInactive ()
	{
		isPlayerActive = false;
		isCollisionActive = false;
	}

	protected virtual void PlayerActive ()
	{
		isPlayerActive = true;
		isCollisionActive = true;
	}

	private void Update ()
	{
		// Runs even while the car is not moving, so position.y and the lane limits keep being
		// applied.
		CheckGround ();

		if (isAdjustingSpeed)
			DetermineSpeed();

		if (isPlayerActive)
		{
			AvoidObstacles ();

			position+= transform.forward * drivingSpeed * Time.deltaTime;
			transform.eulerAngles = eulerAngles;
			transform.position = position;
		}

	}

	private void DetermineSpeed ()
	{
		float distance;
		// Positive when this car is ahead of the player along z.
		distance = transform.position.z - player.transform.position.z;

		// Outside the band the speed changes by 4 units per second; inside it, the speed keeps
		// drifting at 1 per second in the last direction. Example at 60 fps: far ahead, each frame
		// lowers the speed by about 0.067 until it reaches MinSpeed.
		if (distance > DecreaseSpeedDistance)
		{
			drivingSpeed-=Time.deltaTime * 4;
			isIncreasingSpeed = false;
		}
		else if (distance < IncreaseSpeedDistance)
		{
			drivingSpeed+=Time.deltaTime * 4;
			isIncreasingSpeed = true;
		}
		else if (isIncreasingSpeed)
			drivingSpeed+=Time.deltaTime * 1;
		else
			drivingSpeed-=Time.deltaTime * 1;

		drivingSpeed = Mathf.Clamp (drivingSpeed, MinSpeed, MaxSpeed);
	}
	
	private void AvoidObstacles ()
	{
		// The sign of the turn steers toward x = 0: right of centre it turns toward negative yaw,
		// left of centre toward positive yaw.
		if (position.x > 0)
			turningSpeed =-Mathf.Abs (turningSpeed);
		else
			turningSpeed =Mathf.Abs (turningSpeed);

		raycastPosition = transform.position+raycastOffset;
		Debug.DrawLine (raycastPosition, raycastPosition+(transform.forward*5), Color.red);
		RaycastHit hit;
		if (Physics.Raycast (raycastPosition, transform.forward, out hit, 10, ObstaclesLayerMask))
		{
			// When the car already points away from the turn direction, it turns back at double
			// rate.
			if (turningSpeed > 0)
			{
				if (eulerAngles.y < 0)
					eulerAngles.y += turningSpeed * Time.deltaTime * 2;
				else
					eulerAngles.y += turningSpeed * Time.deltaTime;
			}
			else
			{
				if (eulerAngles.y > 0)
					eulerAngles.y += turningSpeed * Time.deltaTime * 2;
				else
					eulerAngles.y += turningSpeed * Time.deltaTime;
			}
		}

		eulerAngles.y = Mathf.Clamp (eulerAngles.y, -80, 80);
	}

	protected void CheckGround ()
	{
		RaycastHit hit;
		// The ray starts 0.3 above the pivot and reaches 0.6 down, so it finds surfaces up to 0.3
		// below the pivot. With nothing found, the car is set to y = 0.
		if (Physics.Raycast (transform.position+raycastOffset, Vector3.down, out hit, 0.6f, ObstaclesLayerMask, QueryTriggerInteraction.Ignore))
			position.y = hit.point.y;
		else
			position.y = 0;

		CheckBoundary ();
	}

	protected virtual void CheckBoundary ()
	{
		// The limits shrink by the collider's half width. Example: an extents.x of 1 gives a limit
		// of 4.4, and the car is put back at 4.3 with a 10-degree heading toward the centre.
		if (position.x > 5.4f - myCollider.bounds.extents.x)
		{
			eulerAngles.y = -10;
			position.x = 5.3f - myCollider.bounds.extents.x;
		}
		else if (position.x < -5.4f + myCollider.bounds.extents.x)
		{
			eulerAngles.y = 10;
			position.x = -5.3f + myCollider.bounds.extents.x;
		}
	}

}
