/*
 * Plays a flipbook by showing one object from an array at a time. It hides the current one and
 * shows the next every FrameDuration seconds, wrapping to the first after the last.
 */
using UnityEngine;

public class ModelAnimation : MonoBehaviour
{
    [SerializeField] private GameObject[] AnimationFrames;
    [SerializeField] private float FrameDuration = 0.1f;
    private float timer;
    private int frame;

    private void Awake()
    {
        // Only frame 0 is shown at start, and the array must not be empty.
        AnimationFrames[frame].SetActive(true);
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer > FrameDuration)
        {
            AnimationFrames[frame].SetActive(false);
            timer = 0f;
            frame++;
            if (frame >= AnimationFrames.Length)
            {
                frame = 0;
            }
            AnimationFrames[frame].SetActive(true);
        }
    }
}
