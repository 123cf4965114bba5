/*
 * Once the player is wrecked, LateUpdate resets this object's world rotation to identity every
 * frame from then on, because nothing here clears the flag.
 */
using UnityEngine;

public class Accessories : MonoBehaviour
{
    private bool isPlayerWrecked;

    private void OnEnable()
    {
        Player.OnWreckPlayer += DisableAccessories;
    }

    private void OnDisable()
    {
        Player.OnWreckPlayer -= DisableAccessories;
    }

    private void DisableAccessories()
    {
        isPlayerWrecked = true;
    }

    private void LateUpdate()
    {
        if (isPlayerWrecked)
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
