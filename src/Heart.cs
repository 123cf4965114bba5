/*
 * Spawns a chain of floating hearts, each numbered in order of enabling from a shared static
 * count. Each heart first rises with a sideways wobble and then trails the object tagged
 * "HeartTail" ahead of it. Enabling a heart moves that tag onto its own tail marker, so the next
 * heart follows it and the hearts form a line. When hearts 5, 10, 15, 20 and 25 finish rising they
 * broadcast OnShiftUp, which lifts earlier hearts a row and starts a new row. Heart 30 broadcasts
 * OnMerge, which grows heart 0 and sends the rest into it. On game over the remaining hearts fly
 * one by one to a destination and report a score through OnTransitionOut.
 */
using UnityEngine;
using System.Collections;

public class Heart : MonoBehaviour
{
    /// <summary>
    /// Heart number at which the merge fires; hearts numbered above it follow the current tail
    /// without extending the chain and deactivate after rising.
    /// </summary>
    private const int MergeLargeHeart = 30;

    public delegate void DefaultAction();
    public static DefaultAction OnEmitHeart;
    public static DefaultAction OnShiftUp;
    public static DefaultAction OnMerge;

    public delegate void TransitionOutAction(int heartValue);
    public static TransitionOutAction OnTransitionOut;

    /// <summary>
    /// Shared by all hearts: how many numbers have been handed out, cleared on
    /// StartGame.OnTransitionIn and whenever any heart is destroyed.
    /// </summary>
    static int HeartCount;
    /// <summary>
    /// Zero-based order of this heart; it decides which event the heart fires and how long it waits
    /// at game over.
    /// </summary>
    int heartNumber;

    /// <summary>
    /// Marker on this heart that the next heart finds through the "HeartTail" tag and follows.
    /// </summary>
    [SerializeField] GameObject NewHeartTail;

    /// <summary>
    /// Object this heart followed when enabled; FollowTail copies its rotation even after
    /// destination changes.
    /// </summary>
    GameObject heartTail;

    Vector3 position;
    float timer;
    float zPosition;
    float TwoPi;

    Transform destination;
    /// <summary>
    /// Height held while following; it starts at 1 and IncreaseHeight raises it by one per row
    /// shift.
    /// </summary>
    float yOffset;
    bool isTransitioningOut;
    /// <summary>
    /// Set once SetInActive starts, so a game over hides this heart at once instead of flying it
    /// out.
    /// </summary>
    bool isAboutToDisappear;
    /// <summary>
    /// True only for heart 0 after a merge; it then scores the whole HeartCount.
    /// </summary>
    bool isMerged;

    public static int TotalHearts
    {
        get
        {
            return HeartCount;
        }
    }

    void OnEnable()
    {
        OnShiftUp += ShiftUp;
        OnMerge += Merge;
        StartGame.OnTransitionIn += ResetHeartCount;
        UserInterfaceCamera.OnActivateGameOverScreen += OnGameOver;
        // Runs on every enable, so a re-enabled heart takes a fresh number.
        Initialize();
    }

    void OnDisable()
    {
        OnShiftUp -= ShiftUp;
        OnMerge -= Merge;
        StartGame.OnTransitionIn -= ResetHeartCount;
        UserInterfaceCamera.OnActivateGameOverScreen -= OnGameOver;
    }

    void ResetHeartCount()
    {
        HeartCount = 0;
    }

    void Initialize()
    {
        heartNumber = HeartCount;
        HeartCount++;

        if (OnEmitHeart != null)
            OnEmitHeart();

        timer = 0f;
        position = transform.position;
        zPosition = position.z;
        TwoPi = Mathf.PI * 2;
        yOffset = 1f;
        isMerged = false;
        isAboutToDisappear = false;
        isTransitioningOut = false;

        // Up to heart 30 the found tail is untagged and this heart's marker takes the tag,
        // extending the chain; past 30 the tag is left alone, so those hearts all trail the same
        // tail.
        if (heartNumber <= MergeLargeHeart)
        {
            // The search runs before this heart's marker is tagged, so it returns the previous
            // tail and not this heart's own marker.
            heartTail = GameObject.FindGameObjectWithTag("HeartTail");
            heartTail.tag = "Untagged";
            NewHeartTail.tag = "HeartTail";
            destination = heartTail.transform;
        }
        else
        {
            heartTail = GameObject.FindGameObjectWithTag("HeartTail");
            destination = heartTail.transform;
        }

        StopAllCoroutines();
    }

