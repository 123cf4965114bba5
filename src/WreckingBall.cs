/*
 * Each frame, caps the rigidbody speed at 10 and keeps the ball inside x between -5.5 and 5.5
 * minus its sphere extents.
 */
using UnityEngine;

public class WreckingBall : MonoBehaviour
{
    Rigidbody myRigidbody;
    Collider mySphereCollider;

    Vector3 position;

    void Awake ()
    {
        myRigidbody = GetComponent<Rigidbody>();
        mySphereCollider = GetComponent<SphereCollider>();
    }

    void Update ()
    {
        Vector3 velocity = myRigidbody.velocity;
        if(velocity.magnitude > 10)
        {
            // Rescaling the normalized vector keeps the direction and only trims the speed.
            myRigidbody.velocity = myRigidbody.velocity.normalized * 10;
        }

        CheckBoundary();
        
    }

    void CheckBoundary()
    {
        position = transform.position;
        if (position.x > 5.5f - mySphereCollider.bounds.extents.x)
        {
            // With extents of 0.5, any x above 5.0 is moved to 4.9; the 0.1 gap keeps the next
            // frame's check from firing again.
            position.x = 5.4f - mySphereCollider.bounds.extents.x;
        }
        else if (position.x < -5.5f + mySphereCollider.bounds.extents.x)
        {
            position.x = -5.4f + mySphereCollider.bounds.extents.x;
        }

        transform.position = position;
    }
}
