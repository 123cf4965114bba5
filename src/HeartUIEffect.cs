/*
 * Text that grows from its starting scale toward DestinationScale while fading, and destroys
 * itself after one second.
 */
using TMPro;
using UnityEngine;

public class HeartUIEffect : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro myTextMesh;

    private float     timer;
    private Vector3   localScale;
    private Color     currentColor;
    public  Vector3   DestinationScale;

    private void Awake()
    {
        timer        = 0f;
        localScale   = transform.localScale;
        currentColor = myTextMesh.color;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        // DestinationScale is reached when timer hits 1.
        transform.localScale = Vector3.Lerp(localScale, DestinationScale, timer);

        // The start value is the already-faded alpha, so the fade outruns a straight line: alpha 1
        // at timer 0.5 gives 0.5, and at 0.6 it gives 0.2.
        currentColor.a   = Mathf.Lerp(currentColor.a, 0f, timer);
        myTextMesh.color = currentColor;

        if (timer > 1f) Destroy(gameObject);
    }
}
