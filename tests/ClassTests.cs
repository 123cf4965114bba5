// The rules the game's own added classes rest on, through the real classes in a scene built as
// the start builds it.
using Example;
using Prime31;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ClassTests : GameTest
	{
		/// <summary>
		/// Build.Get is given the pool and the name "PooledObjects", and its result is cast to a
		/// GameObject array.
		/// </summary>
		static GameObject[] Pooled(ObjectPoolerScript pool)
		{
			return (GameObject[])Build.Get(pool, "PooledObjects");
		}

		/// <summary>
		/// A clip counts as playing only on an active pooled source that is playing it, so a
		/// finished sound or a source back in the pool gives false.
		/// </summary>
		static bool Playing(AudioClip clip)
		{
			foreach (GameObject source in Pooled(ObjectPools.CurrentObjectPool.AudioSourcePool))
				if (source.activeSelf && source.GetComponent<AudioSource>().clip == clip && source.GetComponent<AudioSource>().isPlaying)
					return true;
			return false;
		}

		[Fact]
		public void AudioManagerPlaysThroughThePoolUnlessMutedOrDuringAnAd()
		{
			Launch();
			AudioClip clip = Program.Clip("Probe", 2f);

			// With the saved SoundEffects setting at 0, nothing may reach the pool, even though
			// sound was never disabled in code.
			P31Prefs.SetInt("SoundEffects", 0);
			AudioManager.Instance.PlayAudioClip(clip, 1f, 1f);
			Assert.False(Playing(clip));

			P31Prefs.SetInt("SoundEffects", 1);
			// DisableSoundEffects must block play even while the saved setting allows sound.
			AudioManager.Instance.DisableSoundEffects();
			AudioManager.Instance.PlayAudioClip(clip, 1f, 1f);
			Assert.False(Playing(clip));

			AudioManager.Instance.EnableSoundEffects();
			AudioManager.Instance.PlayAudioClip(clip, 0.8f, 1.2f);
			Assert.True(Playing(clip));
			// Program.Clip was given 2; after 2.5 seconds no pooled source may still play it, so
			// the sound must not loop.
			EngineHost.Run(2.5f);
			Assert.False(Playing(clip));
		}

		[Fact]
		public void CharacterPurchasePaysItsCostAndSavesTheUnlock()
		{
			// This is set before Launch so the game starts with 500 hearts.
			P31Prefs.SetInt("TotalHearts", 500);
			Launch();
			Do("tap ShoppingButton", "wait 2");
			Assert.Equal("ModeSelectScreen", Scene);
			CharacterModel taxi = null;
			foreach (CharacterModel model in Find<Characters>().GetComponentsInChildren<CharacterModel>())
				if (model.Name == "Tardy Taxi")
					taxi = model;

			// If no model is named "Tardy Taxi", taxi stays null and this line throws.
			Assert.False(taxi.IsUnlocked);
			taxi.Purchase();
			Assert.True(taxi.IsUnlocked);
			Assert.Equal(1, P31Prefs.GetInt("Tardy Taxi Unlocked", 0));
			// The live counter and the saved value must both drop by HeartCost; for example, a
			// cost of 200 leaves 300 in each.
			Assert.Equal(500 - taxi.HeartCost, TotalHearts.Instance.TotalHeartsValue);
			Assert.Equal(500 - taxi.HeartCost, P31Prefs.GetInt("TotalHearts", 0));
		}

		[Fact]
		public void GameOverComesAfterDepletionUnlessAnotherLifeComesFirst()
		{
			int gameOvers = 0;
			// The handler is added before Launch, and each test restores the game's statics, so
			// earlier tests' handlers do not count here.
			UserInterfaceCamera.OnActivateGameOverScreen += () => gameOvers++;
			Launch();
			Do("tap InstructionButton", "wait 0.5");
			EnergyBar bar = Find<EnergyBar>();
			GameObject gameOverMenu = (GameObject)Build.Get(Find<UserInterfaceCamera>(), "GameOverMenu");

			// A drop-off box that goes back to its pool while the energy is out takes the delivery
			// when it comes out again after another life.
			int reached = 0;
			DestinationBox.OnDestinationReached += position => reached++;
			DestinationBox box = GameObject.Find("ObjectPools").GetComponentsInChildren<DestinationBox>(true)[0];
			box.transform.position = Find<Player>().transform.position + Vector3.back * 10f;
			box.gameObject.SetActive(true);
			// An x of -0.01 puts the bar just past empty before CheckIfDepleted is sent.
			Build.Set(bar, "energy", new Vector3(-0.01f, 1f, 1f));
			bar.SendMessage("CheckIfDepleted");
			box.gameObject.SetActive(false);
			EngineHost.Run(0.5f);
			bar.SendMessage("IncreaseEnergy");
			box.transform.position = Find<Player>().transform.position + Vector3.forward;
			box.gameObject.SetActive(true);
			EngineHost.Run(3f);
			Assert.Equal(1, reached);
			Assert.Equal(0, gameOvers);
			Assert.False(gameOverMenu.activeSelf);

			// A bar at 0.001 drains out on its own, and the game-over screen must come between one
			// and two seconds later, not at once.
			Build.Set(bar, "energy", new Vector3(0.001f, 1f, 1f));
			EngineHost.Run(1f);
			Assert.Equal(0, gameOvers);
			EngineHost.Run(1f);
			Assert.Equal(1, gameOvers);
			Assert.True(gameOverMenu.activeSelf);
		}

		[Fact]
		public void AfterACrashEmptiesTheBarAndAnotherLifeRunningDryStillEndsTheRun()
		{
			// The couple dances instead of wrecking, so the bar stays up for another life.
			P31Prefs.SetString("CurrentCharacter", "Cute Couple");
			int depleted = 0;
			EnergyBar.OnEnergyDepleted += () => depleted++;
			Launch();
			Do("tap InstructionButton", "wait 0.5");
			EnergyBar bar = Find<EnergyBar>();
			// DecreaseEnergy from 0.001 empties the bar the first time; the second emptying, after
			// IncreaseEnergy, drains out over the half second that follows.
			Build.Set(bar, "energy", new Vector3(0.001f, 1f, 1f));
			bar.SendMessage("DecreaseEnergy");
			EngineHost.Run(0.5f);
			bar.SendMessage("IncreaseEnergy");
			Build.Set(bar, "energy", new Vector3(0.001f, 1f, 1f));
			EngineHost.Run(0.5f);
			// The test expects one OnEnergyDepleted across both emptyings.
			Assert.Equal(1, depleted);
		}

		[Fact]
		public void RampageCrashesRaiseSpeedAndDecayUpToTheirCaps()
		{
			P31Prefs.SetString("CurrentCharacter", "Rude Rhino");
			Launch();
			Do("tap InstructionButton");
			PlayerRampage rider = Find<PlayerRampage>();
			EnergyBar bar = Find<EnergyBar>();
			// The starting speed, step and cap are read before any crash, so later checks are
			// relative to them.
			float speed = (float)Build.Get(rider, "DrivingSpeed"), step = (float)Build.Get(rider, "SpeedIncrease"), max = (float)Build.Get(rider, "MaxSpeed");
			float decay = bar.DecayRate;
			AudioClip rubble = (AudioClip)Build.Get(rider, "rubbleAudioClip");

			rider.SendMessage("OnCrashAttack");
			Assert.Equal(speed + step, (float)Build.Get(rider, "DrivingSpeed"), 3);
			Assert.Equal(decay + (float)Build.Get(rider, "DecayIncrease"), bar.DecayRate, 3);
			Assert.True(Playing(rubble));

			// 200 crashes are enough to reach both caps: the speed must equal MaxSpeed exactly and
			// the decay rate 0.4.
			for (int i = 0; i < 200; i++)
				rider.SendMessage("OnCrashAttack");
			Assert.Equal(max, (float)Build.Get(rider, "DrivingSpeed"));
			Assert.Equal(0.4f, bar.DecayRate);
		}
	}
}
