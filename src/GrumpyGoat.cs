/*
 * A PlayerRampage variant that flips through a mesh array while moving and shows the first mesh
 * when standing still. On a crash attack, it plays a scream and shifts the inherited rotation's Y
 * by a random -15 to 15.
 */
using UnityEngine;

public class GrumpyGoat : PlayerRampage
{
    [SerializeField] private Mesh[] AnimationFrames;
    [SerializeField] private AudioClip GoatScream;
    [SerializeField] private float FrameDuration = 0.1f;
    private float timer;
    private int frame;
    private MeshFilter myMeshFilter;

    protected override void Awake()
    {
        base.Awake();
        myMeshFilter = GetComponent<MeshFilter>();
        // frame is still 0 here, so AnimationFrames must hold at least one mesh.
        myMeshFilter.mesh = AnimationFrames[frame];
    }

    protected override void StandStill()
    {
        base.StandStill();
        myMeshFilter.mesh = AnimationFrames[0];
    }

    protected override void OnCrashAttack()
    {
        base.OnCrashAttack();
        AudioManager.Instance.PlayAudioClip(GoatScream, Random.Range(0.9f, 1.3f), 0.5f);
        rotation.y += Random.Range(-15f, 15f);
    }

    protected override void Update()
    {
        base.Update();
        if (isStandStill)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer > FrameDuration)
        {
            myMeshFilter.mesh = AnimationFrames[frame];
            timer = 0f;
            // This steps to the next frame and wraps: with 4 meshes, the order is 1, 2, 3, 0. The
            // timer is reset to zero, so any time beyond FrameDuration is dropped.
            frame++;
            if (frame >= AnimationFrames.Length)
            {
                frame = 0;
            }
            myMeshFilter.mesh = AnimationFrames[frame];
        }
    }
}