    void Update()
    {
        if (isTransitioningOut)
            return;

        // The rise lasts until timer reaches 2π, about 1.05 s at 6 per second; FollowTail keeps
        // raising timer, so a heart never rises twice.
        if (timer < TwoPi)
            FloatUp();
        else
            FollowTail();
        
        transform.position = position;
    }

    void FloatUp()
    {
        timer += Time.deltaTime * 6f;
        position.y += Time.deltaTime * 0.4f;
        // z swings ±0.4 around its start over one full sine period while the heart climbs 0.4
        // units per second.
        position.z = zPosition + Mathf.Sin(timer) * 0.4f;

        if (timer >= TwoPi)
        {
            timer = TwoPi;

            if (heartNumber == MergeLargeHeart)
            {
                if (OnMerge != null)
                {
                    // Disable the original tag
                    NewHeartTail.tag = "Untagged";
                    OnMerge();
                }
            }
            else if (heartNumber < MergeLargeHeart && heartNumber % 5 == 0 && heartNumber != 0)
            {
                if (OnShiftUp != null)
                {
                    // OnShiftUp must run first: heart 0's handler retags the tail it follows, and
                    // ResetHeartTail then picks that tail up so this heart starts a new row behind
                    // it.
                    OnShiftUp();
                    ResetHeartTail();
                }
            }
            else if (heartNumber > MergeLargeHeart)
            {
                // Hearts past 30 vanish 3 s after rising.
                StartCoroutine(SetInActive());
            }
        }
    }

    void FollowTail()
    {
        timer += Time.deltaTime * 4f;

        // Follows destination's x and z at this heart's own yOffset height, closing 10 × deltaTime
        // of the gap each frame, about a sixth of the distance per frame at 60 fps.
        Vector3 targetPosition = destination.position;
        targetPosition.y = yOffset;
        Vector3 deltaPosition = targetPosition - position;
        position += deltaPosition * Time.deltaTime * 10f;
        // Small vertical bob of at most 0.02 per frame, cycling at 4 radians per second.
        position.y += Mathf.Sin(timer) * 0.02f;

        // Turns toward the tail's rotation at no more than 80 degrees per second.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, heartTail.transform.rotation, Time.deltaTime * 80f);
    }

    void ShiftUp()
    {
        // Heart 0 retags the tail it follows, so the heart calling ResetHeartTail can attach
        // behind it.
        if (heartNumber == 0)
            heartTail.tag = "HeartTail";

        // Every heart except the newest rises one unit; the newest stays at height 1 to start the
        // new row.
        if (heartNumber < HeartCount - 1)
            StartCoroutine(IncreaseHeight(1f));
    }

    void Merge()
    {
        // Heart 0 becomes the large heart: it retags its tail, pushes that tail 1.5 back along
        // local z, carries the score display and grows to scale 2.
        if (heartNumber == 0)
        {
            isMerged = true;

            heartTail.tag = "HeartTail";
            heartTail.transform.localPosition += Vector3.forward * -1.5f;

            ScoreDisplay.Instance.transform.parent = transform;
            ScoreDisplay.Instance.transform.localPosition = new Vector3(0f, 0f, 0.25f);
            ScoreDisplay.Instance.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            ScoreDisplay.Instance.transform.localScale = Vector3.one * 0.05f;

            // Passing 1 - yOffset makes the target exactly 1, whatever the current height.
            StartCoroutine(IncreaseHeight(1f - yOffset));
            StartCoroutine(ScaleUp());
        }
        else
        {
            // The other hearts retarget to heart 0's tail after a frame, sink to height 1 and
            // vanish after 3 s.
            StartCoroutine(MergeHeart());
            StartCoroutine(IncreaseHeight(1f - yOffset));
        }
    }

