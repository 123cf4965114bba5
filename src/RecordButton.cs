/*
 * Drives a record button whose label and colour show the saved "AllowRecording" preference: 0
 * shows Record in blue, anything else shows Recording in red-pink. Awake sets the object inactive
 * at once. A press raises OnRecordButtonPressed and then reads the preference again. The four
 * Recording event handlers set one of the two looks directly without reading the preference.
 */
using I2.Loc;
using Prime31;
using TMPro;
using UnityEngine;

public class RecordButton : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro MyText;

    private Renderer myRenderer;

    private Color notRecording;
    private Color recording;

    public delegate void DefaultAction();
    public static event DefaultAction OnRecordButtonPressed;

    private void Awake()
    {
        gameObject.SetActive(false);
        myRenderer = GetComponent<Renderer>();

        // These two colours are used for both the text and the button material.
        notRecording = new Color(0.25f, 0.53f, 0.99f);
        recording    = new Color(0.88f, 0f, 0.34f);

        AssignButton();
    }

    private void OnEnable()
    {
        LocalizationManager.OnLocalizeEvent += AssignButton;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLocalizeEvent -= AssignButton;
    }

    public void ButtonPress()
    {
        if (OnRecordButtonPressed != null) OnRecordButtonPressed();
        // Refreshing after the event shows at once any change a listener made to the preference
        // during the event.
        AssignButton();
    }

    private void AssignButton()
    {
        // The renderer is fetched here if it is still unset, so this works even when it runs
        // before Awake has set it.
        if (myRenderer == null) myRenderer = GetComponent<Renderer>();

        if (P31Prefs.GetInt("AllowRecording", 0) == 0)
        {
            MyText.text       = ScriptLocalization.Main_Menu.Record;
            MyText.color      = notRecording;
            // Renderer.material gives this renderer its own material instance, so other objects
            // sharing the material keep their colour.
            myRenderer.material.color = notRecording;
        }
        else
        {
            MyText.text       = ScriptLocalization.Main_Menu.Recording___;
            MyText.color      = recording;
            myRenderer.material.color = recording;

        }
    }

    /// <summary>
    /// A failed start falls back to the Record look.
    /// </summary>
    private void RecordingFailedToStartEvent(string error)
    {
        MyText.text       = ScriptLocalization.Main_Menu.Record;
        MyText.color      = notRecording;
        myRenderer.material.color = notRecording;
    }

    private void RecordingStartedEvent()
    {
        MyText.text       = ScriptLocalization.Main_Menu.Recording___;
        MyText.color      = recording;
        myRenderer.material.color = recording;
    }

    /// <summary>
    /// A failed stop shows the Record look too, as a normal stop does.
    /// </summary>
    private void RecordingFailedToStopEvent(string error)
    {
        MyText.text       = ScriptLocalization.Main_Menu.Record;
        MyText.color      = notRecording;
        myRenderer.material.color = notRecording;
    }

    private void RecordingStoppedEvent()
    {
        MyText.text       = ScriptLocalization.Main_Menu.Record;
        MyText.color      = notRecording;
        myRenderer.material.color = notRecording;
    }
}
