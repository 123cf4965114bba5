/*
 * After StartGame.OnTransitionIn, drives this object backward along its own facing at 6 units per
 * second until its world z reaches -9.
 */
using UnityEngine;
using System.Collections;

public class ParanoidPatientAmbulance : MonoBehaviour
{
    void OnEnable()
    {
        StartGame.OnTransitionIn += TransitionIn;
    }

    void OnDisable()
    {
        StartGame.OnTransitionIn -= TransitionIn;
    }

    void TransitionIn()
    {
        StartCoroutine(TransitionInRoutine());
    }

    IEnumerator TransitionInRoutine()
    {
        // The check uses world z, not distance travelled, so an object starting at or beyond -9
        // does not move.
        while (transform.position.z < -9f)
        {
            transform.position += -transform.forward * Time.deltaTime * 6f;
            yield return null;
        }
    }
}
