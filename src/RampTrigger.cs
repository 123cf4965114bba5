/*
 * While a Player-tagged collider stays in the trigger, its SlickSkater's rotation is reset around
 * this trigger's x, and entering plays the Hit sound once.
 */
using UnityEngine;

public class RampTrigger : MonoBehaviour
{
    [SerializeField]
    AudioClip Hit;

    void OnTriggerStay (Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Runs every physics step of the overlap, so the yaw is set again for as long as the
            // player stays inside.
            other.GetComponent<SlickSkater>().ResetRotation(transform.position.x);
        }
    }

    void OnTriggerEnter (Collider other)
    {
        if(other.CompareTag("Player"))
        {
            AudioManager.Instance.PlayAudioClip(Hit, 1, 0.6f);
        }
    }
}
