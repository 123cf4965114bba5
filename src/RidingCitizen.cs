/*
 * When the citizen is disabled, for example on return to its pool, its body is stopped and made
 * kinematic and its box collider becomes a trigger, so it comes back out inert.
 */
using UnityEngine;

public class RidingCitizen : MonoBehaviour
{
	private Rigidbody myRigidbody;
	private BoxCollider myBoxCollider;

	void Awake ()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myBoxCollider = GetComponent<BoxCollider>();
	}

	void OnDisable ()
	{
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		myRigidbody.isKinematic = true;
		myBoxCollider.isTrigger = true;
	}
}
