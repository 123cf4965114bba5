using UnityEngine;
using Prime31;
using System.Collections;

/// <summary>
/// Saves the character unlock, then flies the gift into the vehicle display.
/// </summary>
public class TheGift : MonoBehaviour
{
	/// <summary>
	/// Forms the prefs key "&lt;name&gt; Unlocked", which must match the keys the gift box spawners
	/// check.
	/// </summary>
	[SerializeField] private string CharacterToUnlock;
	[SerializeField] private AudioClip PurchaseFanfare;
	[SerializeField] private GameObject NewArrow;

	void Start ()
	{
		// Setting unlocks.
		P31Prefs.SetInt(CharacterToUnlock + " Unlocked", 1);
		StartCoroutine(TransitionIntoShoppingCart());
	}

	void Update ()
	{
		transform.Rotate(0.0f, Time.deltaTime * 360.0f, 0.0f);
	}

	IEnumerator TransitionIntoShoppingCart()
	{
		// Wait a moment to locate the car.
		yield return new WaitForSeconds(2.25f);

		// Find the car.
		GameObject vehicles = GameObject.FindGameObjectWithTag("Vehicles");
		// Fails if no object is tagged "Vehicles" in the scene.
		transform.parent = vehicles.transform;
				
		// Move this gift to the place where the new character will be.
		Vector3 position = transform.localPosition;
		Vector3 scale = transform.localScale;
		Vector3 targetPosition = new Vector3(0, -0.5f, -10f);
		Vector3 targetScale = new Vector3(0.5f, 0.5f, 0.5f);
		float progress = 0.0f;

		while (progress < 1.0f)
		{
			// Progress reaches 1 after about 0.83 seconds of fixed time.
			progress += Time.fixedDeltaTime * 1.2f;
			position = Vector3.Lerp(position, targetPosition, progress);
			scale = Vector3.Lerp(scale, targetScale, progress);
			transform.localPosition = position;
			transform.localScale = scale;

			yield return new WaitForFixedUpdate();
		}

		// Purchase Fanfare.
		AudioManager.Instance.PlayAudioClip(PurchaseFanfare, 1.0f, 0.6f);

		// Add the new arrow on top of the Gift.
		if (NewArrow != null)
		{
			GameObject newArrowInstance = Instantiate(NewArrow);
			newArrowInstance.transform.parent = transform.parent;
			// Places the arrow beside the gift, tilted 40 degrees and shown at double size.
			newArrowInstance.transform.localPosition = new Vector3(1.1f, 1.0f, 0);
			newArrowInstance.transform.localEulerAngles = new Vector3(0, 0, 40.0f);
			newArrowInstance.transform.localScale = Vector3.one * 2.0f;
		}			

		// Destroy this Gift.
		Destroy(gameObject);
	}
}
