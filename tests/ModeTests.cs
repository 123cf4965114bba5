/*
 * Each test saves a character, launches its scene and starts a run, then checks that character's
 * own rules through positions, energy, saved scores and static events. The helpers find the
 * nearest object of a kind ahead of the rider. They steer toward it one short key press at a time,
 * and they ride until a condition holds or the game-over menu appears. Energy is read as the x
 * scale of the rider's first energy bar, so amounts of energy are differences in scale. Some
 * fields are read or set by name through Build.Get and Build.Set.
 */
using System;
using System.Linq;
using Example;
using Prime31;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Each character's scene plays as its classes set out.
	public class ModeTests : GameTest
	{
		// Opens the character's scene from the start and begins a run.
		Player Play(string character)
		{
			// Saving the character before Launch is what picks the scene, and the assert confirms
			// the launch honoured it.
			P31Prefs.SetString("CurrentCharacter", character);
			Launch();
			Assert.Equal(character, Scene);
			Do("tap InstructionButton");
			return Find<Player>();
		}

		static float Energy(Player rider)
		{
			// Searches inactive children too (the true argument) and uses the first bar found.
			return rider.GetComponentsInChildren<EnergyBar>(true)[0].transform.localScale.x;
		}

		// Every active component of a type, root by root.
		static T[] All<T>() where T : Component
		{
			// FindGameObjectsWithTag returns active objects only. Objects with any other tag are
			// found only when they sit under a root that also holds an active untagged object.
			return GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.transform.root).Distinct()
				.SelectMany(r => r.GetComponentsInChildren<T>()).Distinct().ToArray();
		}

		// Rides on to the frame where something happens; returns the energy that frame took.
		static float EnergyLostWhen(Player rider, Func<bool> happened)
		{
			// Energy is sampled just before each 0.02 s step, so the result is only what that one
			// step cost. After 1000 steps, about 20 s of play, the method throws.
			for (int i = 0; i < 1000; i++)
			{
				float last = Energy(rider);
				Do("wait 0.02");
				if (happened())
					return last - Energy(rider);
			}
			throw new Exception("it never happened");
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<TextMeshPro>().text;
		}

		// One short press of the keys that turns the rider toward a point.
		static void SteerTo(Player rider, Vector3 point)
		{
			Vector3 gap = point - rider.transform.position;
			// Aims by the horizontal angle, Atan2(x, z), with z floored at 0.5 so a point level
			// with or behind the rider does not flip the angle, then clamped to ±60°. For a point
			// 2 right and 2 ahead, want is 45°.
			float want = Mathf.Clamp((float)Math.Atan2(gap.x, Mathf.Max(gap.z, 0.5f)) * Mathf.Rad2Deg, -60f, 60f);
			// eulerAngles.y runs from 0 to 360, so values past 180 are shifted to a signed yaw;
			// for example, 350° becomes -10°.
			float yaw = rider.transform.eulerAngles.y > 180f ? rider.transform.eulerAngles.y - 360f : rider.transform.eulerAngles.y;
			// D is pressed when yaw is more than 4° below the target and A when it is more than 4°
			// above. Inside that band the step is a plain wait, so the rider does not weave.
			Do(yaw < want - 4f ? "key D 0.05" : yaw > want + 4f ? "key A 0.05" : "wait 0.05");
		}

		// Steers onto the next drop-off box ahead and waits out the delivery; returns where it was.
		static Vector3 Deliver(Player rider)
		{
			for (int i = 0; i < 300; i++)
			{
				DestinationBox box = NextBox(rider);
				if (box == null) { Do("wait 0.1"); continue; }
				Vector3 spot = box.transform.position;
				// Once the box is less than 1.5 units ahead, the rider is taken as arrived, and
				// the two-second wait lets the delivery finish before the caller inspects the
				// passengers.
				if (spot.z - rider.transform.position.z < 1.5f) { Do("wait 2"); return spot; }
				SteerTo(rider, spot);
			}
			throw new Exception("no delivery");
		}

		static DestinationBox NextBox(Player rider)
		{
			return Next<DestinationBox>(rider);
		}

		// The nearest active thing of that kind more than a unit ahead of the rider.
		static T Next<T>(Player rider) where T : Component
		{
			// Anything within one unit ahead is skipped so an object being passed is not picked
			// again. The result is null when nothing qualifies.
			return All<T>().Where(c => c.transform.position.z > rider.transform.position.z + 1f)
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
		}

		// Rides on until the game-over menu is shown.
		static void RideToGameOver()
		{
			// Each check waits two seconds, so the loop gives up after 100 waits (200 s) and
			// leaves the assert to fail.
			for (int i = 0; i < 100 && GameObject.Find("GameOverMenu") == null; i++)
				Do("wait 2");
			Assert.NotNull(GameObject.Find("GameOverMenu"));
		}

		[Fact]
		public void GrumpyGoatRampagesOnAndTheRoadEdgeFeedsIt()
		{
			Player goat = Play("Grumpy Goat");
			Do("wait 1");
			float before = Energy(goat);
			// Two seconds of D drive into the road's edge, and for the goat that must raise
			// energy.
			Do("key D 2");
			Assert.True(Energy(goat) > before, "the road edge gives the goat energy");

			MeshFilter head = GameObject.Find("Head").GetComponent<MeshFilter>();
			bool bashed = false;
			// Polls every 0.05 s, up to 300 times, for the head mesh to turn into the bash mesh.
			for (int i = 0; i < 300 && !bashed; i++)
			{
				Do("wait 0.05");
				bashed = head.mesh != null && head.mesh.name == "Goat Bash";
			}
			Assert.True(bashed, "a crash shows the goat's bash");
			Assert.True((float)Build.Get(goat, "DrivingSpeed") > 10f, "each crash speeds the goat up");

			EnergyBar bar = goat.GetComponentsInChildren<EnergyBar>(true)[0];
			// The bar's x scale is set below zero, the bar is told to check for depletion, and
			// half a second later it is told to increase energy.
			Build.Set(bar, "energy", new Vector3(-0.1f, 1f, 1f));
			bar.SendMessage("CheckIfDepleted");
			Do("wait 0.5");
			bar.SendMessage("IncreaseEnergy");
			float nextHeart = (float)Build.Get(goat, "distanceToHeart");
			// distanceToHeart is polled every 0.1 s until it changes; a larger value means the
			// next heart was placed further on.
			for (int i = 0; i < 100 && (float)Build.Get(goat, "distanceToHeart") == nextHeart; i++)
				Do("wait 0.1");
			Assert.True((float)Build.Get(goat, "distanceToHeart") > nextHeart, "after another life the goat drops its next heart");

			RideToGameOver();
			Assert.Equal(0f, goat.transform.position.y);                // crashes never wreck a rampaging rider
			// With a heart every 31.2 m, four hearts mean at least 124.8 m, which fits the
			// distance over 100 saved under the character's name.
			Assert.True(PlayerPrefs.GetInt("TotalHearts", 0) >= 4, "a heart every 31.2 m");
			Assert.True(PlayerPrefs.GetFloat("Grumpy Goat", 0f) > 100f);
		}

		[Fact]
		public void RudeRhinoHeadButtDeliversRubbleAndStartsTheRampage()
		{
			// Set before launch, so the rubble check below expects rebar and no smoke.
			P31Prefs.SetInt("PlayerPreferencesParticleDetail", 1);
			Player rhino = Play("Rude Rhino");
			Animator animator = rhino.GetComponent<Animator>();
			// Steers at the nearest walker ahead, or straight on when there is none, until the
			// Rampage flag turns on or 400 presses pass.
			for (int i = 0; i < 400 && !animator.GetBool("Rampage"); i++)
			{
				CitizenMovement next = Next<CitizenMovement>(rhino);
				SteerTo(rhino, next != null ? next.transform.position : rhino.transform.position + Vector3.forward);   // head-butts the walkers
			}
			Assert.True(animator.GetBool("Rampage"));
			Assert.NotNull(GameObject.Find("Rebar(Clone)"));     // particle detail 1: rebar
			Assert.Null(GameObject.Find("Smoke(Clone)"));
		}

		[Fact]
		public void WreckingBallSwingsOnItsChainUntilFlungLoose()
		{
			Play("Wrecking Ball");
			GameObject ball = GameObject.Find("WreckingBall");
			Do("key D 3");
			// The bound works out to 4.71 in x, including the 0.01 tolerance.
			Assert.True(ball.transform.position.x <= 5.5f - 0.8f + 0.01f, "the ball stays on the road");
			Assert.NotNull(ball.GetComponent<FixedJoint>());

			RideToGameOver();                                           // out of energy, the ball is flung loose
			Assert.Null(ball.GetComponent<FixedJoint>());
			Assert.False(ball.GetComponent<Rigidbody>().isKinematic);
			Assert.True(ball.GetComponent<Rigidbody>().velocity.magnitude <= 10.01f);
		}

		[Fact]
		public void RecklessRobbersAreCaughtByThePoliceAndPersistentPoliceCatchRobbers()
		{
			int hits = 0;
			PlayerRobbers.OnPoliceHit += () => hits++;
			Player robbers = Play("Reckless Robbers");
			// The drop measured over the single 0.02 s step in which the first police hit landed
			// must be at least 0.14.
			Assert.True(EnergyLostWhen(robbers, () => hits > 0) >= 0.14f, "a police hit costs energy");
			for (int i = 0; i < 100 && GameObject.Find("GameOverMenu") == null; i++)
				Do("key A 0.1");                                        // into the road edge until the crashes wreck them
			Assert.False(robbers.GetComponent<Rigidbody>().isKinematic); // wrecked: the body is thrown
			// The hearts are captured at game over, so the set difference ten seconds later shows
			// any heart spawned afterwards.
			Heart[] hearts = All<Heart>();
			Do("wait 10");
			Assert.Equal(Vector3.zero, robbers.GetComponent<Rigidbody>().velocity); // it came down and stopped
			Assert.Empty(All<Heart>().Except(hearts));                  // no heart after the game over
			Assert.Empty(EngineHost.Exceptions);
			Assert.True(PlayerPrefs.GetFloat("Reckless Robbers", 0f) > 50f);

			Player police = Play("Persistent Police");
			Transform robber = GameObject.Find("Robbers").transform;
			// Chases the robbers' position until the first catch raises the score, and then lets
			// the run end.
			for (int i = 0; i < 300 && CurrentScore.Instance.Score == 0; i++)
				SteerTo(police, robber.position);
			RideToGameOver();
			int caught = PlayerPrefs.GetInt("Persistent Police", 0);
			Assert.True(caught >= 1, "each robber hit counts");
			// The game-over label must show the same count that was saved under the character's
			// name.
			Assert.Equal("Robbers Caught: " + caught, Text("GameOverDeliveries"));
		}

		[Fact]
		public void SlickSkaterJumpsRampsForTricksAndIsInvincibleWhileAirborne()
		{
			Player skater = Play("Slick Skater");
			Renderer body = GameObject.Find("Body").GetComponent<Renderer>();
			int jumps = 0;
			SlickSkater.OnJump += () => jumps++;
			// Waits in 0.02 s steps, at most 300 (6 s), for the skater to reach y 0.3.
			for (int i = 0; i < 300 && skater.transform.position.y < 0.3f; i++)
				Do("wait 0.02");
			Assert.True(skater.transform.position.y >= 0.3f, "a ramp launches the skater");
			Assert.Equal(1, jumps);                                  // one take-off a ramp
			Assert.Equal("Invincible", body.material.name);
			float energy = Energy(skater);
			Do("wait 1");
			Assert.True(Energy(skater) >= energy, "no drain for 1.25 s after a jump");
			// Each SteerTo step lasts 0.05 s, so 4000 steps allow up to 200 s of play toward the
			// next ramp, ending early at game over.
			for (int i = 0; i < 4000 && GameObject.Find("GameOverMenu") == null; i++)
			{
				Ramp next = Next<Ramp>(skater);
				SteerTo(skater, next != null ? next.transform.position : skater.transform.position + Vector3.forward);  // one trick a ramp
			}
			int tricks = PlayerPrefs.GetInt("Slick Skater", 0);
			Assert.True(tricks >= 3);
			Assert.Equal("Tricks: " + tricks, Text("GameOverDeliveries"));
		}

		[Fact]
		public void PassengersBoardRideAndGetOffOnDeliveries()
		{
			foreach (string character in new[] { "Tardy Taxi", "Busy Bus", "Cyclo Chimp" })
			{
				Player rider = Play(character);
				Deliver(rider);
				// Single also fails the test if the rider carries no passenger or more than one.
				CitizenDestination first = rider.GetComponentsInChildren<CitizenDestination>().Single();
				Deliver(rider);
				Assert.Null(first.transform.parent);                // the first passenger got off
				Assert.NotEqual(first, rider.GetComponentsInChildren<CitizenDestination>().Single());
			}

			Player ambulance = Play("Awkward Ambulance");
			// Waits up to 10 s for a box. A patient must be within 2 units of it before the
			// delivery, and none within 2 units of that spot afterwards.
			for (int i = 0; i < 100 && NextBox(ambulance) == null; i++)
				Do("wait 0.1");
			Assert.Contains(All<CitizenAmbulance>(), c => (c.transform.position - NextBox(ambulance).transform.position).magnitude < 2f);
			Vector3 spot = Deliver(ambulance);
			Assert.DoesNotContain(All<CitizenAmbulance>(), c => (c.transform.position - spot).magnitude < 2f); // carried off on the stretcher
			Assert.Empty(ambulance.GetComponentsInChildren<CitizenAmbulance>());

			Player tourist = Play("Tacky Tourist");
			Deliver(tourist);
			Assert.Single(All<Heart>());                             // the tourist's, none from the attraction
		}

		[Fact]
		public void RavenousRexChompsTheJeepAndJurassicJeepFleesTheRex()
		{
			Player rex = Play("Ravenous Rex");
			Transform jaw = GameObject.Find("RexUpperJaw").transform, jeep = GameObject.Find("Jeep").transform;
			bool chomped = false;
			for (int i = 0; i < 400 && !chomped; i++)
			{
				SteerTo(rex, jeep.position);
				chomped = jaw.localEulerAngles.x > 1f;                   // the jaw opens on a catch
			}
			Assert.True(chomped);
			RideToGameOver();
			int chomps = PlayerPrefs.GetInt("Ravenous Rex", 0);
			Assert.True(chomps >= 1);
			Assert.Equal("Chomps: " + chomps, Text("GameOverDeliveries"));

			Player jeepRider = Play("Jurassic Jeep");
			// The jeep's rider is a PlayerRobbers, so the same static OnPoliceHit event counts the
			// rex's bites.
			Assert.IsType<PlayerRobbers>(jeepRider);
			Transform chaser = GameObject.Find("Rex").transform, body = GameObject.Find("RexBody").transform;
			int hits = 0;
			PlayerRobbers.OnPoliceHit += () => hits++;
			Assert.True(EnergyLostWhen(jeepRider, () => hits > 0) >= 0.14f, "the rex's bite costs energy");
			Assert.True(body.localEulerAngles.x > 0f, "the rex leans in as it nears");
			Assert.True(jeepRider.transform.position.z > chaser.position.z);
		}

		[Fact]
		public void GhoulGobblerEatsForEnergyAmongZombiesAndTombstones()
		{
			Player gobbler = Play("Ghoul Gobbler");
			Assert.IsType<GhoulGobblerEnergyBar>(gobbler.GetComponentInChildren<EnergyBar>());
			Assert.NotEmpty(All<GhoulGobblerZombie>());
			Assert.NotEmpty(All<GhoulGobblerJiangshi>());
			Do("wait 4");
			Assert.Contains(All<SidewalkAccessory>(), a => a.name.StartsWith("Tombstone"));

			int crashes = 0;
			Scooter.OnCrash += () => crashes++;
			// The energy drop over the step in which the first crash happens must be under 0.01.
			Assert.True(EnergyLostWhen(gobbler, () => crashes > 0) < 0.01f, "eating costs nothing");
			Do("wait 0.5");
			Assert.NotEmpty(All<GasTank>());                             // the eaten one drops energy for the gobbler
		}

		[Fact]
		public void CrazyCyclistSpeedsUpAndParanoidPatientWaitsForTheAmbulance()
		{
			Player cyclist = Play("Crazy Cyclist");
			Do("wait 10");
			Assert.True((float)Build.Get(cyclist, "DrivingSpeed") > 10.5f);
			RideToGameOver();
			// Three hearts at 31.2 m apiece mean at least 93.6 m.
			Assert.True(PlayerPrefs.GetInt("TotalHearts", 0) >= 3, "a heart every 31.2 m");
			Assert.StartsWith("Distance:", Text("GameOverDistance"));

			Player patient = Play("Paranoid Patient");
			Transform ambulance = GameObject.Find("Ambulance").transform;
			Do("key D 0.5");
			// Half a second of D must leave the yaw at exactly 0, then a further second of D and a
			// wait must turn it past 5°.
			Assert.Equal(0f, patient.transform.eulerAngles.y);         // the controls wait 1.2 s
			Do("key D 1", "wait 1");
			Assert.True(patient.transform.eulerAngles.y > 5f);
			Assert.True(ambulance.position.z >= -9f, "the ambulance backs up to the start");
		}

		[Fact]
		public void HorrifiedHumanFleesTheGhostUnderTheBats()
		{
			Player human = Play("Horrified Human");
			string body = GameObject.Find("Body").GetComponent<MeshFilter>().mesh.name;
			Assert.Contains(body, new[] { "MaleBodyMesh", "FemaleBodyMesh" });
			Transform ghost = GameObject.Find("ChasingGhost").transform, bats = GameObject.Find("FlyingBats").transform;
			Do("wait 6");
			// After six seconds the ghost must trail the rider by 0 to 5 units, and the bats must
			// be 20 units ahead, compared to one decimal place.
			Assert.InRange(human.transform.position.z - ghost.position.z, 0f, 5f);
			Assert.Equal(20f, bats.position.z - human.transform.position.z, 1);
		}

		[Fact]
		public void CuteCoupleDancesWhenTheEnergyRunsOut()
		{
			Player couple = Play("Cute Couple");
			RideToGameOver();
			// Once the energy runs out, the Dance flag must be on and the couple must still be at
			// ground height.
			Assert.True(couple.GetComponent<Animator>().GetBool("Dance"));
			Assert.Equal(0f, couple.transform.position.y);
		}
	}
}
