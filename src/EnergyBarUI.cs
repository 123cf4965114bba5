/*
 * Pins the bar's world rotation to 90 degrees about y after each frame's updates, and deactivates
 * it when the player is wrecked.
 */
using UnityEngine;

public class EnergyBarUI : MonoBehaviour 
{
	private Vector3 eulurAngles;

	private void Awake()
	{
		eulurAngles = new Vector3(0, 90, 0);
	}

    private void OnEnable()
    {
        Player.OnWreckPlayer += DisableEnergyBar;
    }
    private void OnDisable()
    {
        Player.OnWreckPlayer -= DisableEnergyBar;
    }
    private void DisableEnergyBar()
    {
        gameObject.SetActive(false);
    }

    private void LateUpdate()
	{
		transform.eulerAngles = eulurAngles;
	}

}
