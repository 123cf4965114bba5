/*
 * Turns touches on the UI camera into messages. Each frame, every touch that has just begun is
 * raycast from UICamera up to 20 units against the UI layer, and the hit object gets uiMessage
 * through SendMessage. The message is ButtonPress normally and HeartTap between OnMakeItRain and
 * OnRainFinished, so buttons answer presses and falling hearts answer taps during the heart rain.
 */
using UnityEngine;

public class MenuInput : MonoBehaviour
{
    [SerializeField]
    private Camera UICamera;

    /// <summary>
    /// The mask value 32 sets bit 5, so only colliders on layer 5 are hit; ScoreDisplay moves
    /// itself onto that layer at game over.
    /// </summary>
    private LayerMask uiRaycastLayer = 32;

    private string uiMessage = "ButtonPress";

    private void OnEnable()
    {
        MakeItRain.OnMakeItRain += ActivateMakeItRainInput;
        HeartRainSpawner.OnRainFinished += DeactivateMakeItRainInput;
    }

    private void OnDisable()
    {
        MakeItRain.OnMakeItRain -= ActivateMakeItRainInput;
        HeartRainSpawner.OnRainFinished -= DeactivateMakeItRainInput;
    }

    private void ActivateMakeItRainInput()
    {
        uiMessage = "HeartTap";
    }

    private void DeactivateMakeItRainInput()
    {
        uiMessage = "ButtonPress";
    }

    private void Update()
    {
        TouchInput();
    }

    private void TouchInput()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                var       ray = UICamera.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 20, uiRaycastLayer))
                {
                    // DontRequireReceiver skips objects with no matching method without an error,
                    // such as a button hit while the message is HeartTap.
                    hit.transform.SendMessage(uiMessage, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// The same raycast and message for a left mouse click.
    /// </summary>
    private void MouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray        ray = UICamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 20, uiRaycastLayer))
            {
                hit.transform.SendMessage(uiMessage, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
