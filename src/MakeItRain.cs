/*
 * Runs the "make it rain" bonus button on the game over screen. Awake shows the button only when
 * the run came within 10% of the best. A press shows a rewarded ad, and its callback, ScaleUp,
 * hides the button, brings the heart counter forward, grows the background and raises
 * OnMakeItRain, which starts HeartRainSpawner and switches MenuInput to HeartTap. When
 * HeartRainSpawner raises OnRainFinished, ScaleDown restores the counter and shrinks the
 * background again.
 */
using System.Collections;
using UnityEngine;

public class MakeItRain : MonoBehaviour
{
    [SerializeField]
    private GameObject Background;

    [SerializeField]
    private GameObject Icon;

    [SerializeField]
    private GameObject HeartCounter;

    [SerializeField]
    private GameObject TapText;

    [SerializeField]
    private ParticleSystem RainingHeartParticles;

    private Vector3      backgroundScale;
    private Vector3      destinationScale;
    private float        heartCounterZ;
    private MeshRenderer myMeshRenderer;
    public  delegate void MakeItRainAction();

    public static event MakeItRainAction OnMakeItRain;

    private void Awake()
    {
        myMeshRenderer  = GetComponent<MeshRenderer>();
        backgroundScale = Background.transform.localScale;
        if (CurrentScore.Instance != null)
        {
            // The threshold is 90% of the best: a best of 200 needs a score of at least 180.
            if (CurrentScore.Instance.Score >= BestScore.Instance.BestScoreValue - BestScore.Instance.BestScoreValue * 0.1f)
                gameObject.SetActive(true);
            else
                gameObject.SetActive(false);
        }
        // When both score and distance exist, this check runs second, so its result decides.
        if (CurrentDistance.Instance != null)
        {
            if (CurrentDistance.Instance.Distance >= BestDistanceTravelled.Instance.BestDistance - BestDistanceTravelled.Instance.BestDistance * 0.1f)
                gameObject.SetActive(true);
            else
                gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        HeartRainSpawner.OnRainFinished += ScaleDown;
    }

    private void OnDisable()
    {
        HeartRainSpawner.OnRainFinished -= ScaleDown;
    }

    public void ButtonPress()
    {
        // ScaleUp is handed over as the callback; only when ShowRewarded returns true are sound
        // and music muted here, and ScaleUp turns them back on.
        if (AdManager.instance.ShowRewarded(ScaleUp))
        {
               AudioManager.Instance.DisableSoundEffects();
               SpinMasterDJ.Instance.TurnOffMusic();
        }
    }

    private void ScaleUp()
    {
        AudioManager.Instance.EnableSoundEffects ();
        SpinMasterDJ.Instance.TurnOnMusic();
        // With the box collider gone, MenuInput's raycast can no longer press this button.
        Destroy(GetComponent<BoxCollider>());
        SpinMasterDJ.Instance.PlayGameplayMusic();


        destinationScale          = new Vector3(500, 200, 5);
        myMeshRenderer.enabled    = false;
        Icon.SetActive(false);

        var heartCounterPosition  = HeartCounter.transform.localPosition;
        // The old depth is kept so ScaleDown can move the counter back.
        heartCounterZ             = heartCounterPosition.z;
        heartCounterPosition.z    = -29;
        HeartCounter.transform.localPosition = heartCounterPosition;
        TapText.SetActive(true);

        StartCoroutine(ScaleBackground());

        // Raised after the scene is set up, so HeartRainSpawner and MenuInput react to a ready
        // screen.
        if (OnMakeItRain != null) OnMakeItRain();
    }

    private void ScaleDown()
    {
        SpinMasterDJ.Instance.PlayIntro();

        RainingHeartParticles.Stop();
        RainingHeartParticles.Clear();
        TapText.SetActive(false);

        // Zero x and y hide the background while depth stays 5.
        destinationScale          = new Vector3(0, 0, 5);

        var heartCounterPosition  = HeartCounter.transform.localPosition;
        heartCounterPosition.z    = heartCounterZ;
        HeartCounter.transform.localPosition = heartCounterPosition;

        StartCoroutine(ScaleBackground());
    }

    private IEnumerator ScaleBackground()
    {
        // The start is read from the real current scale, so the growth runs from wherever the
        // background is.
        backgroundScale = Background.transform.localScale;
        Vector3 scaleDifference = destinationScale - backgroundScale;

        while (scaleDifference.sqrMagnitude > 0.1f)
        {
            // Each frame closes 4 × deltaTime of the remaining gap, about 6.7% at 60 frames per
            // second, so the change slows as it nears the target; the loop stops once the squared
            // gap is at most 0.1, and the scale then snaps.
            backgroundScale +=  scaleDifference * Time.deltaTime * 4;
            Background.transform.localScale = backgroundScale;
            scaleDifference     =  destinationScale - backgroundScale;

            yield return null;
        }

        backgroundScale = destinationScale;
        Background.transform.localScale = backgroundScale;
    }
}
