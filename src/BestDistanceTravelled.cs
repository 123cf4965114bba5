/*
 * Tracks and shows the best distance for the active scene and saves it. The saved value is loaded
 * in Start, then polled against CurrentDistance.Instance every 0.2 seconds once the player starts.
 * It is saved on the game-over screen and again on destroy. Other scripts read it through the
 * static Instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Prime31;
using I2.Loc;

public class BestDistanceTravelled : MonoBehaviour
{
    public delegate void DefaultAction();
    public static BestDistanceTravelled Instance;
    private TextMeshPro textMesh;
    private float bestDistance;
    private bool isNewBestScore;
    public float BestDistance
    {
        get { return bestDistance; }
    }
    /// <summary>
    /// Raised at most once per run, the first time a run beats a best that was already saved.
    /// </summary>
    public static event DefaultAction OnNewBestDistance;

    //-------------------------------------------------------------------

    void OnEnable()
    {
        Player.OnStartGame += StartGameAction;
        UserInterfaceCamera.OnActivateGameOverScreen += FinalScore;
        LocalizationManager.OnLocalizeEvent += OnLocalize;
    }
    void OnDisable()
    {
        Player.OnStartGame -= StartGameAction;
        UserInterfaceCamera.OnActivateGameOverScreen -= FinalScore;
        LocalizationManager.OnLocalizeEvent -= OnLocalize;
    }
    void Start()
    {
        Instance = this;
        isNewBestScore = false;
        if (textMesh == null) { textMesh = GetComponent<TextMeshPro>(); }
        // The key is the active scene's name, so each scene keeps its own best.
        bestDistance = P31Prefs.GetFloat(SceneManager.GetActiveScene().name, 0.0f);
        // With no saved best (0 or less), the flag starts set, so a first-ever run never raises
        // OnNewBestDistance.
        if (bestDistance <= 0.0f) { isNewBestScore = true; }
        textMesh.text = ScriptLocalization.Game_Over_Screen.Best_Distance_ + " " + bestDistance.ToString("0.00") + "m";
    }
    void OnLocalize()
    {
        if (textMesh == null)
        {
            textMesh = GetComponent<TextMeshPro>();
        }
        textMesh.text = ScriptLocalization.Game_Over_Screen.Best_Distance_ + " " + bestDistance.ToString("0.00") + "m";
    }
    void StartGameAction()
    {
        StartCoroutine(UpdateText());
    }
    IEnumerator UpdateText()
    {
        // The first comparison against the current distance waits one frame after the start event.
        yield return null;
        while (true)
        {
            // Example: saved best 40.00 and current 41.50 gives best 41.50, and the event fires if
            // no best has been announced yet. Later gains update the text only.
            if (bestDistance < CurrentDistance.Instance.Distance)
            {
                bestDistance = CurrentDistance.Instance.Distance;
                if (!isNewBestScore)
                {
                    isNewBestScore = true;
                    if (OnNewBestDistance != null) { OnNewBestDistance(); }
                }
            }
            textMesh.text = ScriptLocalization.Game_Over_Screen.Best_Distance_ + " " + bestDistance.ToString("0.00") + "m";
            yield return new WaitForSeconds(0.2f);
        }
    }
    void FinalScore()
    {
        P31Prefs.SetFloat(SceneManager.GetActiveScene().name, bestDistance);
    }
    private void OnDestroy()
    {
        P31Prefs.SetFloat(SceneManager.GetActiveScene().name, bestDistance);
    }
}
