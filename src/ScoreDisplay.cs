/*
 * Shows the heart total, refreshed on each Heart.OnEmitHeart event, and moves itself onto layer 5
 * when the game over screen opens. Awake stores this object in the static Instance, so the last
 * one to wake is the one stored.
 */
using TMPro;
using UnityEngine;

public class ScoreDisplay : MonoBehaviour
{
    public static ScoreDisplay Instance;

    private TextMeshPro myTextMesh;

    private void Awake()
    {
        Instance     = this;
        myTextMesh   = GetComponent<TextMeshPro>();
    }

    private void OnEnable()
    {
        Heart.OnEmitHeart += UpdateScore;
        UserInterfaceCamera.OnActivateGameOverScreen += ChangeLayer;
    }

    private void OnDisable()
    {
        Heart.OnEmitHeart -= UpdateScore;
        UserInterfaceCamera.OnActivateGameOverScreen -= ChangeLayer;
    }

    private void ChangeLayer()
    {
        // Layer 5 is the one MenuInput raycasts against.
        gameObject.layer = 5;
    }

    private void UpdateScore()
    {
        // The text is read from Heart.TotalHearts, not kept as a separate count.
        myTextMesh.text = Heart.TotalHearts.ToString();
    }
}
