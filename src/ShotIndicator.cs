/*
 * Each frame, casts a ray from the mouse into layer 12, counting triggers, up to 200 units. On a
 * hit it puts the indicator 1.2 units from its parent toward the hit point, facing back toward the
 * parent, and stretches Body along z by the distance.
 */
using UnityEngine;

public class ShotIndicator : MonoBehaviour
{
    [SerializeField]
    GameObject Body;

    /// <summary>
    /// Only layer 12 is hit.
    /// </summary>
    LayerMask touchMask = 1 << 12;

    void Update()
    {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 200, touchMask, QueryTriggerInteraction.Collide))
            {
                Vector3 offset = hit.point - transform.parent.position;
                transform.position = transform.parent.position + offset.normalized * 1.2f;
                transform.rotation = Quaternion.LookRotation(-offset, Vector3.up);

                // An offset of 3 units gives 30 - 12 = 18; offsets under 1.2 give 0, and the clamp
                // stops at 200 from 21.2 units.
                float distance = Mathf.Clamp(Mathf.Abs(offset.magnitude * 10) - 12, 0, 200);

                Vector3 distanceScale = Vector3.one;
                distanceScale.z = distance;

                Body.transform.localScale = distanceScale;
            }
    }

}
