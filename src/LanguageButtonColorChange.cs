/*
 * Colours a language button's text to show whether its language is the active one, refreshed on
 * every localize event. Awake sets the first colour so it is right before any event fires.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using LocalizationManager = I2.Loc.LocalizationManager;

public class LanguageButtonColorChange : MonoBehaviour
{
    private TextMeshPro myTextMeshPro;
    [SerializeField]
    private string      Language;
    [SerializeField]
    private Color       ActiveLanguageColor;
    [SerializeField]
    private Color       InactiveLanguageColor;

    private void Awake()
    {
        myTextMeshPro = GetComponent<TextMeshPro>();
        ChangeColor();
    }

    private void OnEnable()
    {
        LocalizationManager.OnLocalizeEvent += ChangeColor;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= ChangeColor;
    }

    private void ChangeColor()
    {
        // The parent object's name is compared with the current I2 language name, so a parent
        // named English is highlighted only while English is active.
        if (LocalizationManager.CurrentLanguage == transform.parent.name)
            myTextMeshPro.color = ActiveLanguageColor;
        else
            myTextMeshPro.color = InactiveLanguageColor;
    }
}
