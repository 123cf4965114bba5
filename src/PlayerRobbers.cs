/*
 * Adds hearts and a police chase to the base player. Update plays a sound and places a pooled
 * heart above the player each time z passes the next mark, with marks every 31.2 units.
 * FixedUpdate checks whether the body collider's bounds overlap the police collider; on a hit it
 * flashes the renderers for 0.1 s, plays a sound, moves the player 1.5 units forward and raises
 * OnPoliceHit.
 */
using UnityEngine;
using System.Collections;

public class PlayerRobbers : Player
{
    [SerializeField]
    Collider PoliceCollider;

    [SerializeField]
    Renderer[] myRenderers;

    Material[] myMaterials;
    bool isFlashing = false;

    [SerializeField]
    Material CrashFlash;

    [SerializeField]
    AudioClip HeartAudioClip;

    /// <summary>
    /// The first heart comes at z 15.6 and the next ones at 46.8, 78 and so on.
    /// </summary>
    float distanceToHeart = 15.6f;
    float nextHeartDistance = 31.2f;

    protected override void Update ()
    {
        base.Update();

        // The mark moves on one step per frame, so a frame that passes several marks yields its
        // extra hearts over the frames that follow.
        if (transform.position.z >= distanceToHeart)
        {
            AudioManager.Instance.PlayAudioClip(HeartAudioClip, 1, 0.6f);

            GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject();

            // An empty pool only skips the heart; the sound still plays and the mark still moves
            // on.
            if (heart != null)
            {
                heart.transform.position = transform.position + transform.up;
                heart.transform.rotation = Quaternion.Euler(0, 90, 0);
                heart.SetActive(true);
            }

            distanceToHeart += nextHeartDistance;
        }
    }

    void FixedUpdate()
    {
        if (isOutOfEnergy || isInvincible)
            return;

        // The isFlashing check limits a lasting overlap to at most one hit per 0.1 s flash.
        if (mainBodyCollider.bounds.Intersects(PoliceCollider.bounds) && !isFlashing)
        {
            StartCoroutine(Flash());
            AudioManager.Instance.PlayAudioClip(OnHitBoundaryAudioClip, 1, 0.6f);

            position += transform.forward * 1.5f;

            if(OnPoliceHit != null)
            {
                OnPoliceHit();
            }
        }
    }

    IEnumerator Flash ()
    {
        isFlashing = true;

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

        isFlashing = false;
    }

    public delegate void DefaultAction();
    
    public static event DefaultAction OnPoliceHit;
}
