// Leaderboards and achievements, cloud save, ads, camera effects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Example;
using Prime31;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests
{
	public class ServiceTests : GameTest
	{
		// A short touch toward the target (or a wait when the rider's heading already meets it).
		static void SteerFor(Component target, float miss, string seconds)
		{
			Transform rider = Find<Player>().transform;
			float dx = target == null ? 0f : target.transform.position.x - rider.position.x - rider.forward.x / rider.forward.z * (target.transform.position.z - rider.position.z);
			Do(dx < -miss ? "touch left " + seconds : dx > miss ? "touch right " + seconds : "wait " + seconds);
		}

		// Steers toward the nearest drop-off box ahead, a short touch at a time, until a delivery.
		static void DeliverOnce()
		{
			for (int i = 0; i < 300 && CurrentScore.Instance.Score == 0; i++)
			{
				Transform rider = Find<Player>().transform;
				DestinationBox target = null;
				foreach (DestinationBox box in Find<ObjectPools>().GetComponentsInChildren<DestinationBox>())
					if (box.transform.position.z > rider.position.z && (target == null || box.transform.position.z < target.transform.position.z))
						target = box;
				SteerFor(target, 0.5f, "0.1");
			}
		}

		// Runs dry, then a fuel tank from the pool stands in the rolling rider's way: another life.
		// Whether the screen was grey on the way.
		static bool RollIntoFuelAfterRunningDry()
		{
			EnergyBar bar = Find<EnergyBar>();
			bool revived = false;
			EnergyBar.DefaultAction life = () => revived = true;
			EnergyBar.OnAnotherLife += life;
			Build.Set(bar, "energy", new Vector3(0.001f, 1f, 1f));
			Do("wait 0.3");
			bool grey = Camera.main.GetComponent<Grayscale>().enabled;
			Transform rider = Find<Player>().transform;
			GameObject tank = ObjectPools.CurrentObjectPool.EnergyPool.GetPooledObject();
			tank.transform.position = rider.position + rider.forward * 1.5f;
			tank.SetActive(true);
			for (int i = 0; i < 40 && !revived; i++)
				Do("wait 0.05");
			EnergyBar.OnAnotherLife -= life;
			Assert.True(revived);
			return grey;
		}

		static void WaitForGameOver()
		{
			for (int i = 0; i < 90 && !GameOverShown; i++)
				Do("wait 1");
			Do("wait 2");                                               // the menu slides in
		}

		static bool GameOverShown { get { return GameObject.Find("RestartButton") != null; } }

		// Progress another device saved at the given time: hearts, the character chosen and
		// unlocked, sound and music off, every best 7 (12.5 m for the distance characters).
		static void SaveInCloud(long ticks, int hearts, string character)
		{
			Dictionary<string, object> save = new Dictionary<string, object> { { "LastModifiedTimestamp", ticks.ToString() },
				{ "SoundEffects", 0 }, { "IsMusicOn", 0 }, { "TotalHearts", hearts }, { "CurrentCharacter", character } };
			foreach (Character c in Program.Characters)
			{
				save[c.Name + " Unlocked"] = c.Name == character ? 1 : 0;
				save[c.Name] = c.ScoresDistance ? (object)12.5f : 7;
			}
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, save);
			PlayGameServices.authenticate();
			PlayGameServices.saveSnapshot("GameSave", true, stream.ToArray(), "", GPGSnapshotConflictPolicy.UseMostRecentlyModified);
		}

		// The "GameSave" snapshot kept in the cloud, read back as the game reads it.
		static Dictionary<string, object> Cloud()
		{
			return (Dictionary<string, object>)new BinaryFormatter().Deserialize(new MemoryStream(PlayGameServices.KeptSnapshotData("GameSave")));
		}

		// Not a save: a type the game must never make when a cloud save holds it.
		[Serializable]
		class Foreign : ISerializable
		{
			public static bool Made;
			public Foreign() { }
			Foreign(SerializationInfo info, StreamingContext context) { Made = true; }
			public void GetObjectData(SerializationInfo info, StreamingContext context) { }
		}

		static float Music { get { SpinMasterDJ dj = SpinMasterDJ.Instance; return Mathf.Max(dj.Intro.volume, Mathf.Max(dj.Gameplay.volume, dj.Wasted.volume)); } }

		// Whether a sound effect played now is heard.
		static bool SoundHeard()
		{
			AudioClip probe = Program.Clip("Probe", 1f);
			AudioManager.Instance.PlayAudioClip(probe, 1f, 1f);
			List<AudioSource> sources = new List<AudioSource>(Find<ObjectPools>().GetComponentsInChildren<AudioSource>()) { AudioManager.Instance.GetComponent<AudioSource>() };
			return sources.Exists(s => s.clip == probe && s.isPlaying);
		}

		// ---- Leaderboards and achievements ----

		[Fact]
		public void ScoreAchievementsAndTheChosenCharactersRankGoToPlayGames()
		{
			long? rank = null;
			string board = null;
			LeaderboardsAndAchievements.OnScoreLoaded += (score, title) => { rank = score.value; board = title; };
			Launch();
			Do("tap InstructionButton");
			DeliverOnce();
			Assert.True(PlayGameServices.IsAchievementUnlocked("First Delivery"));
			Assert.False(PlayGameServices.IsAchievementUnlocked("Five Deliveries"));
			for (int i = 0; i < 60 && !GameOverShown; i++)
				Do("touch left 0.5");
			Assert.Equal(1L, PlayGameServices.KeptScore("Delivery Dude"));

			Do("tap GameOverShoppingButton", "wait 4");
			Assert.Null(rank);
			Do("wait 1.5");
			Assert.Equal(1L, rank);
			Assert.Equal("Delivery Dude", board);
		}

		[Fact]
		public void DistanceCharactersPostHundredthsAndSignedOutShowingAsksToSignIn()
		{
			P31Prefs.SetString("CurrentCharacter", "Grumpy Goat");
			Launch();
			Do("tap InstructionButton");
			WaitForGameOver();
			Assert.True(GameOverShown);
			Assert.Equal((long)(CurrentDistance.Instance.Distance * 100), PlayGameServices.KeptScore("Grumpy Goat"));
			Assert.True(PlayGameServices.KeptScore("Grumpy Goat") > 0);

			PlayGameServices.signOut();
			LeaderboardsAndAchievements.Instance.ShowLeaderboard();
			Assert.True(PlayGameServices.isSignedIn());
			PlayGameServices.signOut();
			LeaderboardsAndAchievements.Instance.ShowAchievements();
			Assert.True(PlayGameServices.isSignedIn());
		}

		// ---- Cloud save ----

		[Fact]
		public void CloudSaveRestoresANewerSaveAndSavesEachGameOverAndPurchase()
		{
			PlayerPrefs.SetString("LastModifiedTimestamp", "1000");
			SaveInCloud(2000, 500, "Busy Bus");
			Launch();
			Assert.Equal(500, PlayerPrefs.GetInt("TotalHearts"));
			Assert.Equal(1, PlayerPrefs.GetInt("Busy Bus Unlocked"));
			Assert.Equal(7, PlayerPrefs.GetInt("Busy Bus"));
			Assert.Equal(12.5f, PlayerPrefs.GetFloat("Grumpy Goat"));
			Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOn"));
			Launch();
			Assert.Equal("Busy Bus", Scene);

			// A game over saves what is kept here, newer than the cloud's.
			Do("tap InstructionButton");
			WaitForGameOver();
			Dictionary<string, object> cloud = Cloud();
			Assert.True(long.Parse((string)cloud["LastModifiedTimestamp"]) > 2000);
			Assert.Equal(PlayerPrefs.GetString("LastModifiedTimestamp"), cloud["LastModifiedTimestamp"]);
			Assert.Equal(500, cloud["TotalHearts"]);
			Assert.Equal("Busy Bus", cloud["CurrentCharacter"]);
			Assert.Equal(12.5f, cloud["Grumpy Goat"]);

			// Buying Tacky Tourist with hearts, then a pack of 3000 hearts in the store.
			Do("tap GameOverShoppingButton", "swipe right 4", "tap BuyButton", "wait 1");
			Assert.Equal(1, Cloud()["Tacky Tourist Unlocked"]);
			Assert.Equal(350, Cloud()["TotalHearts"]);
			Do("swipe right 3", "tap BuyButton");
			GoogleIAB.CompletePurchaseForTest("gogofast3000hearts");
			Do("wait 1");
			Assert.Equal(3350, Cloud()["TotalHearts"]);
		}

		[Fact]
		public void AFirstTimePlayersFirstGameOverStartsTheCloudSave()
		{
			P31Prefs.SetInt("TotalHearts", 40);
			Launch();
			Assert.Null(PlayGameServices.KeptSnapshotData("GameSave"));
			Do("tap InstructionButton");
			WaitForGameOver();
			Assert.Equal(40, Cloud()["TotalHearts"]);
			Assert.Equal("Delivery Dude", Cloud()["CurrentCharacter"]);
		}

		[Fact]
		public void AnOlderCloudSaveChangesNothing()
		{
			P31Prefs.SetInt("TotalHearts", 40);
			PlayerPrefs.SetString("LastModifiedTimestamp", "3000");
			SaveInCloud(2000, 500, "Busy Bus");
			Launch();
			Launch();
			Assert.Equal("Delivery Dude", Scene);
			Assert.Equal(40, PlayerPrefs.GetInt("TotalHearts"));
			Assert.Equal(0, PlayerPrefs.GetInt("Busy Bus Unlocked"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsMusicOn", 1));
		}

		[Fact]
		public void ACloudSaveHoldingAnotherTypeIsNotMadeAndChangesNothing()
		{
			P31Prefs.SetInt("TotalHearts", 40);
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, new Foreign());
			PlayGameServices.authenticate();
			PlayGameServices.saveSnapshot("GameSave", true, stream.ToArray(), "", GPGSnapshotConflictPolicy.UseMostRecentlyModified);
			Foreign.Made = false;
			Launch();
			Assert.False(Foreign.Made);
			Assert.Equal(40, PlayerPrefs.GetInt("TotalHearts"));
			Assert.IsType<SerializationException>(Assert.Single(EngineHost.Exceptions)); // refused, as the game logs it
			EngineHost.Exceptions.Clear();
		}

		// ---- Ads ----

		[Fact]
		public void AnInterstitialComesEveryFourthGameOverAndAdsPauseTheSound()
		{
			Launch();
			int ads = 0;
			bool silent = true;
			MyAdsManager.Instance.SetCallback((type, result) => { ads++; silent &= Music == 0f && !SoundHeard(); AdManager.instance.OnAdsResult(type, result); });
			int rains = 0;
			MakeItRain.OnMakeItRain += () => rains++;

			Do("tap InstructionButton");
			WaitForGameOver();
			for (int gameOver = 1; gameOver < 4; gameOver++)
			{
				// No best to beat, so the fourth run is sure to offer Make It Rain.
				P31Prefs.SetInt("Delivery Dude", 0);
				Do("tap RestartButton");
				WaitForGameOver();
			}
			Assert.Equal(0, ads);

			// The fourth game over: a video skipped rains nothing and gives the sound back.
			MyAdsManager.RewardedVideoResult = false;
			Do("tap MakeItRain", "wait 1");
			MyAdsManager.RewardedVideoResult = true;
			Assert.Equal(1, ads);
			Assert.Equal(0, rains);
			Assert.True(Music > 0f);

			// A video watched rains hearts once, then restarting shows an interstitial.
			Do("tap MakeItRain", "wait 8");
			Assert.Equal(2, ads);
			Assert.Equal(1, rains);
			Do("tap RestartButton", "wait 1");
			Assert.Equal(3, ads);
			Assert.True(silent);
			Assert.True(Music > 0f);
			Assert.True(SoundHeard());

			WaitForGameOver();
			Do("tap RestartButton", "wait 1");
			Assert.Equal("Delivery Dude", Scene);
			Assert.False(GameOverShown);
			Assert.Equal(3, ads);
			Assert.Equal(1, rains);
		}

		[Fact]
		public void AdResultsReachOnlyTheHandlerOfTheAdShown()
		{
			P31Prefs.SetInt("TotalHearts", 500);
			Launch();
			Do("tap InstructionButton");
			WaitForGameOver();
			Do("tap RestartButton");
			WaitForGameOver();
			Do("tap GameOverShoppingButton", "swipe left");

			// Gamer Girl unlocks only for a video watched to the end.
			MyAdsManager.RewardedVideoResult = false;
			Do("tap BuyButton", "wait 1");
			Assert.Equal(0, PlayerPrefs.GetInt("Gamer Girl Unlocked"));
			MyAdsManager.RewardedVideoResult = true;
			Do("tap BuyButton", "wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("Gamer Girl Unlocked"));

			// Buying Tacky Tourist shows an interstitial; the restart asked for earlier without one stays undone.
			Do("swipe left", "tap BuyButton", "wait 2");
			Assert.Equal(1, PlayerPrefs.GetInt("Tacky Tourist Unlocked"));
			Assert.Equal("ModeSelectScreen", Scene);
		}

		// ---- Camera effects ----

		[Fact]
		public void TheCameraFollowsShakesZoomsAndTurnsGreyOnAWideScreen()
		{
			Screen.width = 1920;
			Screen.height = 1080;
			try
			{
				Launch();
				Camera main = Camera.main;
				Grayscale grey = main.GetComponent<Grayscale>();
				Assert.Equal(6f, main.orthographicSize);
				Assert.Equal(3f, GameObject.Find("UserInterfaceCamera").GetComponent<Camera>().orthographicSize);
				Do("tap InstructionButton", "wait 1");
				Assert.False(grey.enabled);

				// Into the left wall: slow motion while the camera shakes, both over together.
				bool shaking = false;
				for (int i = 0; i < 40 && !shaking; i++)
				{
					Do("touch left 0.05");
					shaking = Time.timeScale == 0.15f && main.transform.localEulerAngles != Vector3.zero;
				}
				Assert.True(shaking);
				Do("wait 0.4");
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(Vector3.zero, main.transform.localEulerAngles);
				Transform rider = Find<Player>().transform, rig = GameObject.Find("CameraRig").transform;
				Assert.True(rider.position.z > 10f && Mathf.Abs(rig.position.z - rider.position.z) < 4f && Mathf.Abs(rig.position.x - rider.position.x) < 2f);

				// In on a delivery, out after it.
				DeliverOnce();
				Do("wait 1.2");
				Assert.Equal(3f, main.orthographicSize);
				Do("wait 2");
				Assert.Equal(6f, main.orthographicSize);

				// Grey when the energy runs out; colour again and zooming out on another life.
				Assert.True(RollIntoFuelAfterRunningDry());
				float zoom = main.orthographicSize;
				Do("wait 0.2");
				Assert.False(grey.enabled);
				Assert.True(main.orthographicSize > zoom);

				for (int i = 0; i < 60 && !GameOverShown; i++)
					Do("touch left 0.5");
				Assert.True(grey.enabled);
				Assert.Equal(3f, main.orthographicSize);
			}
			finally
			{
				Screen.width = 1080;
				Screen.height = 1920;
			}
		}


	}
}
