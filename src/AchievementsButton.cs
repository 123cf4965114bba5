/*
 * Sends presses to the singleton's achievements display; enabling deactivates the object.
 */
using UnityEngine;

public class AchievementsButton : MonoBehaviour 
{
	void ButtonPress()
	{
		LeaderboardsAndAchievements.Instance.ShowAchievements();
	}

	public void OnEnable()
	{
		gameObject.SetActive(false);
	}
}
