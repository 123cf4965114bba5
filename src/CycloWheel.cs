/*
 * Turns this wheel about its local X axis only while driving. Driving begins on the start
 * transition or a finished delivery and ends when a destination is reached. A crash depletion
 * winds the speed down to zero, and nothing in this class raises it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CycloWheel : MonoBehaviour
{
    [SerializeField] private float rotationSpeed;
    private bool isDriving;

    private void OnEnable()
    {
        StartGame.OnTransitionIn += StartRotating;
        DestinationBox.OnDestinationReached += StopRotating;
        Player.OnFinishedDelivery += StartRotating;
        EnergyBar.OnCrashDepleted += SlowRotation;
    }

    private void OnDisable()
    {
        StartGame.OnTransitionIn -= StartRotating;
        DestinationBox.OnDestinationReached -= StopRotating;
        Player.OnFinishedDelivery -= StartRotating;
        EnergyBar.OnCrashDepleted -= SlowRotation;
    }

    private void StartRotating()
    {
        isDriving = true;
    }

    /// <summary>
    /// The reached position is not used; the parameter only matches the event's signature.
    /// </summary>
    private void StopRotating(Vector3 place)
    {
        isDriving = false;
    }

    private void SlowRotation()
    {
        StartCoroutine(SlowRotationRoutine());
    }

    IEnumerator SlowRotationRoutine()
    {
        while (rotationSpeed > 0)
        {
            // This loses 5 per second, then the speed is set to exactly zero once it is no longer
            // positive.
            rotationSpeed -= Time.deltaTime * 5f;
            yield return null;
        }
        rotationSpeed = 0f;
    }

    private void Update()
    {
        if (isDriving)
        {
            transform.Rotate(Time.deltaTime * rotationSpeed, 0f, 0f);
        }
    }
}
