/*
 * Shows the localized distance label with the current distance in metres, refreshed when the game
 * over screen opens and when the language changes.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using LocalizationManager = I2.Loc.LocalizationManager;

public class GameOverDistance : MonoBehaviour
{
    private TextMeshPro textMesh;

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

    private void SetText()
    {
        textMesh = GetComponent<TextMeshPro>();
        // The "0.00" format rounds to two decimals, so 12.3456 is shown as 12.35m.
        textMesh.text = ScriptLocalization.Game_Over_Screen.Distance_ + " " +
                        CurrentDistance.Instance.Distance.ToString("0.00") + "m";
    }
}
