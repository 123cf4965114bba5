/*
 * Lets the player launch this rigidbody by pressing on the player layer and releasing on a drag
 * surface. A press that hits the player spawns an aim indicator and starts a drag. On release, a
 * ray against the drag-surface layer finds a point, and an impulse is applied pointing from that
 * point toward the object tagged Player. Touch and mouse follow the same path. Every frame, time
 * scale is tied to the body's speed, so slow flight plays in slow motion.
 */
using UnityEngine;

public class PlayerFling : MonoBehaviour
{
    private Rigidbody myRigidbody;
    private GameObject player;

    [SerializeField]
    private GameObject ShotIndicator;

    private GameObject currentShotIndicator;
    /// <summary>
    /// True between a press on the player and its release; both input paths check it, so a release
    /// with no press applies no force.
    /// </summary>
    private bool isDragonDraggin;
    /// <summary>
    /// Holds the finger that started the drag, so its release can be detected.
    /// </summary>
    private Touch currentTouch;

    private LayerMask playerMask = 1 << 11; //Raycast against player gameobject layer
    private LayerMask touchMask = 1 << 12; //Raycast agianst dragOnScreen collider layer

    void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        TouchInput();
        MouseInput();

        // Time scale is squared speed times 0.1, kept between 0.05 and 1. A speed of 2 gives 0.4,
        // any speed above about 3.16 runs at full rate, and a resting body runs at 0.05.
        Time.timeScale = Mathf.Clamp(myRigidbody.velocity.sqrMagnitude * 0.1f, 0.05f, 1f);
    }

    void TouchInput()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);

                if (Physics.Raycast(ray, out hit, 200f, playerMask))
                {
                    InitiateShotIndicator();
                    // The Touch struct is stored as a value, so it is read again each frame by its
                    // finger below.
                    currentTouch = Input.touches[i];
                }
            }
            else if (Input.touches[i].fingerId == currentTouch.fingerId)
            {
                currentTouch = Input.touches[i];
            }
        }

        if (isDragonDraggin)
        {
            if (currentTouch.phase == TouchPhase.Ended)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(currentTouch.position);

                // Trigger colliders are included so that the release surface can be a trigger.
                if (Physics.Raycast(ray, out hit, 200f, touchMask, QueryTriggerInteraction.Collide))
                {
                    Vector3 touchPosition = hit.point;
                    // The shot points from the release point to the player, opposite the drag.
                    // With the player at the origin and a release at (0, 0, -3), the impulse is
                    // (0, 0, 30).
                    Vector3 shotVelocity = player.transform.position - touchPosition;
                    myRigidbody.AddForce(shotVelocity * 10f, ForceMode.Impulse);
                }

                Destroy(currentShotIndicator);
                isDragonDraggin = false;
            }
        }
    }

    void MouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 200f, playerMask))
            {
                InitiateShotIndicator();
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (isDragonDraggin)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit, 200f, touchMask, QueryTriggerInteraction.Collide))
                {
                    Vector3 touchPosition = hit.point;
                    Vector3 shotVelocity = player.transform.position - touchPosition;
                    myRigidbody.AddForce(shotVelocity * 10f, ForceMode.Impulse);
                }

                // The indicator is removed and the drag ends even when the release misses the
                // surface; in that case no force is applied.
                Destroy(currentShotIndicator);
                isDragonDraggin = false;
            }
        }
    }

    void InitiateShotIndicator()
    {
        isDragonDraggin = true;
        // A touch that also raises mouse events starts here twice; only one indicator stays.
        Destroy(currentShotIndicator);
        currentShotIndicator = Instantiate(ShotIndicator);
        // Parented to this object so it travels with it.
        currentShotIndicator.transform.parent = transform;
    }
}
