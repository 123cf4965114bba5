/*
 * A hopping citizen that does not move with MovePosition; the only motion comes from Jump, which
 * Start schedules at 0.5 seconds and then every 1.5 seconds. Each physics step it either turns
 * toward the Player-tagged object while chasing, or turns one degree when a 3 unit raycast ahead
 * hits the mask. A crash flashes it and raises OnCrash but applies no explosion force. Each enable
 * gives it a random mesh.
 */
using UnityEngine;

public class Jiangshi : CitizenMovement {

    [SerializeField]
    bool isChasingPlayer;

    [SerializeField]
    float jumpSpeed = 2F;

    [SerializeField]
    float forwardSpeed = 0.5F;

    [SerializeField]
    float rotationSpeed;

    [SerializeField]
    Mesh[] RandomJiangshiMeshes;

    Transform target;
    Vector3 direction;
    Quaternion lookRotation;

    protected override void OnEnable () {
        base.OnEnable ();
        // RandomJiangshiMeshes must not be empty; the int Range excludes its upper bound, so any
        // index from 0 to Length - 1 can be picked.
        GetComponent<MeshFilter> ().mesh = RandomJiangshiMeshes[Random.Range (0, RandomJiangshiMeshes.Length)];
        myRigidBody.velocity = Vector3.zero;
    }

    private void Start () {
        if (isChasingPlayer) {
            // Chasing needs an object tagged Player to exist when Start runs.
            target = GameObject.FindGameObjectWithTag ("Player").transform;
        }

        InvokeRepeating ("Jump", 0.5F, 1.5F);
    }

    protected override void FixedUpdate () {
        if (transform.position.y < -0.1f) {
            gameObject.SetActive (false);
            return;
        }

        if (isChasingPlayer && target != null) {
            direction = (target.position - transform.position).normalized;
            lookRotation = Quaternion.LookRotation (direction);
            // The Slerp factor is fixedDeltaTime * rotationSpeed; e.g. rotationSpeed 5 with a 0.02
            // step turns through a tenth of the remaining angle each step.
            myRigidBody.rotation = Quaternion.Slerp (transform.rotation, lookRotation, Time.fixedDeltaTime * rotationSpeed);
        } else {
            raycastPosition = transform.position;
            raycastPosition.y += 0.25f;

            Debug.DrawLine (raycastPosition, raycastPosition + transform.forward * 3, Color.red);

            RaycastHit hit;

            if (Physics.Raycast (raycastPosition, transform.forward, out hit, 3, RaycastLayerMask, QueryTriggerInteraction.Ignore)) {
                transform.Rotate (0, rotationDirection * 1, 0);
            }
        }
    }

    protected override void Explode (Collider other) {
        if (crashed) return;

        if (other.CompareTag ("Player") || other.CompareTag("PlayerBody")) {
            crashed = true;

            AudioManager.Instance.PlayAudioClip (OnCrashAudioClip, 1F, 0.6F);

            myRigidBody.isKinematic = false;

            StartCoroutine (Flash ());

            OnCitizenCrash ();
        }
    }

    private void Jump () {
        // jumpSpeed upward and forwardSpeed along the current facing are added to whatever
        // velocity the body already has.
        myRigidBody.velocity += Vector3.up * jumpSpeed;
        myRigidBody.velocity += transform.forward * forwardSpeed;
    }
}
