/*
 * A destination citizen that, when animated, parents itself to the object tagged Stretcher. When a
 * delivery finishes, it detaches, sets its scale to 0.75 and disables itself.
 */
using UnityEngine;


public class CitizenAmbulance : CitizenDestination
{
	GameObject stretcher;
	bool isOnStretcher;
	Vector3 localScale;

	//---------------------------

	protected override void OnEnable ()
	{
		base.OnEnable();

		Player.OnFinishedDelivery += DisableCitizen;
	}

	protected override void OnDisable ()
	{
		base.OnDisable();

		Player.OnFinishedDelivery -= DisableCitizen;
	}	

	//---------------------------
	
	void Awake ()
	{
		stretcher = GameObject.FindGameObjectWithTag("Stretcher");
		localScale = new Vector3(0.75f, 0.75f, 0.75f);
	}

	//---------------------------

	protected override void Animate ()
	{
		transform.parent = stretcher.transform;
		isOnStretcher = true;
	}

	void DisableCitizen ()
	{
		// Only a citizen placed on the stretcher reacts, since every enabled one subscribes to the
		// event.
		if(isOnStretcher)
		{
			transform.parent = null;
			isOnStretcher = false;
			transform.localScale = localScale;
			gameObject.SetActive(false);
		}
	}
}
