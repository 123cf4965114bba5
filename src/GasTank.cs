using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled fuel pickup that spins, flies into the energy bar once collected, and returns to the
/// pool.
/// </summary>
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
        transform.localScale = Vector3.one * .75f;
	}
	private void OnDisable()
	{
        // Reparenting is deferred to a later frame, since a parent cannot be changed during the
        // deactivation that calls OnDisable.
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
        // The flag stops a second contact during the flight from counting twice.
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
        GameObject GUI = GameObject.FindGameObjectWithTag("EnergyBar");
        // With no EnergyBar-tagged object the tank stays where it is, active but already
        // collected.
        if (GUI != null)
        {
            transform.parent = GUI.transform;
            Vector3 goalScale = transform.localScale;
            Vector3 goalPosition = transform.localPosition;
            Vector3 delta = goalPosition - Vector3.zero;

            while (delta.sqrMagnitude > 0.05f)
            {
                goalScale += (Vector3.zero - goalScale) * Time.deltaTime * 5;
                transform.localScale = goalScale;
                // Each frame moves a share of the remaining local offset toward the bar's origin;
                // the loop ends when squared distance drops to 0.05.
                goalPosition -= delta * Time.deltaTime * 10;
                delta = goalPosition - Vector3.zero;
                transform.localPosition = goalPosition;
                yield return null;
            }
            transform.localPosition = Vector3.zero;
            GameObject clone = Instantiate(EnergyPop, transform.position, transform.rotation);
            clone.transform.parent = GUI.transform;
            clone.transform.rotation = Quaternion.Euler(-90, 0, 0);
            gameObject.SetActive(false);
        }
    }
}
