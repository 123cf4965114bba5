/*
 * Positions the play button and loads the gameplay scene for the chosen character. Selection or
 * purchase events place the button and set sceneName. A tap saves the character, starts an async
 * load, may show an ad, and passes the load operation to listeners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

public class LoadGameplayScene : MonoBehaviour
{
	const float yPosition = -4.9f, offScreenPosition = -50f;

    public delegate void LoadGameplayAction(AsyncOperation async);
    public static event LoadGameplayAction OnLoadGameplayScene;

    AsyncOperation sceneLoading;
    Vector3 localPosition;

    string sceneName = "Delivery Dude";

    void OnEnable() 
    {
        CharacterModel.OnCharacterSelected += SetScene;
        BuyButton.OnPurchaseCharacter += SetScene;
        Characters.OnUnlockedCharacterTapped += ButtonPress;
	}

    void OnDisable()
    {
        CharacterModel.OnCharacterSelected -= SetScene;
        BuyButton.OnPurchaseCharacter -= SetScene;
        Characters.OnUnlockedCharacterTapped -= ButtonPress;
	}

    void SetScene(CharacterModel character) 
    {
		// Locked characters hide the button at y -50. The field's x and z are never set, so both
		// placements use x and z of 0.
		if (!character.IsUnlocked) {
			localPosition.y = offScreenPosition;
			this.transform.localPosition = localPosition;
			return;
		}

        localPosition.y = yPosition;
        this.transform.localPosition = localPosition;
        sceneName = character.Name;
	}

    void ButtonPress() 
    {
        P31Prefs.SetString("CurrentCharacter", sceneName);
        sceneLoading = SceneManager.LoadSceneAsync(sceneName);

		// When Show returns true, sound and music are muted, and the ad callback turns them back
		// on.
		if (AdManager.instance.Show(() => {
			AudioManager.Instance.EnableSoundEffects();
			SpinMasterDJ.Instance.TurnOnMusic();
		})) {
			AudioManager.Instance.DisableSoundEffects();
			SpinMasterDJ.Instance.TurnOffMusic();
		}

        if (OnLoadGameplayScene != null) 
        {
            OnLoadGameplayScene(sceneLoading);
        }
	}
}
