using UnityEngine;
using System.Collections;

/// <summary>
/// Spinning gift box that grows in, dodges the rain cloud, and on press swaps itself for the
/// unlocked character.
/// </summary>
public class GiftBox : MonoBehaviour
{

	[SerializeField] private GameObject GiftBoxExplosion;
	[SerializeField] private GameObject TheGrumpyGift;
	[SerializeField] private AudioClip GiftAudioClip;
	[SerializeField] private AudioClip OpenGift;

	/// <summary>
	/// Back and forward moves must stay paired and equal, or the box drifts 10 units with each
	/// rain.
	/// </summary>
	void OnEnable()
	{
		// Move gifts back when the cloud appears.
		MakeItRain.OnMakeItRain += MoveGiftBack;
		// Move gift foward after cloud.
		HeartRainSpawner.OnRainFinished += MoveGiftForward;
	}

	void OnDisable()
	{
		// Move gifts back when the cloud appears.
		MakeItRain.OnMakeItRain -= MoveGiftBack;
		// Move gift foward after cloud.
		HeartRainSpawner.OnRainFinished -= MoveGiftForward;
	}

	void Start ()
	{
		StartCoroutine(ScaleIn());
	}

	void Update ()
	{
		// Spins at 60 degrees per second whatever the frame rate.
		transform.Rotate(0.0f, Time.deltaTime * 60.0f, 0.0f);
	}

	void MoveGiftBack()
	{
		transform.localPosition += new Vector3(0, 0, 10.0f);
	}

	void MoveGiftForward()
	{
		transform.localPosition += new Vector3(0, 0, -10.0f);
	}

	void ButtonPress()
	{
		// START Play start-up audio. ------------------------------------------------
		AudioManager.Instance.PlayAudioClip(GiftAudioClip, 1.0f, 0.5f);
		// END Play start-up audio. --------------------------------------------------
				
		AudioManager.Instance.PlayAudioClip(OpenGift, 1.0f, 0.8f);
				
		// Instantiate explosion.
		Instantiate(GiftBoxExplosion, transform.position, transform.rotation);

		// Instantiate the Grumpy Goat...
		GameObject gift = Instantiate(TheGrumpyGift, transform.position - new Vector3(0.0f, 1.0f, 0.0f), transform.rotation);
		// Parents the character to the box's parent so it stays under the same hierarchy after the
		// box is destroyed.
		gift.transform.parent = transform.parent;
		
		// Destroy this Gift Box
		Destroy(gameObject);
	}

	/// <summary>
	/// Grows the box to 1.6 times its size, stepping once per physics tick.
	/// </summary>
	IEnumerator ScaleIn()
	{
		// Start small.
		Vector3 scale = transform.localScale;
		Vector3 targetScale = new Vector3(1.6f, 1.6f, 1.6f);
		float progress = 0;

		// Run until full size.
		while (progress < 1.0f)
		{
			// Progress reaches 1 after about 1.67 seconds of fixed time.
			progress += Time.fixedDeltaTime * 0.6f;
			// Lerps from the already moved scale, so growth eases out rather than running
			// linearly.
			scale = Vector3.Lerp(scale, targetScale, progress);
			transform.localScale = scale;

			yield return new WaitForFixedUpdate();
		}

		// Snaps to the exact target in case the last step fell short.
		transform.localScale = targetScale;
	}
}
