/*
 * Recycles a fixed ring of street blocks ahead of the player along z. Each time the player passes
 * the next 31.2 unit threshold, Development drifts randomly, then the block at the current index
 * is deactivated, moved one threshold past the last placed position and reactivated, so its
 * children read the new value when they are enabled. The index wraps to 0 after the last block.
 */
using UnityEngine;

public class StreetBlockGenerator : MonoBehaviour {
    [SerializeField]
    GameObject[] StreetBlocks;

    GameObject player;

    const float threshold = 31.2F;
    float currentPlayerThreshold;
    public float Development;

    Vector3 streetBlockPosition;
    int currentStreetBlockIndex;

    void Awake () {
        Development = Random.Range (0.2F, 1F);
    }

    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag ("Player");
        currentPlayerThreshold = threshold;
        // The position is advanced by one threshold before it is used, so the first recycled block
        // lands at z = 4 * 31.2 = 124.8.
        streetBlockPosition = new Vector3 (0, 0, 3 * threshold);
    }

    // Update is called once per frame
    void Update () {
        if (player == null) return;

        // At most one block is recycled per frame, even if the player crosses several thresholds
        // at once.
        if (player.transform.position.z > currentPlayerThreshold) {
            //Update Development
            Development += Random.Range (-0.25F, 0.25F);
            // A random walk clamped to [0.2, 1]; e.g. 0.9 + 0.2 = 1.1 clamps to 1.
            Development = Mathf.Clamp (Development, 0.2F, 1F);

            currentPlayerThreshold += threshold;
            streetBlockPosition.z += threshold;
            // Deactivating before the move and reactivating afterward reruns OnEnable on the block
            // and its children at the new place.
            StreetBlocks[currentStreetBlockIndex].SetActive (false);

            StreetBlocks[currentStreetBlockIndex].transform.position = streetBlockPosition;
            StreetBlocks[currentStreetBlockIndex].SetActive (true);

            currentStreetBlockIndex++;
            if (currentStreetBlockIndex >= StreetBlocks.Length) {
                currentStreetBlockIndex = 0;
            }
        }
    }
}
