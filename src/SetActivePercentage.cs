/*
 * On enable, shows one random object from the list with probability PercentageActive, a 0 to 1
 * fraction, so 0.3 gives about 30%; it hides that object on disable.
 */
using UnityEngine;

public class SetActivePercentage : MonoBehaviour 
{
	[SerializeField] GameObject[] RandomObjects;
	[SerializeField] float PercentageActive;

	int current = -1;

	void OnEnable()
	{
		if (Random.value < PercentageActive)
		{
			current = Random.Range(0, RandomObjects.Length);
			RandomObjects[current].SetActive(true);
		}
	}

	void OnDisable()
	{
		if (current != -1 && RandomObjects[current] != null)
		{
			RandomObjects[current].SetActive(false);
			current = -1;
		}
	}
}
