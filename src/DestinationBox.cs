/*
 * Acts as a delivery drop zone: when the player enters its trigger while alive, it plays a clip,
 * raises the static OnDestinationReached event with its own position, and fades its material,
 * arrow and particle colors before deactivating itself. EnergyBar's depletion and extra-life
 * events toggle a flag that blocks the trigger while the player is out of energy. It also
 * deactivates once the main camera is more than 20 units past it in z, and OnEnable restores full
 * alpha so a reused box starts opaque.
 */
using UnityEngine;
using System.Collections;

public class DestinationBox : MonoBehaviour 
{
    public delegate void DestinationReachedAction(Vector3 position);
    public static event DestinationReachedAction OnDestinationReached;
    private const float screenDistance = 20;
    [SerializeField]
    private Renderer arrowRenderer;
    [SerializeField]
    private ParticleSystem emitter;
    private Renderer myRenderer;
    private Color currentColor;
    private Color emitterColor;
    private bool isDestinationReached;
    private bool isPlayerDead;
    [SerializeField]
    private AudioClip DropZone;

    private void Awake()
    {
        // Reading renderer.material gives this renderer its own material instance, so the fade
        // below changes only this box.
        myRenderer = GetComponent<Renderer>();
        currentColor = myRenderer.material.color;
        emitterColor = emitter.startColor;
    }

	private void OnEnable()
	{
        currentColor.a = 1;
        emitterColor.a = 1;
        arrowRenderer.material.color = currentColor;
        myRenderer.material.color = currentColor;
        emitter.startColor = emitterColor;
        // Clearing both flags on each enable lets a deactivated box trigger again.
        isDestinationReached = false;
        isPlayerDead = false;
        EnergyBar.OnEnergyDepleted += Disable;
        EnergyBar.OnCrashDepleted += Disable;
        EnergyBar.OnAnotherLife += Enable;
    }
    private void OnDisable()
    {
        EnergyBar.OnEnergyDepleted -= Disable;
        EnergyBar.OnCrashDepleted -= Disable;
        EnergyBar.OnAnotherLife -= Enable;
    }
    private void Disable()
    {
        isPlayerDead = true;
    }
    private void Enable()
    {
        isPlayerDead = false;
    }
    private void Update()
    {
        Vector3 cameraPosition = Camera.main.transform.position;

        if (cameraPosition.z > transform.position.z + screenDistance)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // isDestinationReached makes the trigger fire at most once per activation, even if the
        // player re-enters during the fade.
        if (other.CompareTag("Player") && !isDestinationReached && !isPlayerDead)
        {
            AudioManager.Instance.PlayAudioClip(DropZone, 1.0f, 0.6f);
            isDestinationReached = true;
            if (OnDestinationReached != null)
                OnDestinationReached(transform.position);
            StartCoroutine(FadeOut());
        }
    }
    /// <summary>
    /// Smooth transition where the alpha fades out before switchin the box to inactive
    /// </summary>
    IEnumerator FadeOut()
    {
        // Alpha drops 2.2 per second from 1, reaching 0 after about 0.45 s and -2 after about 1.36
        // s, when the box is deactivated.
        while (currentColor.a > -2)
        {
            currentColor.a -= Time.deltaTime * 2.2f;
            emitterColor.a = currentColor.a;
            arrowRenderer.material.color = currentColor;
            myRenderer.material.color = currentColor;
            emitter.startColor = emitterColor;
            yield return null;
        }
        gameObject.SetActive(false);
    }

}
