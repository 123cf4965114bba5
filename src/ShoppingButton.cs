/*
 * On press, raises OnLoadShoppingMenu, waits 0.2 seconds so listeners can react, then loads the
 * mode select scene synchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShoppingButton : MonoBehaviour
{
    public delegate void DefaultAction();
    public static event DefaultAction OnLoadShoppingMenu;

    void ButtonPress() 
    {
        StartCoroutine(LoadShoppingScreen());
	}

    IEnumerator LoadShoppingScreen()
    {
        if (OnLoadShoppingMenu != null) 
        {
            OnLoadShoppingMenu();
        }

        // Uses scaled time, so the wait grows as Time.timeScale slows and never ends at 0.
        yield return new WaitForSeconds(0.2f);

        SceneManager.LoadScene("ModeSelectScreen");
	}
}
