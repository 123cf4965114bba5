/*
 * On awake, loads the scene named by the CurrentCharacter preference, or "Delivery Dude" when it
 * is unset.
 */
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    void Awake()
    {
        SceneManager.LoadScene(P31Prefs.GetString("CurrentCharacter", "Delivery Dude"));
    }
}
