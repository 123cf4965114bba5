/*
 * Counts points in a run and keeps the best count for each scene. Deliveries, robber hits and
 * tricks all add a point. The best is loaded in Awake from a key named after the active scene. It
 * is saved when energy or crash depletion ends the run, and again on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class BestScore : MonoBehaviour
{
    private int deliveries, bestScore;
    public static BestScore Instance;
    private bool isNewBestScore;
    public delegate void DefaultAction();
	public static event DefaultAction OnNewBestScore;
    public int BestScoreValue
    {
        get { return bestScore; }
    }

    //-------------------------------------------------------------------

    void Awake()
    {
        Instance = this;
        isNewBestScore = false;
        bestScore = P31Prefs.GetInt(SceneManager.GetActiveScene().name, 0);
        // A stored best of 0 counts as no prior record, so OnNewBestScore will not fire during
        // that run.
        if (bestScore == 0) { isNewBestScore = true; }
    }
    void OnEnable()
    {
        DestinationBox.OnDestinationReached += DestinationReached;
        Robbers.OnRobberHit += DestinationReached;
        SlickSkater.OnTrickPerformed += DestinationReached;
        EnergyBar.OnCrashDepleted += FinalScore;
        EnergyBar.OnEnergyDepleted += FinalScore;
    }
    void OnDisable()
    {
        DestinationBox.OnDestinationReached -= DestinationReached;
        Robbers.OnRobberHit -= DestinationReached;
        SlickSkater.OnTrickPerformed -= DestinationReached;
        EnergyBar.OnCrashDepleted -= FinalScore;
        EnergyBar.OnEnergyDepleted -= FinalScore;
    }
    void DestinationReached()
    {
        DestinationReached(Vector3.zero);
    }
    void DestinationReached(Vector3 position)
    {
        deliveries++;
        // Example: stored best 3. The fourth point sets the best to 4 and fires OnNewBestScore
        // once. Later points raise the best silently.
        if (deliveries > bestScore)
        {
            bestScore = deliveries;
            if (!isNewBestScore)
            {
                isNewBestScore = true;
                if (OnNewBestScore != null) { OnNewBestScore(); }
            }
        }
    }
    void FinalScore()
    {
        P31Prefs.SetInt(SceneManager.GetActiveScene().name, bestScore);
    }
    private void OnDestroy()
    {
        P31Prefs.SetInt(SceneManager.GetActiveScene().name, bestScore);
    }
}
