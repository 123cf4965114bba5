/*
 * Fades this object's material out when the game's transition-in event fires. The colour is read
 * in Start and then driven down by a coroutine started from the event.
 */
using System.Collections;
using UnityEngine;

public class BackgroundFadeOut : MonoBehaviour
{
    private Renderer myRenderer;
    private Color currentColor;

    void OnEnable()
    {
        StartGame.OnTransitionIn += FadeOut;
    }
    void OnDisable()
    {
        StartGame.OnTransitionIn -= FadeOut;
    }
    void Start()
    {
        myRenderer = GetComponent<Renderer>();
        currentColor = myRenderer.material.color;
    }
    void FadeOut()
    {
        StartCoroutine(FadeOutRoutine());
    }
    IEnumerator FadeOutRoutine()
    {
        // Alpha drops at 25 units per second, so a fully opaque colour (a = 1) reaches zero in
        // about 0.04 seconds. The last value written may be slightly below zero.
        while (currentColor.a > 0.0f)
        {
            currentColor.a -= Time.deltaTime * 25.0f;
            myRenderer.material.color = currentColor;
            yield return null;
        }
    }
}
