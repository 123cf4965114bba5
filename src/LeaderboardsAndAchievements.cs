using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;


/// <summary>
/// Persistent singleton that signs in to Play Game Services, posts scores and achievements, and
/// loads the player's rank.
/// </summary>
public class LeaderboardsAndAchievements : MonoBehaviour 
{
	private static LeaderboardsAndAchievements instance = null;
	
	private bool hasLeaderboardData = false;
	private bool hasAchievementData = false;
	
	private List<GPGLeaderboardMetadata> leaderboardMetadata;
	private List<GPGAchievementMetadata> achievementMetadata;
	
	public delegate void ScoreLoaded(GPGScore score, string leaderboardName);
	public static event ScoreLoaded OnScoreLoaded;

	public static LeaderboardsAndAchievements Instance  { get { return instance; } }

	/// <summary>
	/// Achievement numbers, in the order of the achievement metadata.
	/// </summary>
	public class AchievementsTypes
	{
		public const int FirstDelivery = 0, FiveDelivery = 1, TenDelivery = 2, TwentyDelivery = 3,
			ThirtyDelivery = 4, FortyDelivery = 5, PostmanMaster = 6;
	}
	
	void Awake ()
	{
		// Only the first instance survives, so a duplicate in a reloaded scene removes itself.
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		
		if (transform.parent == null)
		{
			// DontDestroyOnLoad works only on root objects, so it is applied only when there is no
			// parent.
			DontDestroyOnLoad(gameObject);
		}
	}
	
	void OnEnable ()
	{
		// When a crash-ending is called, post those lousy high scores!!!!
		UserInterfaceCamera.OnActivateGameOverScreen += ReportScore;

		GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;
		
		GPGManager.reloadDataForKeySucceededEvent += ReloadDataForKeySucceededEvent;

		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += LoadCurrentPlayerLeaderboardScoreSucceededEvent;
		GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent += LoadCurrentPlayerLeaderboardScoreFailedEvent;

		// When we select a character, load the player's current rank
		// on that character's leaderboard.
		CharacterModel.OnCharacterSelected += LoadLeaderboardRank;
	}
	
	void OnDisable ()
	{
		UserInterfaceCamera.OnActivateGameOverScreen -= ReportScore;

		GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= AuthenticationFailedEvent;

		GPGManager.reloadDataForKeySucceededEvent -= ReloadDataForKeySucceededEvent;

		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent -= LoadCurrentPlayerLeaderboardScoreSucceededEvent;
		GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent -= LoadCurrentPlayerLeaderboardScoreFailedEvent;

		CharacterModel.OnCharacterSelected -= LoadLeaderboardRank;
	}

	void Start ()
	{
		// Sign into Google Play.
		PlayGameServices.attemptSilentAuthentication();
	}
	
