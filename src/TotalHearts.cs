/*
 * Keeps the saved heart total and a displayed count, loaded from the TotalHearts preference in
 * Awake and exposed through a static Instance. IncrementDisplayValue, raised when a heart
 * transitions out, only raises the shown number. SaveNewTotal at game over adds Heart.TotalHearts
 * to the saved total, while AddMoreHearts and PurchaseCharacter change and store the total at once
 * and then sync the display to it.
 */
using UnityEngine;
using TMPro;
using Prime31;

public class TotalHearts : MonoBehaviour
{
    TextMeshPro myTextMesh;

    /// <summary>
    /// The display can run ahead of totalHearts during play: with 100 saved, three collected hearts
    /// show 103 while totalHearts stays 100 until SaveNewTotal.
    /// </summary>
    int totalHeartsDisplay;
    int totalHearts;

    public static TotalHearts Instance;

    [SerializeField]
    AudioClip HeartPickupAudioClip;

    [SerializeField]
    AudioClip LargeHeartPickupAudioClip;

    [SerializeField]
    Transform HeartUIEffectLocation;

    [SerializeField]
    GameObject HeartUIEffect;

    [SerializeField]
    GameObject HeartLargeUIEffect;

    public int TotalHeartsValue
    {
        get
        {
            return totalHearts;
        }
    }

    void OnEnable()
    {
        UserInterfaceCamera.OnActivateGameOverScreen += SaveNewTotal;
        Heart.OnTransitionOut += IncrementDisplayValue;
    }

    void OnDisable()
    {
        UserInterfaceCamera.OnActivateGameOverScreen -= SaveNewTotal;
        Heart.OnTransitionOut -= IncrementDisplayValue;
    }

    void Awake ()
    {
        // Each Awake overwrites Instance, so the last one to wake is used.
        Instance = this;

        myTextMesh = GetComponent<TextMeshPro>();

        totalHearts = P31Prefs.GetInt("TotalHearts", 0);

        totalHeartsDisplay = totalHearts;

        myTextMesh.text = totalHeartsDisplay.ToString();
    }

    void SaveNewTotal()
    {
        // Only the saved total changes here; the display already reflects these hearts through
        // IncrementDisplayValue.
        totalHearts += Heart.TotalHearts;
        P31Prefs.SetInt("TotalHearts", totalHearts);
    }

    public void AddMoreHearts (int amount)
    {
        // Amounts above 1 use the large sound and effect, and anything else uses the small ones.
        if (amount > 1)
        {
            AudioManager.Instance.PlayAudioClip(LargeHeartPickupAudioClip, 1, 0.6f);

            Instantiate(HeartLargeUIEffect, HeartUIEffectLocation.position, HeartUIEffectLocation.rotation);
        }
        else
        {
            AudioManager.Instance.PlayAudioClip(HeartPickupAudioClip, 1, 0.6f);

            Instantiate(HeartUIEffect, HeartUIEffectLocation.position, HeartUIEffectLocation.rotation);
        }

        totalHearts += amount;
        // Syncing drops display-only increments: with 100 saved and 103 shown, adding 5 shows 105.
        totalHeartsDisplay = totalHearts;
        P31Prefs.SetInt("TotalHearts", totalHearts);
        myTextMesh.text = totalHeartsDisplay.ToString();
        
    }

    public void PurchaseCharacter (int cost)
    {
        AudioManager.Instance.PlayAudioClip(HeartPickupAudioClip, 1, 0.6f);

        Instantiate(HeartUIEffect, HeartUIEffectLocation.position, HeartUIEffectLocation.rotation);

        // The cost is subtracted and saved at once, with the display synced to the new total.
        totalHearts -= cost;
        totalHeartsDisplay = totalHearts;
        P31Prefs.SetInt("TotalHearts", totalHearts);
        myTextMesh.text = totalHeartsDisplay.ToString();
    }

    void IncrementDisplayValue (int numHearts)
    {
        if (numHearts > 1)
        {
            AudioManager.Instance.PlayAudioClip(LargeHeartPickupAudioClip, 1, 0.6f);

            Instantiate(HeartLargeUIEffect, HeartUIEffectLocation.position, HeartUIEffectLocation.rotation);
        }
        else
        {
            AudioManager.Instance.PlayAudioClip(HeartPickupAudioClip, 1, 0.6f);

            Instantiate(HeartUIEffect, HeartUIEffectLocation.position, HeartUIEffectLocation.rotation);
        }

        totalHeartsDisplay += numHearts;
        myTextMesh.text = totalHeartsDisplay.ToString();
    }
}
