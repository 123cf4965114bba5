/*
 * Spinning gift box that scales up when it starts. When pressed, it plays two sounds, spawns an
 * explosion and two gift objects, then destroys itself. Each gift is given the box's parent, so it
 * stays in the same hierarchy after the box is gone.
 */
using UnityEngine;
using System.Collections;

public class HalloweenGiftBox : MonoBehaviour
{
	[SerializeField] private GameObject GiftBoxExplosion;
	[SerializeField] private GameObject HorrifiedHumanGift;
	[SerializeField] private GameObject GhoulGobblerGift;
	[SerializeField] private AudioClip GiftAudioClip;
	[SerializeField] private AudioClip OpenGift;

	void Start ()
	{
		StartCoroutine(ScaleIn());
	}

	void Update ()
	{
		transform.Rotate(0.0f, Time.deltaTime * 60.0f, 0.0f);
	}

	void ButtonPress()
	{
		
		// START Play start-up audio. ------------------------------------------------
		AudioManager.Instance.PlayAudioClip(GiftAudioClip, 1.0f, 0.5f);
		// END Play start-up audio. --------------------------------------------------
		
		AudioManager.Instance.PlayAudioClip(OpenGift, 1.0f, 0.8f);
		
		// Instantiate explosion.
		Instantiate(GiftBoxExplosion, transform.position, transform.rotation);
		
		// Instantiate the Horrified Human and the Ghoul Gobbler...
		GameObject gift = Instantiate(HorrifiedHumanGift, transform.position - new Vector3(1.5f, 1.0f, 0.0f), transform.rotation);
		gift.transform.parent = transform.parent;
		// The offsets mirror in x: the first gift sits 1.5 to the left, this one 1.5 to the right,
		// and both sit 1 below.
		gift = Instantiate(GhoulGobblerGift, transform.position - new Vector3(-1.5f, 1.0f, 0.0f), transform.rotation);
		gift.transform.parent = transform.parent;
		
		// Destroy this Gift Box
		Destroy(gameObject);
	}

	IEnumerator ScaleIn()
	{
		// Start small.
		Vector3 scale = transform.localScale;
		Vector3 targetScale = new Vector3(1.6f, 1.6f, 1.6f);
		float progress = 0;
		
		// Run until full size.
		while (progress < 1.0f)
		{
			// With a fixed step of 0.02 s, progress rises 0.012 per step, so the loop ends after
			// about 84 steps.
			progress += Time.fixedDeltaTime * 0.6f;
			// Lerping from the already updated scale makes the growth ease out.
			scale = Vector3.Lerp(scale, targetScale, progress);
			transform.localScale = scale;
			
			yield return new WaitForFixedUpdate();
		}
		
		transform.localScale = targetScale;
	}
}
