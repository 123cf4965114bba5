/*
 * Keeps a spawn point 22 units ahead of the player at a random x within ±xDistance, rerolled every
 * frame, and takes an energy pickup from the pool whenever the timer passes spawnRate and nothing
 * overlaps the spawner. It runs from Player.OnStartGame, pauses on reaching a destination or
 * running out of energy, and resumes after a delivery or an extra life. Each finished delivery
 * lengthens the interval, so pickups come less often. Start and SpawnEnergy are virtual so a
 * subclass can change the initial layout and the placing.
 */
using UnityEngine;

public class GasTankSpawner : MonoBehaviour
{
    protected float xDistance = 4.8f;
    private const float distanceOffset = 22;

    protected float spawnTimer;
    protected float spawnRate;
    [SerializeField]
    protected float initialSpawnRate = 1;
    [SerializeField]
    private float spawnRateIncrease = 0.04f;
    private Vector3 position;
    private GameObject player;
    private int collisionCounter;
    private bool isEnabled;
    [SerializeField]
    private float heightOffset;


    private void OnEnable()
    {
        Player.OnStartGame += StartGameAction;
        DestinationBox.OnDestinationReached += DisableSpawner;
        Player.OnFinishedDelivery += EnableSpawner;
        EnergyBar.OnCrashDepleted += DisableSpawner;
        EnergyBar.OnEnergyDepleted += DisableSpawner;
        EnergyBar.OnAnotherLife += EnableSpawner;
        Player.OnFinishedDelivery += DecreaseSpawnRate;
    }
    private void OnDisable()
    {
        Player.OnStartGame -= StartGameAction;
        DestinationBox.OnDestinationReached -= DisableSpawner;
        Player.OnFinishedDelivery -= EnableSpawner;
        EnergyBar.OnCrashDepleted -= DisableSpawner;
        EnergyBar.OnEnergyDepleted -= DisableSpawner;
        EnergyBar.OnAnotherLife -= EnableSpawner;
        Player.OnFinishedDelivery -= DecreaseSpawnRate;
    }
    private void DisableSpawner(Vector3 destinationPosition)
    {
        DisableSpawner();
    }
    private void DisableSpawner()
    {
        isEnabled = false;
    }
    private void DecreaseSpawnRate()
    {
        // Lengthens the interval between spawns: from the default 1 s at 0.04 per delivery, it
        // reaches the 3 s cap after 50 deliveries.
        spawnRate += spawnRateIncrease;
        if (spawnRate > 3)
            spawnRate = 3;
    }
    private void EnableSpawner()
    {
        isEnabled = true;
    }
    private void StartGameAction()
    {
        isEnabled = true;
        player = GameObject.FindGameObjectWithTag("Player");
        position = player.transform.position;
        position.y += heightOffset;
        position.z += distanceOffset;
        // Setting the timer to the full interval makes the first spawn happen on the next Update
        // with no overlap.
        spawnTimer = spawnRate;
    }
    protected virtual void Start()
    {
        spawnRate = initialSpawnRate;
        // Places two starting pickups before play: one at random x within ±3 and z within 0 to 10,
        // the next 8 units further in z.
        Vector3 pos = new Vector3(Random.Range(-3.0f, 3.0f), heightOffset, Random.Range(0.0f, 10.0f));
        GameObject obj = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject();

        if (obj != null)
        {
            obj.transform.position = pos;
            obj.transform.rotation = transform.rotation;
            obj.SetActive(true);
            pos.x = Random.Range(-3.0f, 3.0f);
            pos.z += 8;
            obj = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject();
            obj.transform.position = pos;
            obj.transform.rotation = transform.rotation;
            obj.SetActive(true);
        }

    }
    private void Update()
    {
        if (!isEnabled) { return; }
        spawnTimer += Time.deltaTime;

        position.z = player.transform.position.z;
        position.z += distanceOffset;
        position.x = Random.Range(-xDistance, xDistance);
        transform.position = position;

        if (spawnTimer > spawnRate && collisionCounter == 0)
        {
            SpawnEnergy();
        }
    }
    protected virtual void SpawnEnergy()
    {
        // Subtracting the interval carries any overshoot toward the next spawn.
        spawnTimer -= spawnRate;
        GameObject obj = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject();
        if (obj != null)
        {
            obj.transform.position = transform.position;
            obj.transform.rotation = transform.rotation;
            obj.SetActive(true);
        }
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
