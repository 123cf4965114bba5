/*
 * Animates a localized loading label by appending zero to three dots, updating every 0.3 seconds.
 */
using TMPro;
using UnityEngine;
using I2.Loc;

public class LoadingText : MonoBehaviour
{
    TextMeshPro myTextMesh;
    int elipses;

    string loading;

	void Awake() 
    {
        myTextMesh = this.GetComponent<TextMeshPro>();
        elipses = 0;

        InvokeRepeating("UpdateText", 0f, 0.3f);
	}
	
	void UpdateText() 
    {
        // The counter cycles 1, 2, 3, 0, so the first call at time 0 already shows one dot, and a
        // full cycle takes 1.2 s.
        elipses++;

        if (elipses > 3) 
        {
			elipses = 0;
        }

        switch (elipses) 
        {
            case 0:
				myTextMesh.text = ScriptLocalization.Mode_Select_Screen.Loading;
                break;
            case 1:
				myTextMesh.text = ScriptLocalization.Mode_Select_Screen.Loading + ".";
                break;
            case 2:
				myTextMesh.text = ScriptLocalization.Mode_Select_Screen.Loading + "..";
                break;
            case 3:
				myTextMesh.text = ScriptLocalization.Mode_Select_Screen.Loading + "...";
                break;
		}
	}
}
