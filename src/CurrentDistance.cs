/*
 * Shows the player's current distance, taken as the player's z position and sampled every 0.2
 * seconds. Sampling starts when the game starts and stops when crash or energy depletion fires. It
 * restarts when another life is granted. The value is exposed through the static Instance for
 * BestDistanceTravelled.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using I2.Loc;

public class CurrentDistance : MonoBehaviour
{
    private GameObject player;
    private TextMeshPro textMesh;
    private float distance;
    public float Distance
    {
        get { return distance; }
    }
    public static CurrentDistance Instance;
    private Coroutine distanceCalculation;
    void OnEnable()
    {
        Player.OnStartGame += StartGameAction;
        // StopAllCoroutines ends every coroutine on this behaviour, which here means the sampling
        // loop.
        EnergyBar.OnCrashDepleted += StopAllCoroutines;
        EnergyBar.OnEnergyDepleted += StopAllCoroutines;
        // Restarts sampling with the player reference found at game start. It does not search for
        // the player again.
        EnergyBar.OnAnotherLife += UpdateText;
        LocalizationManager.OnLocalizeEvent += OnLocalize;
    }
    void OnDisable()
    {
        Player.OnStartGame -= StartGameAction;
        EnergyBar.OnCrashDepleted -= StopAllCoroutines;
        EnergyBar.OnEnergyDepleted -= StopAllCoroutines;
        EnergyBar.OnAnotherLife -= UpdateText;
        LocalizationManager.OnLocalizeEvent -= OnLocalize;
    }
    void Start()
    {
        Instance = this;
        distance = 0.0f;
        textMesh = GetComponent<TextMeshPro>();
        textMesh.text = ScriptLocalization.Game_Over_Screen.Distance_ + " 0.00m";
    }
    void OnLocalize()
    {
        if (textMesh == null)
        {
            textMesh = GetComponent<TextMeshPro>();
        }
        textMesh.text = ScriptLocalization.Game_Over_Screen.Distance_ + " " + distance.ToString("0.00") + "m";
    }
    void StartGameAction()
    {
        // The player is looked up by tag only here, at game start.
        player = GameObject.FindGameObjectWithTag("Player");
        UpdateText();
    }
    void UpdateText()
    {
        StartCoroutine(UpdateTextRoutine());
    }
    IEnumerator UpdateTextRoutine()
    {
        yield return null;
        while (true)
        {
            distance = player.transform.position.z;
            // Example: z = 12.3 displays as the label followed by "12.30m".
            textMesh.text = ScriptLocalization.Game_Over_Screen.Distance_ + " " + distance.ToString("0.00") + "m";
            yield return new WaitForSeconds(0.2f);
        }
    }
}
