/*
 * Restarts the current scene when pressed, with an ad first when one can be shown. If Show returns
 * true, sound and music are muted, and the callback turns them back on and reloads at once;
 * otherwise the scene reloads after 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartButton : MonoBehaviour
{
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void Start()
    {
    }

    private void ButtonPress()
    {
        if (AdManager.instance.Show(() =>
            {

                AudioManager.Instance.EnableSoundEffects ();
                SpinMasterDJ.Instance.TurnOnMusic();

                StartCoroutine(RestartGameplay(0));
            })) {
                 AudioManager.Instance.DisableSoundEffects();
                 SpinMasterDJ.Instance.TurnOffMusic();

        } else {

            StartCoroutine(RestartGameplay(0.2f));
        }
    }

    /// <summary>
    /// The scene is reloaded by the active scene's build index, so the same level starts over.
    /// </summary>
    private IEnumerator RestartGameplay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
