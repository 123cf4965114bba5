/*
 * Moves the object toward a target each frame. While chasing, it turns toward the target; after
 * the player-wreck event it looks at the target's parent instead. Its speed grows with the squared
 * distance from its own position, so 3 units away gives 9 units per second along its facing.
 */
using UnityEngine;


public class ChasingGhost : MonoBehaviour
{
	const float rotationSpeed = 10f;

	[SerializeField] Transform target;

	float timer;
	Vector3 position;
    Vector3 direction;
	Quaternion lookRotation;
	Vector3 difference;
	
	bool isChasingPlayer = true;
	
	//---------------------------
	
	void OnEnable ()
	{
		Player.OnWreckPlayer += OnGameOver;
	}

	void OnDisable ()
	{
		Player.OnWreckPlayer -= OnGameOver;
	}

	//---------------------------

	void Start ()
	{
		position = transform.position;
	}

	//---------------------------

	void OnGameOver ()
	{
		isChasingPlayer = false;
	}
	
	void Update ()
	{
		if(isChasingPlayer)
		{
			// difference is measured from the tracked position, while the facing direction uses
			// transform.position.
			difference = target.position - position;
			direction = (target.position - transform.position).normalized;
			lookRotation = Quaternion.LookRotation(direction);
			// The turn rate uses the frame time, so it does not follow the frame rate.
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
		}
		else
		{
			difference = (target.parent.position - position);
			transform.LookAt(target.parent.position);
		}

		position += transform.forward * Time.deltaTime * (difference.sqrMagnitude);
		position.y += Mathf.Sin(timer) * 0.02f; 
		transform.position = position;
	}
}
