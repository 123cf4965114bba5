/*
 * Sends the player from the character screen back to the gameplay scene of the first character
 * that SetActiveCharacter reported. It stores that first character and also the latest character
 * selected through CharacterModel. On the escape event it scales the selected character down and
 * the first one up, saves the first one's name as CurrentCharacter, and starts loading the scene
 * with that name. Listeners of OnLoadGameplayScene then receive the load operation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour
{
	public delegate void LoadGameplayAction (AsyncOperation async);
	public static event LoadGameplayAction OnLoadGameplayScene;

	private AsyncOperation sceneLoading;
	private CharacterModel firstCharacter;
	private CharacterModel activeCharacter;

	void OnEnable ()
	{
		SetActiveCharacter.OnCurrentCharacterAction += SetFirstCharacter;
		CharacterModel.OnCharacterSelected += SetScene;
		EscapeButton.OnEscapeButtonAction += ButtonPress;
	}

	void OnDisable ()
	{
		SetActiveCharacter.OnCurrentCharacterAction -= SetFirstCharacter;
		CharacterModel.OnCharacterSelected -= SetScene;
		EscapeButton.OnEscapeButtonAction -= ButtonPress;
	}

	private void SetFirstCharacter (CharacterModel firstCharacter)
	{
		this.firstCharacter = firstCharacter;
	}

	private void SetScene (CharacterModel currentCharacter)
	{
		activeCharacter = currentCharacter;
	}

	/// <summary>
	/// Both characters must already have been reported by their events before an escape press,
	/// because this method calls through both without a check.
	/// </summary>
	private void ButtonPress ()
	{
		activeCharacter.ScaleDown();
		firstCharacter.ScaleUp();
		Prime31.P31Prefs.SetString("CurrentCharacter", firstCharacter.Name);
		sceneLoading = SceneManager.LoadSceneAsync(firstCharacter.Name);

		// Show returns a bool; when it is true, sound effects and music are turned off here, and
		// the callback passed to Show turns them back on.
		if (AdManager.instance.Show(() => {
			AudioManager.Instance.EnableSoundEffects();
			SpinMasterDJ.Instance.TurnOnMusic();
		}))
		{
			AudioManager.Instance.DisableSoundEffects();
			SpinMasterDJ.Instance.TurnOffMusic();
		}

		if (OnLoadGameplayScene != null)
		{
			OnLoadGameplayScene(sceneLoading);
		}
	}
}
