// Stand-in for Prime31's Google Play Game Services plug-in (PlayGameServices, GPGManager and the
// GPG records). A local player is signed in; the leaderboards and achievements are the ones the host
// adds; submitted scores (the best per leaderboard), unlocked achievements and saved snapshots
// are kept in one file in the cloud folder the host names (read at sign-in, written on every
// change), in memory where none is named, and handed back through GPGManager's events (loading a
// snapshot never saved hands back an empty one).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		AllTime = 3
	}

	public enum GPGSnapshotConflictPolicy
	{
		UseMostRecentlyModified
	}

	public class GPGLeaderboardMetadata
	{
		public string leaderboardId;
		public string title;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
	}

	public class GPGScore
	{
		public string leaderboardId;
		public long value;
	}

	public class GPGSnapshotMetadata
	{
		public string name;
		public string description;
	}

	public class GPGSnapshot
	{
		public GPGSnapshotMetadata metadata;
		public byte[] snapshotData;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
		public static event Action<string> loadSnapshotFailedEvent;
		public static event Action saveSnapshotSucceededEvent;
		public static event Action<string> saveSnapshotFailedEvent;

		// Sign-in never fails here and the snapshot list screen (showSnapshotList) is never opened,
		// so these events never fire and keep no listeners.
		public static event Action<string> authenticationFailedEvent { add { } remove { } }
		public static event Action<GPGSnapshotMetadata> snapshotListUserSelectedSnapshotEvent { add { } remove { } }
		public static event Action snapshotListUserRequestedNewSnapshotEvent { add { } remove { } }
		public static event Action snapshotListCanceledEvent { add { } remove { } }

		internal static void ClearEvents()
		{
			authenticationSucceededEvent = null;
			reloadDataForKeySucceededEvent = null;
			loadCurrentPlayerLeaderboardScoreSucceededEvent = null;
			loadCurrentPlayerLeaderboardScoreFailedEvent = null;
			loadSnapshotSucceededEvent = null;
			loadSnapshotFailedEvent = null;
			saveSnapshotSucceededEvent = null;
			saveSnapshotFailedEvent = null;
		}

		internal static void RaiseAuthenticationSucceeded(string playerName)
		{
			if (authenticationSucceededEvent != null)
				authenticationSucceededEvent(playerName);
		}

		internal static void RaiseReloadDataForKeySucceeded(string key)
		{
			if (reloadDataForKeySucceededEvent != null)
				reloadDataForKeySucceededEvent(key);
		}

		internal static void RaiseLoadCurrentPlayerLeaderboardScoreSucceeded(GPGScore score)
		{
			if (loadCurrentPlayerLeaderboardScoreSucceededEvent != null)
				loadCurrentPlayerLeaderboardScoreSucceededEvent(score);
		}

		internal static void RaiseLoadCurrentPlayerLeaderboardScoreFailed(string leaderboardId, string error)
		{
			if (loadCurrentPlayerLeaderboardScoreFailedEvent != null)
				loadCurrentPlayerLeaderboardScoreFailedEvent(leaderboardId, error);
		}

		internal static void RaiseLoadSnapshotSucceeded(GPGSnapshot snapshot)
		{
			if (loadSnapshotSucceededEvent != null)
				loadSnapshotSucceededEvent(snapshot);
		}

		internal static void RaiseLoadSnapshotFailed(string error)
		{
			if (loadSnapshotFailedEvent != null)
				loadSnapshotFailedEvent(error);
		}

		internal static void RaiseSaveSnapshotSucceeded()
		{
			if (saveSnapshotSucceededEvent != null)
				saveSnapshotSucceededEvent();
		}

		internal static void RaiseSaveSnapshotFailed(string error)
		{
			if (saveSnapshotFailedEvent != null)
				saveSnapshotFailedEvent(error);
		}
	}

	public static class PlayGameServices
	{
		const string playerName = "Local Player";

		static bool signedIn;
		static readonly List<GPGLeaderboardMetadata> leaderboards = new List<GPGLeaderboardMetadata>();
		static readonly List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata>();
		static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		static readonly HashSet<string> unlocked = new HashSet<string>();
		static readonly Dictionary<string, GPGSnapshot> snapshots = new Dictionary<string, GPGSnapshot>();

		/// <summary>Stand-in only (host): the cloud folder whose file keeps the records; null keeps
		/// them in memory.</summary>
		public static string CloudFolder { get; set; }

		static string CloudFile { get { return Path.Combine(CloudFolder, "PlayGames.txt"); } }

		public static void attemptSilentAuthentication()
		{
			SignIn();
		}

		public static void authenticate()
		{
			SignIn();
		}

		/// <summary>Signs the local player in; like the plug-in, the leaderboard and achievement
		/// metadata is then loaded and reported through reloadDataForKeySucceededEvent.</summary>
		static void SignIn()
		{
			signedIn = true;
			LoadRecords();
			Debug.Log("PlayGameServices: signed in as " + playerName);
			GPGManager.RaiseAuthenticationSucceeded(playerName);
			GPGManager.RaiseReloadDataForKeySucceeded("leaderboards");
			GPGManager.RaiseReloadDataForKeySucceeded("achievements");
		}

		public static void signOut()
		{
			signedIn = false;
			Debug.Log("PlayGameServices: signed out");
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata()
		{
			return leaderboards.ConvertAll(l => new GPGLeaderboardMetadata { leaderboardId = l.leaderboardId, title = l.title });
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			return achievements.ConvertAll(a => new GPGAchievementMetadata { achievementId = a.achievementId });
		}

		public static void submitScore(string leaderboardId, long score, string scoreTag = "")
		{
			if (!signedIn || leaderboards.Find(l => l.leaderboardId == leaderboardId) == null)
			{
				Debug.Log("PlayGameServices: score " + score + " not submitted to " + leaderboardId);
				return;
			}
			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				bestScores[leaderboardId] = score;
				SaveRecords();
			}
			Debug.Log("PlayGameServices: submitted " + score + " to " + leaderboardId + ", best " + bestScores[leaderboardId]);
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification = true)
		{
			if (!signedIn || achievements.Find(a => a.achievementId == achievementId) == null)
			{
				Debug.Log("PlayGameServices: achievement " + achievementId + " not unlocked");
				return;
			}
			if (unlocked.Add(achievementId))
			{
				SaveRecords();
				Debug.Log("PlayGameServices: achievement unlocked: " + achievementId);
			}
		}

		public static void showLeaderboard(string leaderboardId)
		{
			long best;
			bool hasScore = bestScores.TryGetValue(leaderboardId, out best);
			Debug.Log("PlayGameServices: leaderboard " + leaderboardId + ": " + (hasScore ? best.ToString() : "no score"));
		}

		public static void showAchievements()
		{
			foreach (GPGAchievementMetadata achievement in achievements)
				Debug.Log("PlayGameServices: achievement " + achievement.achievementId + (unlocked.Contains(achievement.achievementId) ? ": unlocked" : ": locked"));
		}

		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial)
		{
			long best;
			if (!signedIn)
				GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreFailed(leaderboardId, "not signed in");
			else if (!bestScores.TryGetValue(leaderboardId, out best))
				GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreFailed(leaderboardId, "no score");
			else
				GPGManager.RaiseLoadCurrentPlayerLeaderboardScoreSucceeded(new GPGScore { leaderboardId = leaderboardId, value = best });
		}

		public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy)
		{
			if (!signedIn)
			{
				GPGManager.RaiseSaveSnapshotFailed("not signed in");
				return;
			}
			if (!createIfMissing && !snapshots.ContainsKey(snapshotName))
			{
				GPGManager.RaiseSaveSnapshotFailed("no snapshot named " + snapshotName);
				return;
			}
			snapshots[snapshotName] = new GPGSnapshot
			{
				metadata = new GPGSnapshotMetadata { name = snapshotName, description = description },
				snapshotData = (byte[])data.Clone()
			};
			SaveRecords();
			Debug.Log("PlayGameServices: saved snapshot " + snapshotName + " (" + data.Length + " bytes)");
			GPGManager.RaiseSaveSnapshotSucceeded();
		}

		public static void loadSnapshot(string snapshotName)
		{
			GPGSnapshot kept;
			if (!signedIn)
				GPGManager.RaiseLoadSnapshotFailed("not signed in");
			else if (!snapshots.TryGetValue(snapshotName, out kept))
				// Like the service opening a snapshot that is not there yet: a new, empty one.
				GPGManager.RaiseLoadSnapshotSucceeded(new GPGSnapshot { metadata = new GPGSnapshotMetadata { name = snapshotName }, snapshotData = new byte[0] });
			else
				GPGManager.RaiseLoadSnapshotSucceeded(new GPGSnapshot
				{
					metadata = new GPGSnapshotMetadata { name = kept.metadata.name, description = kept.metadata.description },
					snapshotData = (byte[])kept.snapshotData.Clone()
				});
		}

		// The file: a line a record, its fields split by tabs ("score", id, best; "achievement", id;
		// "snapshot", name, data in base64, description).
		static void LoadRecords()
		{
			if (CloudFolder == null)
				return;
			bestScores.Clear();
			unlocked.Clear();
			snapshots.Clear();
			if (!File.Exists(CloudFile))
				return;
			foreach (string line in File.ReadAllLines(CloudFile))
			{
				string[] fields = line.Split(new[] { '\t' }, 4);
				if (fields[0] == "score")
					bestScores[fields[1]] = long.Parse(fields[2]);
				else if (fields[0] == "achievement")
					unlocked.Add(fields[1]);
				else if (fields[0] == "snapshot")
					snapshots[fields[1]] = new GPGSnapshot
					{
						metadata = new GPGSnapshotMetadata { name = fields[1], description = fields[3] },
						snapshotData = Convert.FromBase64String(fields[2])
					};
			}
		}

		static void SaveRecords()
		{
			if (CloudFolder == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> best in bestScores)
				lines.Add("score\t" + best.Key + "\t" + best.Value);
			foreach (string achievementId in unlocked)
				lines.Add("achievement\t" + achievementId);
			foreach (GPGSnapshot snapshot in snapshots.Values)
				lines.Add("snapshot\t" + snapshot.metadata.name + "\t" + Convert.ToBase64String(snapshot.snapshotData) + "\t" + snapshot.metadata.description);
			Directory.CreateDirectory(CloudFolder);
			File.WriteAllLines(CloudFile, lines);
		}

		/// <summary>Stand-in only (host): adds a leaderboard; the game matches its title to a scene name.
		/// The id is the title unless one is given.</summary>
		public static void AddLeaderboard(string title, string leaderboardId = null)
		{
			leaderboards.Add(new GPGLeaderboardMetadata { leaderboardId = leaderboardId ?? title, title = title });
		}

		/// <summary>Stand-in only (host): adds an achievement; the game indexes them in the order added.</summary>
		public static void AddAchievement(string achievementId)
		{
			achievements.Add(new GPGAchievementMetadata { achievementId = achievementId });
		}

		/// <summary>Stand-in only (host): forgets the leaderboards and achievements added; what was
		/// kept for them stays.</summary>
		public static void ClearMetadata()
		{
			leaderboards.Clear();
			achievements.Clear();
		}

		/// <summary>Stand-in only (host, tests): the best score kept for a leaderboard, or null.</summary>
		public static long? KeptScore(string leaderboardId)
		{
			long best;
			return bestScores.TryGetValue(leaderboardId, out best) ? best : (long?)null;
		}

		/// <summary>Stand-in only (host, tests): whether an achievement was unlocked.</summary>
		public static bool IsAchievementUnlocked(string achievementId)
		{
			return unlocked.Contains(achievementId);
		}

		/// <summary>Stand-in only (host, tests): a copy of the bytes kept for a snapshot, or null.</summary>
		public static byte[] KeptSnapshotData(string snapshotName)
		{
			GPGSnapshot kept;
			return snapshots.TryGetValue(snapshotName, out kept) ? (byte[])kept.snapshotData.Clone() : null;
		}

		/// <summary>Stand-in only (host, between runs): signs out, names no cloud folder and forgets the
		/// added leaderboards and achievements, everything kept and every listener of GPGManager's events.</summary>
		public static void HostReset()
		{
			signedIn = false;
			CloudFolder = null;
			leaderboards.Clear();
			achievements.Clear();
			bestScores.Clear();
			unlocked.Clear();
			snapshots.Clear();
			GPGManager.ClearEvents();
		}
	}
}
