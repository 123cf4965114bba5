// The gameplay jobs in the Delivery Dude's scene (and a distance character's where the job has a
// distance branch), driven from the start through the example's commands.
using System;
using System.Globalization;
using System.Linq;
using Prime31;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameplayTests : GameTest
	{
		static Player Rider { get { return Find<Player>(); } }
		static float Energy { get { return Find<EnergyBar>().transform.localScale.x; } }
		static float Yaw { get { float y = Rider.transform.eulerAngles.y % 360f; return y > 180f ? y - 360f : y < -180f ? y + 360f : y; } }

		static string Shown(string name)
		{
			GameObject text = GameObject.Find(name);
			return text != null && text.GetComponent<TextMeshPro>().isActiveAndEnabled ? text.GetComponent<TextMeshPro>().text : null;
		}

		// The nearest active thing of that kind ahead of the rider, as a player spots it on screen.
		static T Ahead<T>(float within = 25f) where T : Component
		{
			T best = null;
			float z = Rider.transform.position.z;
			foreach (T item in GameObject.Find("ObjectPools").GetComponentsInChildren<T>())
			{
				float d = item.transform.position.z - z;
				if (d > 0.5f && d < within && (best == null || d < best.transform.position.z - z))
					best = item;
			}
			return best;
		}

		// One short steering input toward x, the way a player corrects a line: a tap of A or D, or nothing.
		static void SteerToward(float x)
		{
			float aim = Mathf.Clamp((x - Rider.transform.position.x) * 12f, -35f, 35f);
			if (Yaw < aim - 4f)
				Do("key D 0.1");
			else if (Yaw > aim + 4f)
				Do("key A 0.1");
			else
				Do("wait 0.1");
		}

		// Rides for a while (game seconds) making deliveries: steers onto the next drop-off box, or
		// a fuel tank when there is no box, or the middle of the road.
		static void RideAndDeliver(float seconds)
		{
			for (float t = 0f; t < seconds; t += 0.1f)
			{
				Component target = (Component)Ahead<DestinationBox>() ?? Ahead<GasTank>(15f);
				SteerToward(target != null ? target.transform.position.x : 0f);
			}
		}

		// Rides on without steering for fuel until the energy runs out, then waits for the game-over screen.
		static void RunDry()
		{
			for (int i = 0; i < 400 && Find<EnergyBar>() != null && Find<EnergyBar>().transform.localScale.z > 0f; i++)
				SteerToward(Ahead<GasTank>(30f) != null && Ahead<GasTank>(30f).transform.position.x > 0f ? -4f : 4f);
			Do("wait 4");
		}

		static Transform MainCamera { get { return Camera.main.transform; } }

		[Fact]
		public void SteeringTurnsTheRiderAndTheRoadEdgeSetsItBack()
		{
			Launch();
			Do("tap InstructionButton", "wait 1");
			Do("key A 0.3");
			Assert.InRange(Yaw, -12f, -6f);
			Do("key LeftArrow 0.2");
			Assert.InRange(Yaw, -18f, -12f);
			Do("touch right 0.5");
			Assert.InRange(Yaw, 3f, 15f);
			// Turns right, lets go and rides on until the road edge straightens the rider.
			Do("key D 0.6");
			float before = Energy;
			for (int i = 0; i < 100 && Yaw > 0.01f; i++)
			{
				before = Energy;
				Do("wait 0.05");
			}
			Assert.InRange(Rider.transform.position.x, 4.5f, 5f);
			Assert.True(before - Energy >= 0.15f, "the edge costs energy: " + before + " -> " + Energy);
			Assert.NotEqual(Vector3.zero, MainCamera.localEulerAngles);
		}

		[Fact]
		public void DeliveriesCountTowardScoreBestAndAchievements()
		{
			Launch();
			Do("tap InstructionButton");
			bool onBox = false;
			for (int i = 0; i < 250 && CurrentScore.Instance.Score < 5; i++)
			{
				int score = CurrentScore.Instance.Score;
				RideAndDeliver(0.1f);
				if (score == 0 && CurrentScore.Instance.Score == 1)
				{
					// Eased onto the drop-off box while the goods change hands, then on again.
					Do("wait 1");
					float at = Rider.transform.position.z;
					onBox = Mathf.Abs(Mathf.Abs(Rider.transform.position.x) - 3.85f) < 0.01f;
					Do("wait 1.5");
					Assert.True(Rider.transform.position.z > at + 5f, "the ride goes on");
				}
			}
			Assert.True(onBox, "the rider settles on the box");
			Assert.Equal(5, CurrentScore.Instance.Score);
			Assert.Equal(5, BestScore.Instance.BestScoreValue);
			Assert.True(PlayGameServices.IsAchievementUnlocked("First Delivery"));
			Assert.True(PlayGameServices.IsAchievementUnlocked("Five Deliveries"));
			Assert.False(PlayGameServices.IsAchievementUnlocked("Ten Deliveries"));
			Do("wait 2");
			Assert.Equal(5, Heart.TotalHearts);
			Assert.Equal(Heart.TotalHearts.ToString(), Shown("ScoreDisplay"));
		}

		[Fact]
		public void EnergyDrainsCrashesCostFuelRefillsAndRunningDryStopsTheRider()
		{
			Launch();
			Do("tap InstructionButton", "wait 0.2");
			Assert.Equal(1f, Energy);
			Do("wait 1");
			Assert.InRange(Energy, 0.9f, 0.99f);
			// Rides into a walker crossing the road, then onto a fuel tank.
			float before = Energy;
			for (int i = 0; i < 200 && before - Energy < 0.14f; i++)
			{
				before = Energy;
				CitizenMovement walker = Ahead<CitizenMovement>();
				SteerToward(walker != null && Mathf.Abs(walker.transform.position.x) < 5f ? walker.transform.position.x : 0f);
			}
			Assert.True(before - Energy >= 0.15f, "a crash costs energy: " + before + " -> " + Energy);
			// The walker hit goes back to its pool and comes out again standing still.
			CitizenMovement hit = Array.Find(GameObject.Find("ObjectPools").GetComponentsInChildren<CitizenMovement>(), c => (bool)Example.Build.Get(c, "crashed"));
			hit.gameObject.SetActive(false);
			hit.gameObject.SetActive(true);
			Assert.Equal(Vector3.zero, hit.GetComponent<Rigidbody>().velocity);
			hit.gameObject.SetActive(false);
			for (int i = 0; i < 200 && Energy <= before; i++)
			{
				before = Energy;
				GasTank tank = Ahead<GasTank>(15f);
				SteerToward(tank != null ? tank.transform.position.x : 0f);
			}
			Assert.True(Energy > before + 0.15f, "a fuel tank refills the bar: " + before + " -> " + Energy);
			// Rides past the tanks until the bar runs dry: the rider rolls to a stop.
			for (int i = 0; i < 400 && Find<EnergyBar>().transform.localScale.z > 0f; i++)
				SteerToward(Ahead<GasTank>(30f) != null && Ahead<GasTank>(30f).transform.position.x > 0f ? -1.5f : 1.5f);
			float z = Rider.transform.position.z;
			Do("wait 0.2");
			float rolled = Rider.transform.position.z - z;
			Assert.InRange(rolled, 0.5f, 1.9f);
			Do("wait 1.5");
			z = Rider.transform.position.z;
			Do("wait 1");
			Assert.Equal(z, Rider.transform.position.z);
			Assert.Equal(0f, Energy);
		}

		[Fact]
		public void HeartsLineUpAndFlyIntoTheSavedTotal()
		{
			Launch();
			Do("tap InstructionButton");
			for (int i = 0; i < 400 && Heart.TotalHearts < 6; i++)
				RideAndDeliver(0.1f);
			Do("wait 3");
			int hearts = Heart.TotalHearts;
			Assert.Equal(hearts.ToString(), Shown("ScoreDisplay"));
			Heart[] line = GameObject.Find("heartPool").GetComponentsInChildren<Heart>();
			Assert.Equal(hearts, line.Length);
			Assert.Equal(5, Array.FindAll(line, h => h.transform.position.y > 1.7f).Length);
			Assert.All(line, h => Assert.True(h.transform.position.z < Rider.transform.position.z));
			RunDry();
			hearts = Heart.TotalHearts;
			Do("wait 5");
			Assert.Equal(hearts.ToString(), Shown("TotalHearts"));
			Assert.Equal(hearts, P31Prefs.GetInt("TotalHearts", 0));
			Do("tap GameOverShoppingButton", "wait 2");
			Assert.Equal("ModeSelectScreen", Scene);
			Assert.Equal(hearts.ToString(), Shown("TotalHearts"));
		}

		// The thirty-first heart merges the line into the first: it doubles, carries the counter,
		// and the others go; hearts after it only float up and go.
		[Fact]
		public void TheThirtyFirstHeartMergesTheLine()
		{
			Launch();
			Do("tap InstructionButton", "wait 2");
			Heart first = null;
			for (int i = 0; i < 32; i++)
			{
				GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject();
				heart.transform.position = Rider.transform.position + Vector3.up;
				heart.SetActive(true);
				first = first ?? heart.GetComponent<Heart>();
				Do("wait 0.1");
			}
			Do("wait 5");
			Assert.Equal(32, Heart.TotalHearts);
			Assert.Equal(2f, first.transform.localScale.x, 2);
			Assert.Equal(first.transform, GameObject.Find("ScoreDisplay").transform.parent);
			Assert.Equal(new[] { first }, GameObject.Find("heartPool").GetComponentsInChildren<Heart>());
		}

		[Fact]
		public void TheTownIsRecycledAheadOfTheRider()
		{
			Launch();
			Do("tap InstructionButton");
			var seen = new System.Collections.Generic.HashSet<Transform>();
			var returned = new System.Collections.Generic.HashSet<string>();
			for (int i = 0; i < 200; i++)
			{
				RideAndDeliver(0.1f);
				returned.UnionWith(seen.Where(t => !t.gameObject.activeSelf).Select(t => t.parent.name));
				seen.UnionWith(Active("scooterPool"));
				seen.UnionWith(Active("walkingCitizenPool"));
			}
			float behind = Camera.main.transform.position.z - 20.5f;
			Assert.Equal(new[] { "scooterPool", "walkingCitizenPool" }, returned.OrderBy(p => p));
			Assert.Empty(Array.FindAll(Active("walkingCitizenPool"), c => c.position.z < behind));
			// The block left behind has moved ahead, with its sidewalks, buildings and props.
			float far = 0f;
			foreach (StreetBlock block in GameObject.Find("Street").GetComponentsInChildren<StreetBlock>())
				far = Mathf.Max(far, block.transform.position.z);
			Assert.True(far > Rider.transform.position.z + 50f && far > 124f);
			Assert.Equal(2, Array.FindAll(Active("sideWalkPool"), t => Mathf.Abs(t.position.z - far) < 0.01f).Length);
			Assert.NotEmpty(Array.FindAll(Active("buildingMainPool"), t => Mathf.Abs(t.position.z - far) < 16f));
			int props = 0;
			foreach (string pool in new[] { "treePool", "planterPool", "fencePool", "foodStandPool", "busStopPool", "streetLightPool" })
				props += Array.FindAll(Active(pool), t => t.position.z > behind).Length;
			Assert.True(props > 3);
		}

		// The objects of that pool out in the scene.
		static Transform[] Active(string pool)
		{
			Transform holder = GameObject.Find(pool).transform;
			Transform[] items = new Transform[holder.childCount];
			for (int i = 0; i < items.Length; i++)
				items[i] = holder.GetChild(i);
			return Array.FindAll(items, t => t.gameObject.activeSelf);
		}

		[Fact]
		public void GameOverShowsTheRunAndTheBest()
		{
			Launch();
			Do("tap InstructionButton");
			RideAndDeliver(8f);
			RunDry();
			int score = CurrentScore.Instance.Score;
			float z = Rider.transform.position.z;
			Do("wait 1");
			Assert.Equal(z, Rider.transform.position.z);
			Assert.Equal("Deliveries: " + score, Shown("GameOverDeliveries"));
			Assert.Equal("Best Score: " + score, Shown("GameOverBestScore"));
			Assert.Equal(score, P31Prefs.GetInt("Delivery Dude", -1));
			Assert.True(Find<UnityStandardAssets.ImageEffects.Grayscale>().enabled);
			Assert.Equal(SpinMasterDJ.Song.GameOver, SpinMasterDJ.Instance.CurrentSong);
			Assert.True(SpinMasterDJ.Instance.Wasted.isPlaying);
			Transform shot = GameObject.Find("Screenshot").transform;
			Assert.Equal(new Vector3(-5f, -2f, -0.2f), shot.localPosition);
			Assert.NotNull(shot.GetComponent<Renderer>().material.mainTexture);
		}

		[Fact]
		public void GameOverShowsTheDistanceAndTheBestDistance()
		{
			P31Prefs.SetString("CurrentCharacter", "Crazy Cyclist");
			Launch();
			Do("tap InstructionButton");
			RunDry();
			float distance = CurrentDistance.Instance.Distance;
			string metres = distance.ToString("0.00", CultureInfo.InvariantCulture) + "m";
			Assert.Equal("Distance: " + metres, Shown("GameOverDistance"));
			Assert.Equal("Best Distance: " + metres, Shown("GameOverBestDistance"));
			Assert.Equal(distance, P31Prefs.GetFloat("Crazy Cyclist", 0f));
		}

		// The ad service's log, each line marked with whether sound effects and music were off as it was written.
		sealed class AdLog : System.IO.StringWriter
		{
			public override void WriteLine(string value)
			{
				if (value.StartsWith("MyAds"))
				{
					bool quiet = (bool)Example.Build.Get(AudioManager.Instance, "isDisabled") && SpinMasterDJ.Instance.Intro.volume == 0f
						&& SpinMasterDJ.Instance.Gameplay.volume == 0f && SpinMasterDJ.Instance.Wasted.volume == 0f;
					base.WriteLine(value + (quiet ? " (quiet)" : ""));
				}
			}
		}

		static string WatchAds(params string[] commands)
		{
			System.IO.TextWriter console = Console.Out;
			AdLog log = new AdLog();
			UnityEngine.Debug.Quiet = false;
			Console.SetOut(log);
			try { Do(commands); }
			finally { Console.SetOut(console); UnityEngine.Debug.Quiet = true; }
			return log.ToString();
		}

		[Fact]
		public void RestartReplaysAndEveryFourthGameOverShowsAnAdFirst()
		{
			Launch();
			Do("tap InstructionButton");
			for (int run = 1; run <= 4; run++)
			{
				RunDry();
				Player last = Rider;
				string ads = WatchAds("tap RestartButton", "wait 1");
				Assert.NotEqual(last, Rider);
				Assert.True(Rider.transform.position.z > 0f, "the run starts by itself");
				Assert.Null(GameObject.Find("GameOverMenu"));
				if (run < 4)
					Assert.Equal("", ads);
				else
					Assert.Equal("MyAds: showing INTERSTITIAL\nMyAds: INTERSTITIAL finished, True (quiet)\n", ads.Replace("\r", ""));
			}
			Assert.False((bool)Example.Build.Get(AudioManager.Instance, "isDisabled"));
			Assert.Equal(1f, SpinMasterDJ.Instance.Gameplay.volume);
		}

		[Fact]
		public void MakeItRainPlaysAVideoThenRainsHeartsToTap()
		{
			Launch();
			Do("tap InstructionButton");
			RideAndDeliver(15f);
			RunDry();
			Assert.True(CurrentScore.Instance.Score >= 3);
			string ads = WatchAds("tap MakeItRain");
			Assert.Equal("MyAds: showing VIDEO\nMyAds: VIDEO finished, True (quiet)\n", ads.Replace("\r", ""));
			Assert.Equal("Tap the hearts!", Shown("TapText"));
			Do("wait 2");
			Assert.Equal(1f, SpinMasterDJ.Instance.Gameplay.volume);
			int total = P31Prefs.GetInt("TotalHearts", 0);
			// Hearts appear about 1 above the menu's middle and fall: one tapped below it, then any.
			Example.Program.Tap(Array.FindLast(GameObject.FindGameObjectsWithTag("Untagged"), h => h.name == "FallingHeart(Clone)" && h.transform.position.y < 0f));
			Do("tap FallingHeart(Clone)");
			Assert.Equal(total + 2, P31Prefs.GetInt("TotalHearts", 0));
			Assert.Equal((total + 2).ToString(), Shown("TotalHearts"));
			Camera ui = Find<UserInterfaceCamera>().GetComponent<Camera>();
			Vector3 counter = ui.WorldToViewportPoint(GameObject.Find("TotalHearts").transform.position);
			Assert.True(counter.z > ui.nearClipPlane && counter.x >= 0f && counter.x <= 1f && counter.y >= 0f && counter.y <= 1f, "the counter stays on screen");
			Assert.True(counter.z < ui.WorldToViewportPoint(GameObject.Find("Background").transform.position).z, "the counter stands in front of the grown background");
			Do("wait 6");
			Assert.Null(Shown("TapText"));
			Assert.Equal(Vector3.zero, GameObject.Find("Background").transform.localScale - new Vector3(0f, 0f, 5f));

			// A run well short of the best offers no rain.
			Do("tap RestartButton");
			RunDry();
			Assert.True(CurrentScore.Instance.Score < BestScore.Instance.BestScoreValue * 0.9f);
			Assert.NotNull(GameObject.Find("RestartButton"));
			Assert.Null(GameObject.Find("MakeItRain"));
		}
	}
}