    IEnumerator IncreaseHeight(float heightIncrease)
    {
        // The target is fixed from the height at start; each frame closes 2 × deltaTime of the
        // remaining gap, then snaps once within 0.01. For example, going from 1 to 2 at 60 fps,
        // the first step adds about 0.033.
        float targetPosition = yOffset + heightIncrease;
        float deltaPosition = targetPosition - yOffset;

        while (Mathf.Abs(deltaPosition) > 0.01f)
        {
            yOffset += deltaPosition * Time.deltaTime * 2f;
            deltaPosition = targetPosition - yOffset;
            yield return null;
        }

        yOffset = targetPosition;
    }

    IEnumerator MergeHeart()
    {
        // Waiting one frame lets heart 0's Merge retag its tail first, whatever order OnMerge
        // calls its handlers in.
        yield return null;
        heartTail = GameObject.FindGameObjectWithTag("HeartTail");
        destination = heartTail.transform;
        StartCoroutine(SetInActive());
    }

    IEnumerator ScaleUp()
    {
        Vector3 currentScale = transform.localScale;
        Vector3 targetScale = Vector3.one * 2f;
        Vector3 deltaScale = targetScale - currentScale;

        // Stops once the squared gap drops below 0.01, a distance of 0.1, then snaps to scale 2.
        while (deltaScale.sqrMagnitude > 0.01f)
        {
            currentScale += deltaScale * Time.deltaTime * 4f;
            transform.localScale = currentScale;
            deltaScale = targetScale - currentScale;
            yield return null;
        }

        currentScale = targetScale;
        transform.localScale = currentScale;
    }

    IEnumerator SetInActive()
    {
        isAboutToDisappear = true;
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

    void ResetHeartTail()
    {
        NewHeartTail.tag = "Untagged";
        heartTail = GameObject.FindGameObjectWithTag("HeartTail");
        heartTail.tag = "Untagged";
        NewHeartTail.tag = "HeartTail";
        destination = heartTail.transform;
    }

    void OnGameOver()
    {
        StopAllCoroutines();

        if (isAboutToDisappear)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.layer = 5;
        // With itself as the target, FollowTail keeps x and z in place while the heart waits its
        // turn.
        destination = transform;
        StartCoroutine(TransitionToTotalHearts());
    }

    IEnumerator TransitionToTotalHearts()
    {
        yield return new WaitForSeconds(1f);
        // Staggered exit: heart n leaves after 1 + 0.25n s, so heart 4 leaves after 2 s.
        yield return new WaitForSeconds(heartNumber * 0.25f);
        // Halts Update so it no longer overwrites the position set below.
        isTransitioningOut = true;
        transform.parent = GameObject.FindGameObjectWithTag("GameOverHeartDestination").transform;
        Vector3 direction = Vector3.zero - transform.localPosition;
        Vector3 currentEulerAngle = transform.localEulerAngles;

        // Angles are mapped to -180..180 so that easing toward zero turns the short way; for
        // example, 350 becomes -10.
        if (currentEulerAngle.x > 180f)
            currentEulerAngle.x -= 360f;

        if (currentEulerAngle.y > 180f)
            currentEulerAngle.y -= 360f;

        if (currentEulerAngle.z > 180f)
            currentEulerAngle.z -= 360f;

        // Each frame moves 3 × deltaTime of the remaining offset toward the local origin, ending
        // once the squared distance is 0.6 or less.
        while (direction.sqrMagnitude > 0.6f)
        {
            transform.localPosition += direction * Time.deltaTime * 3f;
            currentEulerAngle += (Vector3.zero - currentEulerAngle) * Time.deltaTime * 5f;
            transform.localEulerAngles = currentEulerAngle;
            direction = Vector3.zero - transform.localPosition;
            yield return null;
        }

        // Score
        if (OnTransitionOut != null)
        {
            // The merged heart stands for every heart counted, so it scores HeartCount; other
            // hearts score 1.
            if (isMerged)
                OnTransitionOut(HeartCount);
            else
                OnTransitionOut(1);
        }

        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Destroying any one heart zeroes the shared count.
        HeartCount = 0;
    }

}
