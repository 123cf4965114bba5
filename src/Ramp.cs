/*
 * Deactivates the ramp once the main camera's z is more than 20 units past the ramp's z.
 */
using UnityEngine;

public class Ramp : MonoBehaviour
{
    const float screenDistance = 20;

    void Update ()
    {
        Vector3 position = Camera.main.transform.position;

        if (position.z > transform.position.z + (screenDistance))
        {
            gameObject.SetActive(false);
        }
    }
}
