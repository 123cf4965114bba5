/*
 * Drives a pooled pedestrian or vehicle rigidbody forward each physics step, slowing and turning
 * while a raycast finds something ahead, and crashes it when it collides with an object tagged
 * Player or PlayerBody. Awake caches components once, and OnEnable resets the per-spawn state so
 * that a reused object starts fresh. A crash sets the crashed flag, plays audio, hands the body to
 * physics, starts the material flash coroutine and raises the static OnCrash event, which all
 * instances share. Subclasses override Explode, Flash, OnEnable and FixedUpdate to change what
 * follows a crash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CitizenMovement : MonoBehaviour {
    protected Rigidbody myRigidBody;

    float speed;
    float maxSpeed;

    protected Vector3 raycastPosition;

    [SerializeField]
    protected LayerMask RaycastLayerMask;

    protected int rotationDirection;

    /// <summary>
    /// Once true, FixedUpdate stops steering and Explode ignores further hits until OnEnable clears
    /// it.
    /// </summary>
    protected bool crashed;

    /// <summary>
    /// Marks that the original materials are back in place, so OnDisable restores them only when
    /// deactivation cut the flash short.
    /// </summary>
    bool isFlashFinished;
    bool startsKinematic;

    Renderer[] myRenderers;
    Material[] myMaterials;
    [SerializeField]
    Material CrashFlash;

    [SerializeField]
    protected AudioClip OnCrashAudioClip;

    public delegate void DefaultAction ();
    public static event DefaultAction OnCrash;

    private void Awake () {
        myRigidBody = GetComponent<Rigidbody> ();
        // Remembered so each respawn restores the prefab's kinematic setting after a crash turned
        // it off.
        startsKinematic = myRigidBody.isKinematic;
        myRenderers = GetComponentsInChildren<Renderer> ();
        // Sized once to match the renderers; Flash fills it with their current materials.
        myMaterials = new Material[myRenderers.Length];
    }

    protected virtual void OnEnable () {
        crashed = false;
        isFlashFinished = false;
        myRigidBody.isKinematic = startsKinematic;
        myRigidBody.velocity = Vector3.zero;
        myRigidBody.angularVelocity = Vector3.zero;
        // Each spawn gets a speed between 0.5 and 1.0 and a turn direction of -1 or 1, since the
        // int Range(0, 2) yields only 0 or 1.
        maxSpeed = Random.Range (0.5F, 1.0F);
        speed = maxSpeed;
        rotationDirection = Random.Range (0, 2) == 0 ? -1 : 1;
    }

    protected virtual void OnDisable () {
        // Deactivating the object during the 0.1 second flash stops the coroutine, so the saved
        // materials are put back here instead.
        if (crashed && !isFlashFinished) {
            for (int i = 0; i < myRenderers.Length; i++) {
            myRenderers[i].material = myMaterials[i];
            }

            isFlashFinished = true;
        }
    }

    //From Street Block Detection
    protected virtual void FixedUpdate () {
        // Fallen below the street surface: the object is taken out of play.
        if (transform.position.y < -0.1f) {
            gameObject.SetActive (false);
            return;
        }

        if (crashed) return;

        raycastPosition = transform.position;
        raycastPosition.y += 0.25f;

        Debug.DrawLine (raycastPosition, raycastPosition + transform.forward * 3, Color.red);

        RaycastHit hit;

        if (Physics.Raycast (raycastPosition, transform.forward, out hit, 3, RaycastLayerMask, QueryTriggerInteraction.Ignore)) {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, so speed falls by 2 *
            // maxSpeed per second and reaches zero in half a second for any maxSpeed; e.g.
            // maxSpeed 0.8 with a 0.02 step loses 0.032 per step, about 25 steps. Meanwhile it
            // turns one degree per step.
            speed -= (Time.deltaTime * maxSpeed * 2);
            transform.Rotate (0, rotationDirection * 1, 0);
        } else {
            // With the path clear, full speed returns at once instead of ramping up.
            speed = maxSpeed;
        }

        speed = Mathf.Clamp (speed, 0, maxSpeed);

        myRigidBody.MovePosition (transform.position + transform.forward * speed * Time.fixedDeltaTime);
    }

    private void OnCollisionEnter (Collision collision) {
        Explode (collision.collider);
    }

    protected virtual void Explode (Collider other) {
        if (crashed) return;

        if (other.CompareTag ("Player") || other.CompareTag("PlayerBody")) {
            crashed = true;

            AudioManager.Instance.PlayAudioClip (OnCrashAudioClip, 1F, 0.6F);

            myRigidBody.isKinematic = false;
            myRigidBody.AddExplosionForce (10, other.transform.position, 10F, 3F, ForceMode.Impulse);

            StartCoroutine (Flash ());

            OnCitizenCrash ();
        }
    }

    protected void OnCitizenCrash () {
        if (OnCrash != null) {
            OnCrash ();
        }
    }

    /// <summary>
    /// Swaps every renderer to CrashFlash for 0.1 seconds, then restores the saved materials;
    /// subclasses wait on it with yield return before acting.
    /// </summary>
    protected virtual IEnumerator Flash () {
        for (int i = 0; i < myRenderers.Length; i++) {
            myMaterials[i] = myRenderers[i].material;
            myRenderers[i].material = CrashFlash;
        }

        yield return new WaitForSeconds (0.1f);

        for (int i = 0; i < myRenderers.Length; i++) {
            myRenderers[i].material = myMaterials[i];
        }

        isFlashFinished = true;
    }
}
