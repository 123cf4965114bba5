/*
 * Pins the rigidbody's center of mass to its local origin instead of the collider-derived one.
 */
using UnityEngine;

public class StreetLight : MonoBehaviour {

    Rigidbody myRigidbody;

    void Awake () {
        myRigidbody = GetComponent<Rigidbody> ();
        myRigidbody.centerOfMass = Vector3.zero;
    }
}
