/*
 * Starts gameplay when a replay or instruction-button event fires. It calls UCP.Hide, raises
 * OnTransitionIn, then passes the gameplay music assigned in the inspector to any
 * OnAssignGameplayMusic listeners.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {

	[SerializeField]
	AudioClip GameplayMusic;

	public delegate void DefaultAction ();
	public static event DefaultAction OnTransitionIn;

	public delegate void AssignMusicAction (AudioClip music);
	public static event AssignMusicAction OnAssignGameplayMusic;

	void OnEnable ()
	{
		PreviousSceneManager.OnReplayLevel += StartGameplay;
		InstructionButton.OnInstructionButton += StartGameplay;
	}
	
	void OnDisable ()
	{
		PreviousSceneManager.OnReplayLevel -= StartGameplay;
		InstructionButton.OnInstructionButton -= StartGameplay;
	}

	void StartGameplay ()
	{
		// Runs before either event is raised, even when neither event has any subscribers.
		UCP.Hide ();
		
		if (OnTransitionIn != null)
			OnTransitionIn ();
		
		if (OnAssignGameplayMusic != null)
			OnAssignGameplayMusic (GameplayMusic);
	}
}
