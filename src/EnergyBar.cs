/*
 * Tracks the player's energy as this object's local scale: x is the fill level, clamped at 1 and
 * floored at 0, and z collapses to 0 when energy runs out and returns to 1 on revival. Energy
 * drains each frame at decayRate, drops on crashes and rises on gas tank pickups, and the bar's
 * color follows a gradient sampled at the fill. Reaching a destination pauses drain and raises
 * OnInvincible; a finished delivery resumes it a second later with OffInvincible. Running dry
 * raises OnEnergyDepleted when drain caused it or OnCrashDepleted when a crash did, and a later
 * pickup raises OnAnotherLife.
 */
using UnityEngine;
using System.Collections;

public class EnergyBar : MonoBehaviour 
{
    public delegate void DefaultAction();
    public static event DefaultAction OnEnergyDepleted;
    public static event DefaultAction OnCrashDepleted;
    public static event DefaultAction OnInvincible;
    public static event DefaultAction OffInvincible;
    public static event DefaultAction OnAnotherLife;
    public float DecayRate { get { return decayRate; } }

    [SerializeField]
    private float decayRate;
    [SerializeField]
    private float energyDecrease;
    [SerializeField]
    private float energyIncrease;
    private Vector3 energy;
    private bool isEnergyDepleted;
    private bool isCrashed;
    [SerializeField]
    private AudioClip FuelOutAudioClip;
    [SerializeField]
    private AudioClip FuelInAudioClip;
    [SerializeField]
    private Gradient energyColor;
    private Renderer myRenderer;
    /// <summary>
    /// Starts paused so the bar does not drain until Player.OnStartGame unpauses it.
    /// </summary>
    private bool pauseEnergy = true;

    /// <summary>
    /// Virtual so a subclass can replace the whole subscription set.
    /// </summary>
    protected virtual void OnEnable()
	{
        CitizenMovement.OnCrash += DecreaseEnergy;
        Scooter.OnCrash += DecreaseEnergy;
        SidewalkAccessory.OnCrash += DecreaseEnergy;
        Player.OnBoundaryCrash += DecreaseEnergy;

		GasTank.OnGasTankCollected += IncreaseEnergy;
        DestinationBox.OnDestinationReached += PauseEnergy;
        Player.OnFinishedDelivery += UnpauseEnergy;
        Player.OnStartGame += UnpauseEnergyImmediate;

        PlayerRampage.OnBoundaryHit += GoatEnergyLoss;

        PlayerRobbers.OnPoliceHit += DecreaseEnergy;

        // Slick Skater
        SlickSkater.OnJump += SlickSkaterInvincible;
    }

    protected virtual void OnDisable()
	{
        CitizenMovement.OnCrash -= DecreaseEnergy;
        Scooter.OnCrash -= DecreaseEnergy;
        SidewalkAccessory.OnCrash -= DecreaseEnergy;
        Player.OnBoundaryCrash -= DecreaseEnergy;

        GasTank.OnGasTankCollected -= IncreaseEnergy;
        DestinationBox.OnDestinationReached -= PauseEnergy;
        Player.OnFinishedDelivery -= UnpauseEnergy;
        Player.OnStartGame -= UnpauseEnergyImmediate;

        PlayerRampage.OnBoundaryHit -= GoatEnergyLoss;

        PlayerRobbers.OnPoliceHit -= DecreaseEnergy;

        // Slick Skater
        SlickSkater.OnJump -= SlickSkaterInvincible;
    }

    protected void PauseEnergy(Vector3 destinationPosition)
    {
        // Stopping coroutines cancels any pending delayed unpause, so an earlier delivery or
        // skater jump cannot end this new pause early.
        StopAllCoroutines();
        pauseEnergy = true;

        if (OnInvincible != null)
            OnInvincible();
    }

    protected void UnpauseEnergyImmediate()
    {
        pauseEnergy = false;

        if (OffInvincible != null)
            OffInvincible();
    }

    protected void UnpauseEnergy()
    {
        StartCoroutine(UnpauseEnergyRoutine());
    }

