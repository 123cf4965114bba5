/*
 * A CrazyCyclist whose keyboard and touch input are ignored until 1.2 s after
 * StartGame.OnTransitionIn fires.
 */
using UnityEngine;
using System.Collections;

public class ParanoidPatient : CrazyCyclist
{
    bool isControlEnabled;

    protected override void OnEnable()
    {
        base.OnEnable();
        StartGame.OnTransitionIn += EnableControls;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StartGame.OnTransitionIn -= EnableControls;
    }

    void EnableControls()
    {
        StartCoroutine(EnableControlRoutine());
    }

    IEnumerator EnableControlRoutine()
    {
        yield return new WaitForSeconds(1.2f);
        // Nothing in this class sets it back to false, so input stays open after the first
        // transition.
        isControlEnabled = true;
    }

    protected override void KeyboardInput()
    {
        if (isControlEnabled)
            base.KeyboardInput();
    }

    protected override void TouchInput()
    {
        if (isControlEnabled)
            base.TouchInput();
    }

}
