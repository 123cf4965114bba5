/*
 * Skater player with its own ground check. A ray cast 0.4 units down decides the case: a
 * Jump-tagged surface gives a jump and a random trick, other ground snaps height and pitch to it,
 * and no ground applies gravity and eases the pitch back to level. Vertical speed then moves the
 * height, and CheckBoundary runs. ResetAnimation clears the trick and emits a heart along with
 * OnTrickPerformed, and ResetRotation sets a fixed yaw away from a given x.
 */
using UnityEngine;

public class SlickSkater : Player
{
    [SerializeField]
    AudioClip DeliveryAudioClip;

    /// <summary>
    /// Vertical speed, applied doubled to position.y each frame.
    /// </summary>
    float vSpeed;

    float gravity = 9.8f;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public delegate void DefaultAction();

    public static event DefaultAction OnJump;
    public static event DefaultAction OnTrickPerformed;

    protected override void CheckGround ()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + raycastOffset, Vector3.down, out hit, 0.4f, GroundLayerMask, QueryTriggerInteraction.Ignore))
        {
            if (hit.collider.CompareTag("Jump"))
            {
                // Requiring vSpeed <= 0 stops the jump from retriggering while still rising over
                // the jump surface.
                if (vSpeed <= 0)
                {
                    AudioManager.Instance.PlayAudioClip(DeliveryAudioClip, 1, 0.6f);

                    vSpeed = 3;
                    // Random.Range with ints leaves out the maximum, so tricks run from 1 to 6.
                    myAnimator.SetInteger("Trick", Random.Range(1, 7));

                    if(OnJump != null)
                    {
                        OnJump();
                    }
                }
            }
            else
            {
                rotation.x = hit.transform.localEulerAngles.x;
                // Local Euler angles come in 0 to 360, so 350 becomes -10 to give a signed pitch.
                if (rotation.x > 180)
                {
                    rotation.x -= 360;
                }

                position.y = hit.point.y;

                vSpeed = 0;
            }
        }
        else
        {
            vSpeed -= gravity * Time.deltaTime;
            if (rotation.x != 0)
                rotation.x += (0 - rotation.x) * Time.deltaTime * 3;
        }

        // A jump's vSpeed of 3 rises at 6 units per second, and gravity of 9.8 brings it to zero
        // after about 0.31 s.
        position.y += vSpeed * Time.deltaTime * 2;

        CheckBoundary();
    }

    void ResetAnimation()
    {
        myAnimator.SetInteger("Trick", 0);

        EmitHeart();
    }
    void EmitHeart()
    {
        GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject();

        // An empty pool only skips the heart; OnTrickPerformed is still raised.
        if (heart != null)
        {
            heart.transform.position = transform.position + transform.up;
            heart.transform.rotation = Quaternion.Euler(0, 90, 0);
            heart.SetActive(true);
        }

        if(OnTrickPerformed != null)
        {
            OnTrickPerformed();
        }
    }

    public void ResetRotation (float x)
    {
        rotation = Vector3.zero;

        // A player left of x gets yaw -20 and one at or right of x gets +20, with pitch and roll
        // cleared.
        if (transform.position.x < x)
        {
            rotation.y = -20;
        }
        else
        {
            rotation.y = 20;
        }
    }

    protected override void WreckPlayer()
    {
        // Physics, colliders and the animator are removed before the base wreck runs.
        Destroy(myRigidbody);
        for (int i = 0; i < myColliders.Length; i++)
        {
            Destroy(myColliders[i]);
        }

        Destroy(myAnimator);

        base.WreckPlayer();


    }
}
