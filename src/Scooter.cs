/*
 * Drives a pooled scooter straight ahead in physics steps. It slows when a raycast finds something
 * within 1.5 units in front. It blows apart into its child bodies when it tips over or is hit by
 * the player. A crash swaps every child renderer to a flash material for 0.1 seconds. Leaving the
 * x or y bounds deactivates it, and OnDisable then decrements ScooterSpawner's shared scooter
 * count.
 */
using System.Collections;
using UnityEngine;

public class Scooter : MonoBehaviour
{
    public delegate void DefaultAction();

    private const float maxXPosition = 12.0f;
    private const float minXPosition = -12.0f;
    private Rigidbody myRigidbody;
    private Vector3 raycastPosition;
    private float speed;
    private float maxSpeed;
    [SerializeField]private LayerMask RaycastLayerMask;
    /// <summary>
    /// Protected so subclasses can check whether the scooter has already exploded.
    /// </summary>
    protected bool crashed;
    /// <summary>
    /// True once the original materials have been put back after a crash flash.
    /// </summary>
    private bool isFlashFinished;
    private Renderer[] myRenderers;
    private Material[] myMaterials;
    [SerializeField] private Material CrashFlash;
    private Collider[] myChildColliders;
    private Rigidbody[] myChildRigidbodies;
    [SerializeField]protected AudioClip OnCrashAudioClip;
    public static event DefaultAction OnCrash;

    void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Pooled objects are reused, so all run state and physics velocity are reset on each
    /// activation. Each reuse gets a new top speed between 1 and 3.
    /// </summary>
    void OnEnable()
	{
        crashed = false;
        isFlashFinished = false;
        maxSpeed = Random.Range(1.0f, 3.0f);
        speed = maxSpeed;
        myRigidbody.isKinematic = false;
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.angularVelocity = Vector3.zero;
    }
    void OnDisable()
	{
        ScooterSpawner.DecrementNumberOfScooters();

        // Deactivating during the 0.1 second flash stops the coroutine before it restores
        // materials. This puts them back so a reused scooter does not keep the flash material.
        if (crashed && !isFlashFinished)
        {
            for (int i = 0; i < myRenderers.Length; i++)
            {
                myRenderers[i].material = myMaterials[i];
            }
            isFlashFinished = true;
        }
    }
	void FixedUpdate()
	{
        if (!crashed)
        {
            raycastPosition = transform.position;
            raycastPosition.y += 0.5f;
            Debug.DrawLine(raycastPosition, raycastPosition + transform.forward * 1.5f, Color.red);
            RaycastHit hit;
            // Acceleration and braking are both 5 times maxSpeed per second. With maxSpeed 2, that
            // is 10 units per second squared, so a full stop or full speed takes 0.2 seconds.
            if (Physics.Raycast(raycastPosition, transform.forward, out hit, 1.5f, RaycastLayerMask))
            {
                speed -= Time.deltaTime * maxSpeed * 5.0f;
            }
            else
            {
                speed += Time.deltaTime * maxSpeed * 5.0f;
            }

            speed = Mathf.Clamp(speed, 0.0f, maxSpeed);

            myRigidbody.MovePosition(transform.position + transform.forward * Time.fixedDeltaTime * speed);

            Vector3 normal = transform.up;
            // An up-vector y below 0.4 means the scooter is tilted more than about 66 degrees.
            // That explosion plays no sound and raises no OnCrash.
            if (normal.y < 0.4f)
            {
                Explode(transform.position);
            }
        }

        //disable after having passed the end of the world
        if (transform.position.x > maxXPosition)
        {
            gameObject.SetActive(false);
        }
        if (transform.position.x < minXPosition)
        {
            gameObject.SetActive(false);
        }
        if (transform.position.y < -0.2f)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Only the first collision with the player counts. Later hits on a crashed scooter are
        // ignored.
        if (crashed)
            return;

        if (collision.collider.CompareTag("Player") || collision.collider.CompareTag("PlayerBody"))
        {
            AudioManager.Instance.PlayAudioClip(OnCrashAudioClip, 1f, 0.6f);
            // The first contact point is the origin of the explosion force.
            Explode(collision.contacts[0].point);
            if (OnCrash != null)
                OnCrash();
        }
    }

    protected virtual void Explode(Vector3 explodePosition)
    {
        ExplodeAction(explodePosition);
        StartCoroutine(Flash());
    }

    protected void ExplodeAction(Vector3 explodePosition)
    {
        crashed = true;
        // Child colliders stop being triggers so the pieces collide physically.
        myChildColliders = transform.GetComponentsInChildren<Collider>(false);
        for (int i = 0; i < myChildColliders.Length; i++)
        {
            myChildColliders[i].isTrigger = false;
        }

        myChildRigidbodies = transform.GetComponentsInChildren<Rigidbody>(false);
        for (int i = 0; i < myChildRigidbodies.Length; i++)
        {
            myChildRigidbodies[i].isKinematic = false;
            // Impulse of 8 from the explosion point, radius 3 and upward modifier 3, applied to
            // every active rigidbody in the hierarchy including the root.
            myChildRigidbodies[i].AddExplosionForce(8.0f, explodePosition, 3.0f, 3.0f, ForceMode.Impulse);
        }
    }

    protected virtual IEnumerator Flash()
    {
        // Reading .material gives each renderer's own material instance. That instance is cached
        // so it can be reassigned after the flash.
        myRenderers = GetComponentsInChildren<Renderer>(false);
        myMaterials = new Material[myRenderers.Length];

        for (int i = 0; i < myRenderers.Length; i++)
        {
            myMaterials[i] = myRenderers[i].material;
            myRenderers[i].material = CrashFlash;
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < myRenderers.Length; i++)
        {
            myRenderers[i].material = myMaterials[i];
        }

        isFlashFinished = true;
    }
}
