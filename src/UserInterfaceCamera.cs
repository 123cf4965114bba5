using System.Collections;
using UnityEngine;

/// <summary>
/// The gameplay UI camera, parent of the main menu and the game-over menu. The main menu slides
/// out when a run starts; a short while after the energy runs out, unless another life comes
/// first, the game-over menu slides in and the game-over screen is announced.
/// </summary>
public class UserInterfaceCamera : MonoBehaviour
{
	public delegate void DefaultAction ();
	public static event DefaultAction OnActivateGameOverScreen;

	/// <summary>
	/// Suffix of the game-over term that names what the score counts, e.g. "Deliveries".
	/// </summary>
	public string ObjectiveText = "Deliveries";

	/// <summary>
	/// The character's model prefab, shown in the menus by SpawnCharacterModel.
	/// </summary>
	public GameObject CharacterModel;

	/// <summary>
	/// Both slide through their SmoothTransition (MainMenu on the main menu), whose transitions
	/// are protected, so they are reached by message. The game-over menu wakes at game over.
	/// </summary>
	[SerializeField]
	private GameObject MainMenu;
	[SerializeField]
	private GameObject GameOverMenu;

	[SerializeField]
	private float gameOverDelay = 1.5f;

	void OnEnable ()
	{
		Player.OnStartGame += TransitionOutMainMenu;
		EnergyBar.OnEnergyDepleted += GameOver;
		EnergyBar.OnCrashDepleted += GameOver;
		EnergyBar.OnAnotherLife += AnotherLife;
	}

	void OnDisable ()
	{
		Player.OnStartGame -= TransitionOutMainMenu;
		EnergyBar.OnEnergyDepleted -= GameOver;
		EnergyBar.OnCrashDepleted -= GameOver;
		EnergyBar.OnAnotherLife -= AnotherLife;
	}

	void TransitionOutMainMenu ()
	{
		MainMenu.SendMessage("TransitionOut");
	}

	void GameOver ()
	{
		StopAllCoroutines();
		StartCoroutine(ActivateGameOverScreen());
	}

	void AnotherLife ()
	{
		// Cancels a game-over screen still waiting to show.
		StopAllCoroutines();
	}

	IEnumerator ActivateGameOverScreen ()
	{
		yield return new WaitForSeconds(gameOverDelay);

		GameOverMenu.SetActive(true);
		GameOverMenu.SendMessage("TransitionIn");

		if (OnActivateGameOverScreen != null)
			OnActivateGameOverScreen();
	}
}
