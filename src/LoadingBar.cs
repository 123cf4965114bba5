/*
 * Grows a bar's x scale from 0 to 1 while a scene loads, coloring it from a gradient. It listens
 * for load operations raised by LoadGameplayScene and BackButton, runs one coroutine per load, and
 * raises OnFinishedLoading when the bar is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingBar : MonoBehaviour
{
    [SerializeField] Gradient energyColor;

    public delegate void DefaultAction();
    public static event DefaultAction OnFinishedLoading;

    Renderer myRenderer;
    Vector3 loadingBar;

    void Awake() 
    {
		loadingBar = this.transform.localScale;
		loadingBar.x = 0f;
        myRenderer = this.GetComponent<Renderer>();
        this.transform.localScale = loadingBar;
	}

    void OnEnable() 
    {
        LoadGameplayScene.OnLoadGameplayScene += EnableLoadingBar;
        BackButton.OnLoadGameplayScene += EnableLoadingBar;
	}

    void OnDisable() 
    {
        LoadGameplayScene.OnLoadGameplayScene -= EnableLoadingBar;
        BackButton.OnLoadGameplayScene -= EnableLoadingBar;
	}

    void EnableLoadingBar(AsyncOperation async) 
    {
        StartCoroutine(UpdateBar(async));
	}

    IEnumerator UpdateBar(AsyncOperation async) 
    {
        float progress = 0f;

        // Unity reports 0.9 once loading finishes before activation, so the loop stops there and
        // the bar jumps to full.
        while(async.progress < 0.9f) 
        {
            // Simulated progress rises by 0.1 per second and is capped at 0.8; the bar shows
            // whichever value is larger. For example, after 3 s the simulated value is 0.3, so a
            // real progress of 0.5 shows as 0.5.
            progress += Time.deltaTime * 0.1f;
            progress = Mathf.Clamp(progress, 0f, 0.8f);

            if (progress < async.progress) 
            {
				loadingBar.x = async.progress;
            }
            else 
            {
				loadingBar.x = progress;
            }

            myRenderer.material.color = energyColor.Evaluate(loadingBar.x);

            transform.localScale = loadingBar;

            yield return null;
        }

        loadingBar.x = 1f;
        myRenderer.material.color = energyColor.Evaluate(loadingBar.x);
        transform.localScale = loadingBar;

        if (OnFinishedLoading != null) 
        {
            OnFinishedLoading();
        }
	}
}
