using UnityEngine;

/// <summary>
/// Reuses the gas tank spawning loop but places tombstones, taken from the DestinationBoxLeft pool.
/// </summary>
public class TombstoneSpawner : GasTankSpawner
{
  #region Unity Methods
  protected override void Start()
  {
    xDistance = 2.0f;
    spawnRate = initialSpawnRate;
  }
  #endregion
  #region Protected Methods
  protected override void SpawnEnergy()
  {
    // Pushes the next spawn back by a random delay between one and three times the initial rate,
    // e.g. 1.0 gives 1.0 to 3.0 seconds.
    spawnTimer -= Random.Range(initialSpawnRate, initialSpawnRate*3.0f);
    // Grab an object from our object pool.
    GameObject tombstone = ObjectPools.CurrentObjectPool.DestinationBoxLeft.GetPooledObject();

    // If it isn't null, we have an object.
    if (tombstone != null)
    {
      // Set it's position to where the spawner is.
      tombstone.transform.position = transform.position;
      // Has the same rotation as the spawner.
      tombstone.transform.rotation = transform.rotation;
      // Turns the tombstone half a turn so it faces back toward the spawner's rear.
      tombstone.transform.Rotate(0.0f, 180.0f, 0.0f);
      // And activate!
      tombstone.SetActive(true);
    }
  }
  #endregion
}
