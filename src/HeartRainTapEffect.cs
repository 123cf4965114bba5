/*
 * Floating "tap" text that rises two units per second, fades out over one second and then destroys
 * itself.
 */
using TMPro;
using UnityEngine;

public class HeartRainTapEffect : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro myTextMesh;

    private float timer;
    private Vector3 position;
    private Color currentColor;

    private void Awake()
    {
        timer             = 0f;
        position          = transform.position;
        currentColor      = myTextMesh.color;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        position.y                += Time.deltaTime * 2;
        transform.position = position;

        // Lerp clamps timer to 1, so alpha falls straight from 1 to 0; at 0.5 seconds it is 0.5.
        currentColor.a   = Mathf.Lerp(1f, 0f, timer);
        myTextMesh.color = currentColor;

        if (timer > 1f) Destroy(gameObject);
    }
}
