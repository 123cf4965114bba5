/*
 * A Player variant that speeds up while driving, up to a top speed. Each time it passes a forward
 * distance mark, it plays a sound and places a pooled heart just above itself.
 */
using UnityEngine;

public class CrazyCyclist : Player
{
    [SerializeField] private float maxTopSpeed = 18f;
    [SerializeField] private AudioClip HeartAudioClip;
    /// <summary>
    /// The Z position that triggers the next heart. It grows by nextHeartDistance after each one,
    /// so hearts come at 15.6, 46.8, 78 and so on, even when the pool is empty.
    /// </summary>
    private float distanceToHeart = 15.6f;
    private float nextHeartDistance = 31.2f;

    public float DrivingSpeedValue
    {
        get { return DrivingSpeed; }
    }

    protected override void Update()
    {
        base.Update();
        if (isOutOfEnergy)
        {
            return;
        }
        if (isDriving)
        {
            // Speed gains 0.1 per second until it is clamped at maxTopSpeed.
            DrivingSpeed += Time.deltaTime * 0.1f;
            if (DrivingSpeed > maxTopSpeed)
            {
                DrivingSpeed = maxTopSpeed;
            }
            if (transform.position.z >= distanceToHeart)
            {
                AudioManager.Instance.PlayAudioClip(HeartAudioClip, 1f, 0.6f);
                GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject();
                if (heart != null)
                {
                    heart.transform.position = transform.position + transform.up;
                    heart.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                    heart.SetActive(true);
                }
                distanceToHeart += nextHeartDistance;
                nextHeartDistance = 31.2f;
            }
        }
    }
}
