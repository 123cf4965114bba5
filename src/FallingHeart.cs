/*
 * A tappable heart that spins randomly from the start, removes itself after five seconds if
 * untouched, and on HeartTap leaves a tap effect behind, adds one heart to TotalHearts and
 * destroys itself.
 */
using UnityEngine;

public class FallingHeart : MonoBehaviour
{
    private Rigidbody myRigidbody;

    [SerializeField]
    private GameObject HeartRainTapEffect;

    private void Awake()
    {
        myRigidbody = GetComponent<Rigidbody>();
        // Each axis gets its own random torque in [-5, 5], applied once, so every heart tumbles
        // differently.
        myRigidbody.AddRelativeTorque(Random.Range(-5f, 5f),
                                      Random.Range(-5f, 5f),
                                      Random.Range(-5f, 5f));

        Destroy(gameObject, 5f);
    }

    /// <summary>
    /// Reached through SendMessage from MenuInput while its message is HeartTap.
    /// </summary>
    private void HeartTap()
    {
        var heartRainTapEffect =
            Instantiate(HeartRainTapEffect,
                        transform.position,
                        Quaternion.identity);

        heartRainTapEffect.transform.parent    = transform.parent;
        heartRainTapEffect.transform.localRotation = Quaternion.identity;

        TotalHearts.Instance.AddMoreHearts(1);

        Destroy(gameObject);
    }
}
