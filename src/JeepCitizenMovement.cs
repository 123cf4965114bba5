/*
 * Adds a second way to crash: a hit from an object tagged RavenousRex knocks the citizen away,
 * flashes it, deactivates it and raises the static OnRexEat event instead of OnCrash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JeepCitizenMovement : CitizenMovement {

    public delegate void DefaultAction ();
    public static event DefaultAction OnRexEat;

    protected override void Explode (Collider other) {
        base.Explode (other);

        // A Player hit has already set crashed inside base.Explode, so this branch runs only for a
        // RavenousRex collider on a citizen that has not crashed.
        if (other.CompareTag ("RavenousRex") && !crashed) {
            crashed = true;

            AudioManager.Instance.PlayAudioClip (OnCrashAudioClip, 1F, 0.6F);

            myRigidBody.isKinematic = false;
            myRigidBody.AddExplosionForce (10, other.transform.position, 10F, 3F, ForceMode.Impulse);

            StartCoroutine (RexEat ());

            if (OnRexEat != null) {
                OnRexEat ();
            }
        }
    }

    protected IEnumerator RexEat () {
        yield return StartCoroutine (Flash ());

        gameObject.SetActive (false);
    }

}
