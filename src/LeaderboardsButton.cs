/*
 * Sends presses to the singleton's leaderboard display; enabling deactivates the object.
 */
using UnityEngine;

public class LeaderboardsButton : MonoBehaviour 
{
	void ButtonPress()
	{
		LeaderboardsAndAchievements.Instance.ShowLeaderboard();
	}

	public void OnEnable()
	{
		gameObject.SetActive(false);
	}
}
