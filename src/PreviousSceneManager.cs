using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Raises OnReplayLevel when a loaded scene has the same build index as the last one, i.e. a
/// replay.
/// </summary>
public class PreviousSceneManager : MonoBehaviour
{
    public delegate void DefaultAction();
    
    public static event DefaultAction OnReplayLevel;

    // We'll use this to see if a scene is "new" or not, new scenes will cause index to not match, old scenes will
    private int previousScene = -1;

    void OnEnable ()
    {
        Player.OnStartGame += SetPreviousScene;
        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }
    void OnDisable ()
    {
        Player.OnStartGame -= SetPreviousScene;
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }

    void SetPreviousScene ()
    {
        // Records the scene when play starts, so reloading it counts as a replay.
        previousScene = SceneManager.GetActiveScene().buildIndex;
    }

	void OnSceneWasLoaded (Scene newScene, LoadSceneMode loadSceneMode)
    {
		// Sets time scale back to 1 on every load, in case the last scene paused or slowed time.
		Time.timeScale = 1;
        
        if(previousScene == newScene.buildIndex && OnReplayLevel != null)
        {
			OnReplayLevel();
		}

		// Updated after the compare so the next load is checked against this scene.
		previousScene = newScene.buildIndex;
	}
}
