/*
 * A spinning energy pickup: on first contact with the player it raises OnGasTankCollected, then
 * reparents itself under the EnergyBar-tagged object, shrinks and slides to that object's origin,
 * spawns an EnergyPop effect there and deactivates. It also deactivates once the camera is 20
 * units past it, and on disable it moves back under the energy pool object.
 */
using UnityEngine;
using System.Collections;

public class GasTank : MonoBehaviour 
{
    public delegate void DefaultAction();
    public static event DefaultAction OnGasTankCollected;
    private const float screenDistance = 20;

    private GameObject player;
    private bool isCollected;
    [SerializeField]
    private GameObject EnergyPop;

	private void OnEnable()
	{
        isCollected = false;
        // Restores scale because the collection transition shrinks it toward zero.
        transform.localScale = Vector3.one * .75f;
	}
	private void OnDisable()
	{
        Invoke("ReturnToPool", 0f);
    }
    private void ReturnToPool()
    {
        transform.parent = ObjectPools.CurrentObjectPool.EnergyPool.gameObject.transform;
    }
    private void Update()
    {
        transform.Rotate(0, Time.deltaTime * 180, 0);
        Vector3 cameraPosition = Camera.main.transform.position;

        if (cameraPosition.z > transform.position.z + screenDistance)
        {
            gameObject.SetActive(false);
        }
    }

	private void OnTriggerEnter(Collider other)
	{
        if (other.CompareTag("Player") && !isCollected)
        {
            isCollected = true;
            StartCoroutine(TransitionToEnergyBar());
            if (OnGasTankCollected != null)
                OnGasTankCollected();
        }
	}
    IEnumerator TransitionToEnergyBar()
    {
        GameObject energyBar = GameObject.FindGameObjectWithTag("EnergyBar");
        // Without an EnergyBar-tagged object the tank stays where it is, already collected, until
        // the camera passes it.
        if (energyBar != null)
        {
            transform.parent = energyBar.transform;
            Vector3 currentScale = transform.localScale;
            Vector3 currentPosition = transform.localPosition;
            Vector3 delta = currentPosition - Vector3.zero;

            // Each frame removes 10·dt of the current offset, about a sixth at 60 fps, and 5·dt of
            // the remaining scale; the loop stops once the squared distance is at most 0.05, about
            // 0.22 units.
            while (delta.sqrMagnitude > 0.05f)
            {
                currentScale += (Vector3.zero - currentScale) * Time.deltaTime * 5;
                transform.localScale = currentScale;
                currentPosition -= delta * Time.deltaTime * 10;
                delta = currentPosition - Vector3.zero;
                transform.localPosition = currentPosition;
                yield return null;
            }
            transform.localPosition = Vector3.zero;
            GameObject clone = Instantiate(EnergyPop, transform.position, transform.rotation);
            clone.transform.parent = energyBar.transform;
            clone.transform.rotation = Quaternion.Euler(-90, 0, 0);
            gameObject.SetActive(false);
        }
    }
}
