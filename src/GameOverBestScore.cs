/*
 * Rewrites the best-score label when the game-over screen opens or the language changes. It reads
 * BestScore.Instance, which must already exist. The value is shown as a bare integer with no unit.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class GameOverBestScore : MonoBehaviour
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
        textMesh = GetComponent<TextMeshPro>();
        textMesh.text = ScriptLocalization.Mode_Select_Screen.Best_Score_ + " " + BestScore.Instance.BestScoreValue;
	}
}
