/*
 * Spins this part about its local X axis every frame, at a rate equal to its own speed times the
 * parent cyclist's driving speed. After a crash depletion, the part's own speed winds down to
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BicyclePartRotate : MonoBehaviour
{
    private CrazyCyclist crazyCyclst;
    [SerializeField] private float rotationSpeed;

    private void Awake()
    {
        // A CrazyCyclist must sit on the direct parent, because Update reads its speed every
        // frame.
        crazyCyclst = transform.parent.GetComponent<CrazyCyclist>();
    }

    private void OnEnable()
    {
        EnergyBar.OnCrashDepleted += SlowRotation;
    }

    private void OnDisable()
    {
        EnergyBar.OnCrashDepleted -= SlowRotation;
    }

    private void SlowRotation()
    {
        StartCoroutine(SlowRotationRoutine());
    }

    IEnumerator SlowRotationRoutine()
    {
        while (rotationSpeed > 0)
        {
            // The speed falls 5 per second, so a speed of 20 stops in about 4 seconds. The
            // assignment after the loop clamps any undershoot to exactly zero.
            rotationSpeed -= Time.deltaTime * 5f;
            yield return null;
        }
        rotationSpeed = 0f;
    }

    private void Update()
    {
        transform.Rotate(Time.deltaTime * crazyCyclst.DrivingSpeedValue * rotationSpeed, 0f, 0f);
    }
}
