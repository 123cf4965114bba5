/*
 * Squashes a button briefly on each press: x and y scale dip below the size captured in Start and
 * return to it, while z is left alone.
 */
using System.Collections;
using UnityEngine;

public class GameOverButton : MonoBehaviour
{
    private Vector3 defaultScale;

    private void Start()
    {
        defaultScale = transform.localScale;
    }

    public void ButtonPress()
    {
        // Resetting the scale and stopping the running coroutine lets a quick second press start a
        // fresh squash from the rest size.
        transform.localScale = defaultScale;
        StopAllCoroutines();
        StartCoroutine(ButtonPressRoutine());
    }

    private IEnumerator ButtonPressRoutine()
    {
        float timer = 0;
        Vector3 scaleCurrent = transform.localScale;

        // timer goes from 0 to PI at 16 per second, about 0.2 seconds; at PI/2 sin is 1, so a
        // default x of 1 dips to 0.6.
        while (timer < Mathf.PI)
        {
            yield return null;
            timer += Time.deltaTime * 16;

            scaleCurrent.x = defaultScale.x - (Mathf.Sin(timer) * 0.4f);
            scaleCurrent.y = defaultScale.y - (Mathf.Sin(timer) * 0.4f);

            transform.localScale = scaleCurrent;
        }

        // The last step can pass PI, so the scale snaps back to the default.
        scaleCurrent.x = defaultScale.x;
        scaleCurrent.y = defaultScale.y;
        transform.localScale = scaleCurrent;
    }
}
