/*
 * Registers itself as the static instance and hides its object when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blocker : MonoBehaviour
{
    public static Blocker instance;

    void Start()
    {
        instance = this;
        gameObject.SetActive(false);
    }
    public void Show()
    {
    }
    public void Hide()
    {
    }
}
