/*
 * Moves this object to a set local position when it wakes.
 */
using UnityEngine;

public class AndroidMenuButtonReadjustment : MonoBehaviour
{
    [SerializeField]private Vector3 NewLocalPosition;

    private void Awake() {
        transform.localPosition = NewLocalPosition;
    }
}
