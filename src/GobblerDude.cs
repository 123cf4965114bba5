/*
 * While its rigidbody is kinematic, sways the local yaw between -45 and 45 degrees, one full cycle
 * about every 3.14 seconds. The X and Z angles captured at Start are kept.
 */
using UnityEngine;

public class GobblerDude : MonoBehaviour
{
    private Rigidbody myRigidbody;
    private Vector3 localEulerAngles;
    private float timer;

    private void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
        localEulerAngles = transform.localEulerAngles;
    }

    private void FixedUpdate()
    {
        if (myRigidbody.isKinematic)
        {
            timer += Time.fixedDeltaTime * 2f;
            localEulerAngles.y = Mathf.Sin(timer) * 45f;
            transform.localEulerAngles = localEulerAngles;
        }
    }
}
