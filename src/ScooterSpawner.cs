/*
 * Spawns pooled scooters from this spawner's position and rotation at random intervals of 5 to 15
 * seconds. A static counter shared by all spawners caps how many scooters exist. Scooter.OnDisable
 * calls DecrementNumberOfScooters, which lowers the counter. A spawn is held back while a scooter
 * is still inside this spawner's trigger. When configured, the timer is also frozen while the
 * spawner is on screen.
 */
using UnityEngine;

public class ScooterSpawner : MonoBehaviour
{
    private const float minSpawnTime = 5.0f;
    private const float maxSpawnTime = 15.0f;

    /// <summary>
    /// Static, so it is shared by every spawner and keeps its value across scene loads until
    /// decremented.
    /// </summary>
    private static int NumberOfScooters;
    [SerializeField]private int maxScooters = 25;
    [SerializeField]private bool SpawnOnlyWhenNotVisible;
    private float timer, spawnTime;
    private int scootersInTrigger;
    private Vector3 screenPoint;

	static ScooterSpawner()
	{
        NumberOfScooters = 0;
	}
    public static void DecrementNumberOfScooters()
    {
        NumberOfScooters -= 1;
    }
    void Start()
	{
        // Starting at 5 shortens the first wait. Example: spawnTime 12 gives a first spawn after 7
        // seconds.
        timer = 5.0f;
        spawnTime = Random.Range(minSpawnTime, maxSpawnTime);
	}
    void OnDisable()
	{
        // Clears the blocking count so a re-enabled spawner does not stay blocked by scooters
        // counted earlier.
        scootersInTrigger = 0;
    }
    void Update()
	{
        // While visible, the timer does not advance.
        if (SpawnOnlyWhenNotVisible && IsSpawnerVisible())
            return;

        timer += Time.deltaTime;

        // If a scooter blocks the trigger, the timer keeps growing, so a spawn follows as soon as
        // the trigger clears.
        if (timer > spawnTime && scootersInTrigger == 0)
        {
            timer = 0.0f;
            spawnTime = Random.Range(minSpawnTime, maxSpawnTime);
            // At the cap, or with an empty pool, this attempt is skipped. The timer and interval
            // have already been reset.
            if (NumberOfScooters < maxScooters)
            {
                GameObject scooterObject = ObjectPools.CurrentObjectPool.ScooterPool.GetPooledObject();

                if (scooterObject != null)
                {
                    scooterObject.transform.position = transform.position;
                    scooterObject.transform.rotation = transform.rotation;
                    scooterObject.SetActive(true);
                    NumberOfScooters += 1;
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Scooter")
        {
            scootersInTrigger += 1;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Scooter")
        {
            scootersInTrigger -= 1;
        }
    }
    bool IsSpawnerVisible()
    {
        screenPoint = Camera.main.WorldToViewportPoint(transform.position);
        // The bounds allow a 10% margin around the viewport, so points just off screen still count
        // as visible.
        return screenPoint.x > -0.1f && screenPoint.x < 1.1f && screenPoint.y > -0.1f && screenPoint.y < 1.1f;
    }
}
