/*
 * A Scooter that, on colliding with an object tagged RavenousRex while not crashed, plays the
 * crash sound, calls ExplodeAction at the first contact point, flashes, deactivates and raises the
 * static OnRexEat event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JeepScooter : Scooter {

    public delegate void DefaultAction ();
    public static event DefaultAction OnRexEat;

    protected override void OnCollisionEnter (Collision collision) {
        base.OnCollisionEnter (collision);

        if (collision.collider.CompareTag ("RavenousRex") && !crashed) {
            AudioManager.Instance.PlayAudioClip (OnCrashAudioClip, 1F, 0.6F);

            ExplodeRex (collision.contacts[0].point);

            if (OnRexEat != null) {
                OnRexEat ();
            }
        }
    }

    private void ExplodeRex (Vector3 explodePosition) {
        ExplodeAction (explodePosition);

        StartCoroutine (RexEat ());
    }

    /// <summary>
    /// The object is deactivated only after the Flash coroutine has finished.
    /// </summary>
    protected IEnumerator RexEat () {
        yield return StartCoroutine (Flash ());

        gameObject.SetActive (false);
    }
}
