/*
 * Rains FallingHeart objects after each OnMakeItRain event. After a one-second delay it spawns a
 * heart about every 0.2 seconds for four seconds, moving this spawner to a random local spot
 * before each spawn and parenting the heart to the spawner's parent. Two seconds after the last
 * spawn it raises OnRainFinished, which MakeItRain and MenuInput use to end the effect.
 */
using System.Collections;
using UnityEngine;

public class HeartRainSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject FallingHeart;

    private Vector3 localPosition;

    private const float spawnTime = 0.2f;

    public delegate void HeartRainAction();

    public static event HeartRainAction OnRainFinished;

    private void OnEnable()
    {
        MakeItRain.OnMakeItRain += SpawnFallingHearts;
    }

    private void OnDisable()
    {
        MakeItRain.OnMakeItRain -= SpawnFallingHearts;
    }

    private void SpawnFallingHearts()
    {
        StartCoroutine(MakeItRainRoutine());
    }

    /// <summary>
    /// Each OnMakeItRain event starts another copy of this routine, and each copy raises
    /// OnRainFinished once when it ends.
    /// </summary>
    private IEnumerator MakeItRainRoutine()
    {
        //Delay the start so everything is in it's place.
        yield return new WaitForSeconds(1f);

        float totalTime = 0;
        // This local shadows the constant, so the constant is reached through the class name
        // below.
        float spawnTime = 0;

        while (totalTime < 4)
        {
            totalTime += Time.deltaTime;
            spawnTime += Time.deltaTime;

            if (spawnTime >= HeartRainSpawner.spawnTime)
            {
                // Subtracting instead of zeroing keeps the leftover time, so the rate stays near
                // five hearts per second on uneven frames; at most one heart spawns per frame.
                spawnTime -= HeartRainSpawner.spawnTime;

                // The spawner itself is moved, so the heart is created at the spawner's world
                // position inside this random box.
                localPosition          = new Vector3(Random.Range(-90f, 90f), Random.Range(46f, 56f), Random.Range(-100f, -150f));
                transform.localPosition = localPosition;

                var fallingHeart = Instantiate(FallingHeart,
                                               transform.position,
                                               transform.rotation);

                fallingHeart.transform.parent = transform.parent;
            }

            yield return null;
        }

        //Wait 2 seconds before finishing the background effect.
        yield return new WaitForSeconds(2f);

        if (OnRainFinished != null) OnRainFinished();
    }
}
