/*
 * Moves a spawn point forward along the track and, on a timer, places drop-zone boxes from the
 * left or right pool at its current spot. The point switches sides every physics step and moves
 * ahead in z while it is within 20 units of the player. Spawning runs only while enabled: it
 * starts on the game's transition-in, stops when a destination is reached or energy runs out, and
 * resumes after a finished delivery or an extra life.
 */
using UnityEngine;

public class DestinationBoxSpawner : MonoBehaviour 
{
    private const float firstSpawn = 2;
    private const float nextSpawn = 3;
    private const float distanceOffset = 20;
    private float spawnTimer;
    private float spawnRate;
    private Vector3 position;
    private GameObject player;
    private int collisionCounter;
    private bool isEnabled;
    private int blockCounter;

	private void OnEnable()
	{
        StartGame.OnTransitionIn += StartGameAction;
        DestinationBox.OnDestinationReached += DisableSpawner;
        Player.OnFinishedDelivery += EnableSpawner;
        EnergyBar.OnCrashDepleted += DisableSpawner;
        EnergyBar.OnEnergyDepleted += DisableSpawner;
        EnergyBar.OnAnotherLife += EnableSpawner;
	}
	private void OnDisable()
	{
        StartGame.OnTransitionIn -= StartGameAction;
        DestinationBox.OnDestinationReached -= DisableSpawner;
        Player.OnFinishedDelivery -= EnableSpawner;
        EnergyBar.OnCrashDepleted -= DisableSpawner;
        EnergyBar.OnEnergyDepleted -= DisableSpawner;
        EnergyBar.OnAnotherLife -= EnableSpawner;
    }
    private void DisableSpawner()
    {
        isEnabled = false;
    }
    /// <summary>
    /// Overload matching the Vector3 signature of OnDestinationReached; the position is ignored.
    /// </summary>
    private void DisableSpawner(Vector3 destinationPosition)
    {
        isEnabled = false;
    }
    private void EnableSpawner()
    {
        isEnabled = true;
    }
    private void StartGameAction()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        isEnabled = true;
    }
    private void Start()
    {
        spawnTimer = 0.0f;
        spawnRate = firstSpawn;
        // position starts at zero, so y becomes 0.2 and the point starts at (-3.85, 0.2, -11.2).
        position.y += 0.2f;
        position.z = -11.2f;
        position.x = -3.85f;
        blockCounter = 0;
    }

    private void FixedUpdate()
    {
        if (!isEnabled) { return; }
        // Boxes are placed only when no trigger overlaps the spawner; the timer keeps counting
        // meanwhile, so a held-back spawn fires as soon as it clears. Subtracting rather than
        // zeroing keeps the overshoot; the first spawn waits 2 s, later ones 3 s.
        if (spawnTimer > spawnRate && collisionCounter == 0)
        {
            spawnTimer -= spawnRate;
            spawnRate = nextSpawn;
            // The side check runs before this step's x flip, so it matches the x written to
            // transform.position at the end of the previous step.
            if (position.x < 0)
            {
                GameObject obj = ObjectPools.CurrentObjectPool.DestinationBoxLeft.GetPooledObject();
                if (obj != null)
                {
                    obj.transform.position = transform.position;
                    obj.transform.rotation = transform.rotation;
                    obj.SetActive(true);
                }
            }
            else
            {
                GameObject obj = ObjectPools.CurrentObjectPool.DestinationBoxRight.GetPooledObject();
                if (obj != null)
                {
                    obj.transform.position = transform.position;
                    obj.transform.rotation = transform.rotation;
                    obj.SetActive(true);
                }
            }
        }
        spawnTimer += Time.fixedDeltaTime;

        position.x *= -1.0f;
        // Advances one 3.2-unit block per step until the point is 20 units ahead of the player;
        // every eighth block adds 5.6 more, e.g. from -11.2, eight steps reach 20.0.
        if (player.transform.position.z > position.z - distanceOffset)
        {
            position.z += 3.2f;
            blockCounter++;
            if (blockCounter == 8)
            {
                blockCounter = 0;
                position.z += 5.6f;
            }
        }

        transform.position = position;
    }
    private void OnTriggerEnter(Collider other)
    {
        collisionCounter++;
    }
    private void OnTriggerExit(Collider other)
    {
        collisionCounter--;
    }
}
