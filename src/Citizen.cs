/*
 * Randomizes a citizen's look each time it is enabled by turning on one random hair, shirt and
 * pants object. It turns those same picks off when disabled, so the next enable chooses again.
 */
using UnityEngine;

public class Citizen : MonoBehaviour
{
	[SerializeField] GameObject[] HairStyles;
	[SerializeField] GameObject[] Shirts;
	[SerializeField] GameObject[] Pants;

	/// <summary>
	/// -1 means nothing was picked for that slot, as when its array is empty, and OnDisable then
	/// skips the slot.
	/// </summary>
	int currentHair = -1;
	int currentShirt = -1;
	int currentPants = -1;

	//---------------------------

	void OnEnable ()
	{
		if(HairStyles.Length > 0)
		{
			currentHair = Random.Range(0, HairStyles.Length);
			HairStyles[currentHair].SetActive(true);
		}

		if(Shirts.Length > 0)
		{
			currentShirt = Random.Range(0, Shirts.Length);
			Shirts[currentShirt].SetActive(true);
		}

		if(Pants.Length > 0)
		{
			currentPants = Random.Range(0, Pants.Length);
			Pants[currentPants].SetActive(true);
		}
	}

	void OnDisable ()
	{
		if(currentHair != -1)
		{
			if(HairStyles[currentHair] != null)
			{
				HairStyles[currentHair].SetActive(false);
			}
		}

		if(currentShirt != -1)
		{
			if(Shirts[currentShirt] != null)
			{
				Shirts[currentShirt].SetActive(false);
			}
		}

		if(currentPants != -1)
		{
			if(Pants[currentPants] != null)
			{
				Pants[currentPants].SetActive(false);
			}
		}


	}
}
