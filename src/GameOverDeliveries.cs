/*
 * Shows the localized objective label and the current score, refreshed when the game over screen
 * opens and when the language changes. The objective key comes from the UserInterfaceCamera two
 * levels up, read once in Awake.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using LocalizationManager = I2.Loc.LocalizationManager;

public class GameOverDeliveries : MonoBehaviour
{
    private TextMeshPro textMesh;

    private string objectiveText;

    private void OnEnable()
    {
        UserInterfaceCamera.OnActivateGameOverScreen += SetText;
        LocalizationManager.OnLocalizeEvent += SetText;
    }

    private void OnDisable()
    {
        UserInterfaceCamera.OnActivateGameOverScreen -= SetText;
        LocalizationManager.OnLocalizeEvent -= SetText;
    }

    private void Awake()
    {
        // This needs the grandparent to carry a UserInterfaceCamera; without one, GetComponent
        // gives null and this line throws.
        objectiveText = transform.parent.parent
                                 .GetComponent<UserInterfaceCamera>().ObjectiveText;
    }

    private void SetText()
    {
        textMesh = GetComponent<TextMeshPro>();
        // The term key is built at run time as "Game Over Screen/" followed by objectiveText.
        textMesh.text = ScriptLocalization.Get("Game Over Screen/" + objectiveText) + " " +
                        CurrentScore.Instance.Score;
    }
}
