/*
 * Fades the skybox exposure toward a dark value when one of two named characters is selected, and
 * back to the default for any other character. It edits a copy of the scene's skybox material, so
 * the original asset stays untouched, and assigns the copy back as the active skybox.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeSelectBackgroundColor : MonoBehaviour
{
    private Material skybox;
    private float currentExposure;
    [SerializeField] private float DefaultExposure = 1.0f;
    [SerializeField] private float HalloweenExposure = 0.25f;

    private void Awake()
    {
        skybox = new Material(RenderSettings.skybox);
        currentExposure = DefaultExposure;
    }

    private void OnEnable()
    {
        CharacterModel.OnCharacterSelected += OnCharacterSelected;
    }

    private void OnDisable()
    {
        CharacterModel.OnCharacterSelected -= OnCharacterSelected;
    }

    private void OnCharacterSelected(CharacterModel currentModel)
    {
        if (currentModel.Name == "Horrified Human" || currentModel.Name == "Ghoul Gobbler")
        {
            // No fade starts when the exposure already equals the target. Otherwise,
            // StopAllCoroutines ends any fade heading the other way, so two fades never fight over
            // currentExposure.
            if (currentExposure != HalloweenExposure)
            {
                StopAllCoroutines();
                StartCoroutine(ChangeExposure(HalloweenExposure));
            }
        }
        else
        {
            if (currentExposure != DefaultExposure)
            {
                StopAllCoroutines();
                StartCoroutine(ChangeExposure(DefaultExposure));
            }
            
        }
    }

    IEnumerator ChangeExposure(float destinationExposure)
    {
        while (Mathf.Abs(currentExposure - destinationExposure) > 0.001f)
        {
            // Each step closes 4 times fixedDeltaTime of the remaining gap. With a step of 0.02
            // that is 8 percent, so from 1.0 toward 0.25 the first step lands at 0.94. The loop
            // ends within 0.001 of the target and then snaps to it.
            currentExposure += (destinationExposure - currentExposure) * Time.fixedDeltaTime * 4;
            skybox.SetFloat("_Exposure", currentExposure);
            RenderSettings.skybox = skybox;
            yield return new WaitForFixedUpdate();
        }
        currentExposure = destinationExposure;
        skybox.SetFloat("_Exposure", currentExposure);
        RenderSettings.skybox = skybox;
    }


}