    protected void SlickSkaterInvincible()
    {
        StopAllCoroutines();
        pauseEnergy = true;

        if (OnInvincible != null)
            OnInvincible();

        // Each jump restarts a 1.25 s invincibility window, since the previous window's coroutine
        // was stopped above.
        StartCoroutine(UnpauseSlickSkaterEnergyRoutine());
    }

    IEnumerator UnpauseSlickSkaterEnergyRoutine()
    {
        yield return new WaitForSeconds(1.25f);
        UnpauseEnergyImmediate();
    }

    IEnumerator UnpauseEnergyRoutine()
    {
        yield return new WaitForSeconds(1.0f);
        UnpauseEnergyImmediate();
    }

    private void Start()
    {
        // Energy starts from the scale set in the scene, while the color starts at the gradient's
        // full end.
        energy = transform.localScale;
        myRenderer = GetComponent<Renderer>();
        myRenderer.material.color = energyColor.Evaluate(1);
    }


    private void Update()
    {
        UpdateEnergy();
    }

    private void UpdateEnergy()
    {
        if (isEnergyDepleted)
            return;

        // Color is refreshed even while paused, but freezes once energy is depleted.
        myRenderer.material.color = energyColor.Evaluate(energy.x);

        if (pauseEnergy)
            return;

        energy.x -= Time.deltaTime * decayRate;

        CheckIfDepleted();
        transform.localScale = energy;
    }
	protected void IncreaseEnergy()
	{
		// A pickup while depleted revives the bar: flags clear, depth is restored and
		// OnAnotherLife lets listeners resume; energy then rises from 0 by energyIncrease, e.g. to
		// 0.3 if that is the setting.
		if (isEnergyDepleted)
		{
			isEnergyDepleted = false;
			isCrashed = false;
			energy.z = 1.0f;
            if (OnAnotherLife != null)
                OnAnotherLife();
        }
        AudioManager.Instance.PlayAudioClip(FuelInAudioClip, 1.0f, 0.6f);

        energy.x += energyIncrease;

        CheckIfFull();
        transform.localScale = energy;
	}
    protected void DecreaseEnergy()
    {
        // Crashes cost nothing while paused, between OnInvincible and OffInvincible, or after
        // depletion.
        if (pauseEnergy || isEnergyDepleted)
            return;

        energy.x -= energyDecrease;

        CheckIfFull();
        // Going below zero here counts as a crash depletion: isCrashed is set and OnCrashDepleted
        // is raised without the fuel-out clip.
        CheckIfCrashDepleted();
        transform.localScale = energy;
    }

    /// <summary>
    /// Special function just for the Goat, they get more energy when they run into boundary
    /// </summary>
    private void GoatEnergyLoss()
    {
        if (pauseEnergy || isEnergyDepleted)
            return;

        // Adds energyIncrease under the same pause and depletion guards as DecreaseEnergy.
        energy.x += energyIncrease;

        CheckIfFull();
        CheckIfDepleted();
        transform.localScale = energy;
    }

	private void CheckIfDepleted()
	{
		// Skipped after a crash depletion until a pickup clears isCrashed.
		if (energy.x < 0.0f && !isEnergyDepleted && !isCrashed)
		{
			energy.x = 0.0f;
			energy.z = 0.0f;
			isEnergyDepleted = true;
            AudioManager.Instance.PlayAudioClip(FuelOutAudioClip, 1.0f, 0.6f);

            if (OnEnergyDepleted != null)
                OnEnergyDepleted();
        }
	}
    private void CheckIfCrashDepleted()
    {
        if (energy.x < 0.0f && !isEnergyDepleted)
        {
            energy.x = 0.0f;
            energy.z = 0.0f;
            isEnergyDepleted = true;
            isCrashed = true;
            if (OnCrashDepleted != null)
                OnCrashDepleted();
        }
    }

	private void CheckIfFull()
	{
		if (energy.x > 1.0f)
        {
            energy.x = 1.0f;
        }
	}

    /// <summary>
    /// Sets the decay rate based on what objecjt is spawned on the Destnation box panel
    /// </summary>
    /// <param name="newDecayRate"></param>
    public void SetDecayRate(float newDecayRate)
    {
        decayRate = newDecayRate;
    }
}
