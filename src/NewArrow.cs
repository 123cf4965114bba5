/*
 * Bobs the object diagonally on its local X and Y. Because a sine step is added to the position
 * every physics step rather than set, the result is a bounded back-and-forth drift near the start
 * point.
 */
using UnityEngine;

public class NewArrow : MonoBehaviour
{
    private Vector3 localPosition;
    private float timer;

    private void Start()
    {
        localPosition = transform.localPosition;
        timer = 0f;
    }

    private void FixedUpdate()
    {
        timer += Time.fixedDeltaTime * 10f;
        localPosition.x += Mathf.Sin(timer) * 0.02f;
        localPosition.y += Mathf.Sin(timer) * 0.02f;
        transform.localPosition = localPosition;
    }
}
