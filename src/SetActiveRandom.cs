/*
 * On each enable, moves one randomly chosen object to this transform's position and rotation and
 * activates it, then deactivates it on disable; an empty list does nothing.
 */
using UnityEngine;

public class SetActiveRandom : MonoBehaviour
{
	[SerializeField] GameObject[] RandomGameObjects;

	int currentRandomObject = -1;

	void OnEnable()
	{
		if(RandomGameObjects.Length > 0)
		{
			currentRandomObject = Random.Range(0, RandomGameObjects.Length);

			RandomGameObjects[currentRandomObject].transform.position = transform.position;
			RandomGameObjects[currentRandomObject].transform.rotation = transform.rotation;

			RandomGameObjects[currentRandomObject].SetActive(true);
		}
	}

	void OnDisable()
	{
		if (currentRandomObject != -1 && RandomGameObjects[currentRandomObject] != null)
		{
			RandomGameObjects[currentRandomObject].SetActive(false);
		}
	}
}