	void ReportScore()
	{
		// If signed in and we have meta data..
		if (PlayGameServices.isSignedIn() && hasLeaderboardData)
		{
			// Match current active scene to the leaderboardMeta data when reporting.
			// This does mean that the leaderboard ORDER in the google developer account
			// NEEDS TO BE IN THE SAME ORDER AS THE SCENES IN UNITY.......so awesome.
			for (int i = 0; i < leaderboardMetadata.Count; i++)
			{
				// Matching is by leaderboard title, so each leaderboard title must equal its scene
				// name exactly.
				if (leaderboardMetadata[i].title == SceneManager.GetActiveScene().name)
				{
					string sceneName = SceneManager.GetActiveScene().name;
					// Report score or distance, depending on the character.
					if (sceneName != null)
					{
						// Characters not listed here report nothing even when a leaderboard
						// matches.
						switch (sceneName)
						{
							// Characters that report their score.
							case "Delivery Dude": case "Gamer Girl": case "Tacky Tourist": case "Cute Couple":
							case "Tardy Taxi": case "Awkward Ambulance": case "Busy Bus": case "Cyclo Chimp":
							case "Persistent Police": case "Ravenous Rex": case "Slick Skater": case "Wicked Wheelchair":
							{
								PlayGameServices.submitScore(leaderboardMetadata[i].leaderboardId, CurrentScore.Instance.Score, string.Empty);
								break;
							}

							// Characters that report their distance.
							case "Grumpy Goat": case "Rude Rhino": case "Wrecking Ball": case "Crazy Cyclist":
							case "Cozy Cart": case "Paranoid Patient": case "Reckless Robbers": case "Jurassic Jeep":
							case "Horrified Human": case "Ghoul Gobbler":
							{
								// Distance is sent in hundredths, e.g. 12.34 becomes 1234; the
								// cast truncates any remainder.
								PlayGameServices.submitScore(leaderboardMetadata[i].leaderboardId, (long) (CurrentDistance.Instance.Distance * 100), string.Empty);
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// achievementNumber indexes the metadata list directly, so it must lie in range.
	/// percentComplete is not used and the achievement always unlocks fully.
	/// </summary>
	public void ReportAchievements(int achievementNumber, float percentComplete)
	{
		// If signed in and we have meta data..
		if (PlayGameServices.isSignedIn() && hasAchievementData)
		{
			// Match the achievement number to the achievementMetadata when reporting.
			// This does mean that the achievement ORDER in the google developer account
			// NEEDS TO BE IN THE SAME ORDER AS THE ACHIEVEMENT NUMBERS.
			PlayGameServices.unlockAchievement(achievementMetadata[achievementNumber].achievementId, true);
		}
	}

	public void ShowLeaderboard()
	{
		if (PlayGameServices.isSignedIn())
		{
			// Match current active scene to the leaderboardMetadata when showing.
			if (hasLeaderboardData)
			{
				for (int i = 0; i < leaderboardMetadata.Count; i++)
				{
					if (leaderboardMetadata[i].title == SceneManager.GetActiveScene().name)
					{
						// Every leaderboard with a matching title is shown, not only the first.
						PlayGameServices.showLeaderboard(leaderboardMetadata[i].leaderboardId);
					}
				}
			}
		}
		else
		{
			// When signed out this prompts sign-in only; the leaderboard is not shown afterwards.
			PlayGameServices.authenticate();
		}
	}
	
	public void ShowAchievements()
	{
		// Authenticate if not already signed in.
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}
		else
		{
			PlayGameServices.authenticate();
		}
	}
	
	
	public void GetPlayerScores()
	{
	}

	public void GetPlayerScore(string leaderboardTitle)
	{
		// We have to do it one at a time for each leaderboard.
		if (hasLeaderboardData)
		{
			for (int i = 0; i < leaderboardMetadata.Count; i++)
			{
				if (leaderboardTitle == leaderboardMetadata[i].title)
				{
					// GPGLeaderboardTimeScope.AllTime = 3
					PlayGameServices.loadCurrentPlayerLeaderboardScore(leaderboardMetadata[i].leaderboardId, GPGLeaderboardTimeScope.AllTime, false);
					// Only one request is made per call, for the first matching title.
					break;
				}
			}
		}
	}
	
	// This is when it is succesfully signed in to google play
	// We get a param non null & non empty which is the name of the player
	// that just logged in
	void AuthenticationSucceededEvent( string playerName )
	{
		Debug.Log( "authenticationSucceededEvent: " + playerName );
	}
	
	// doh we couldnt sign in...
	void AuthenticationFailedEvent( string error )
	{
		Debug.Log( "authenticationFailedEvent: " + error );
	}
	
	// This event is sent after we call PlayGameServices.reloadDataForKey.
	// Passing back the key that was reloaded.  In this case should be
	// GPGManager.AchievementsKey, which equals "achievements"
	void ReloadDataForKeySucceededEvent( string key )
	{
		// Both flags are set on any reloaded key, so reporting depends on this event arriving.
		hasLeaderboardData = true;
		leaderboardMetadata = PlayGameServices.getAllLeaderboardMetadata();
		
		hasAchievementData = true;
		achievementMetadata = PlayGameServices.getAllAchievementMetadata();
	}

	void LoadLeaderboardRank(CharacterModel characterModel)
	{
		// Cancels any pending delayed lookup, so quickly changing characters requests only the
		// last choice.
		StopAllCoroutines();
		StartCoroutine(DelayGetPlayerScore(characterModel.Name));
	}

	IEnumerator DelayGetPlayerScore(string leaderboardName)
	{
		// Waits five seconds before requesting, which also drops requests for characters passed
		// over quickly.
		yield return new WaitForSeconds(5.0f);
		// Get current leaderboard score.
		GetPlayerScore(leaderboardName);
	}

	// Called when our request CurrentPlayerLeaderboardScore request followup data for
	// is ready to. The GPGScore is returned in the event and the data should be
	// lying in there, inflated and ready for your game.
	void LoadCurrentPlayerLeaderboardScoreSucceededEvent( GPGScore score )
	{
		// Uses leaderboardMetadata directly, so metadata must be loaded before any score arrives.
		for (int i = 0; i < leaderboardMetadata.Count; i++)
		{
			if (leaderboardMetadata[i].leaderboardId == score.leaderboardId)
			{
				if (OnScoreLoaded != null)
					OnScoreLoaded(score, leaderboardMetadata[i].title);
			}
		}
	}

	// Called when the request CurrentPlayerLeaderboardScore fails.
	void LoadCurrentPlayerLeaderboardScoreFailedEvent( string leaderboardId, string error )
	{
		Debug.Log( "loadCurrentPlayerLeaderboardScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
}
