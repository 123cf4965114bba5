/*
 * Rewrites the best-distance label when the game-over screen opens or the language changes. It
 * reads the value from BestDistanceTravelled.Instance, which must already be set.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class GameOverBestDistance : MonoBehaviour
{
    private TextMeshPro textMesh;

    void OnEnable()
    {
        UserInterfaceCamera.OnActivateGameOverScreen += SetText;
        LocalizationManager.OnLocalizeEvent += SetText;
    }
    void OnDisable()
    {
        UserInterfaceCamera.OnActivateGameOverScreen -= SetText;
        LocalizationManager.OnLocalizeEvent -= SetText;
    }

	private void SetText()
	{
        // The component is fetched again on every call rather than cached.
        textMesh = GetComponent<TextMeshPro>();
        textMesh.text = ScriptLocalization.Game_Over_Screen.Best_Distance_ + " " + BestDistanceTravelled.Instance.BestDistance.ToString("0.00") + "m";
	}
}
