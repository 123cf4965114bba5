// The gameplay scene's main menu, each job driven from the start through the
// example's commands.
using System;
using System.IO;
using Example;
using I2.Loc;
using Prime31;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : GameTest
	{
		/// <summary>
		/// These are the local positions each panel should rest at once its slide ends. Each Out
		/// value lies 20 units from its Shown value along one axis, so a panel is checked as moved
		/// off screen rather than hidden.
		/// </summary>
		static readonly Vector3 MenuShown = new Vector3(0f, 0f, 10f), MenuOut = new Vector3(0f, -20f, 10f);
		static readonly Vector3 SettingsOut = new Vector3(20f, 0f, 10f);
		static readonly Vector3 InstructionsShown = new Vector3(0f, -1f, 0f), InstructionsOut = new Vector3(-20f, -1f, 0f);
		static readonly Vector3 LanguagesShown = new Vector3(0f, -2.5f, 10f), LanguagesOut = new Vector3(20f, -2.5f, 10f);
		/// <summary>
		/// Grey marks a switched-off setting label. ActiveLanguage is the colour expected on the
		/// chosen language's label while the others stay white.
		/// </summary>
		static readonly Color Grey = new Color(0.25f, 0.25f, 0.25f), ActiveLanguage = new Color(1f, 0.92f, 0.016f);

		/// <summary>
		/// Reads localPosition, so each expected value is relative to the panel's parent.
		/// </summary>
		static Vector3 At(string name) { return GameObject.Find(name).transform.localPosition; }

		/// <summary>
		/// Takes the first TextMeshPro on the object or any of its children, since a button's text
		/// can sit on a child.
		/// </summary>
		static TextMeshPro Label(string name) { return GameObject.Find(name).GetComponentInChildren<TextMeshPro>(); }

		// What the scripts log (the stand-ins log what the player would see outside the game).
		static string Logged(params string[] commands)
		{
			// The current writer is kept so the finally block can put it back even if a command
			// throws; later output then goes to the console as before.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			// Logging is switched on only while these commands run, and the finally block sets
			// Quiet back to true.
			Debug.Quiet = false;
			try { Do(commands); }
			finally { Debug.Quiet = true; Console.SetOut(console); }
			return log.ToString();
		}

		[Fact]
		public void InstructionButtonStartsTheRun()
		{
			Launch();
			// Records the rider's starting z. More than 10 units of forward travel two seconds
			// later shows the run really began.
			float start = Find<Player>().transform.position.z;
			// The hidden message only reaches the test through the text captured by Logged.
			Assert.Contains("UCP: hidden", Logged("tap InstructionButton"));
			Do("wait 2");
			Assert.True(Find<Player>().transform.position.z > start + 10f);
			Assert.Equal(MenuOut, At("MainMenu"));
			// Once the run starts, the gameplay song must be current and playing at full volume,
			// and the intro track must be at zero.
			AudioSource gameplay = SpinMasterDJ.Instance.Gameplay;
			Assert.Equal(SpinMasterDJ.Song.Gameplay, SpinMasterDJ.Instance.CurrentSong);
			Assert.Equal("Gameplay Music", gameplay.clip.name);
			Assert.True(gameplay.isPlaying);
			Assert.Equal(1f, gameplay.volume);
			Assert.Equal(0f, SpinMasterDJ.Instance.Intro.volume);
		}

		[Fact]
		public void SettingsButtonSwapsThePanels()
		{
			Launch();
			// Each tap is followed by a one-second wait so the slides finish before positions are
			// compared.
			Do("tap SettingsButton", "wait 1");
			Assert.Equal(MenuOut, At("MainMenu"));
			Assert.Equal(MenuShown, At("SettingsMenu"));
			// Opening the language screen also pushes the instructions panel out, so both
			// positions are checked.
			Do("tap LanguageButton", "wait 1");
			Assert.Equal(LanguagesShown, At("LanguageScreen"));
			Assert.Equal(InstructionsOut, At("InstructionsMenu"));

			// Backing out of settings must return every panel to its resting place, including the
			// ones the language screen moved.
			Do("tap SettingsBack", "wait 1");
			Assert.Equal(MenuShown, At("MainMenu"));
			Assert.Equal(SettingsOut, At("SettingsMenu"));
			Assert.Equal(LanguagesOut, At("LanguageScreen"));
			Assert.Equal(InstructionsShown, At("InstructionsMenu"));
		}

		[Fact]
		public void MusicButtonMutesAndIsRemembered()
		{
			Launch();
			Do("tap SettingsButton", "tap MusicButton", "wait 1");
			Assert.Equal("Music: Off", Label("MusicButton").text);
			Assert.Equal(Grey, Label("MusicButton").color);
			// The default given to GetInt is the opposite of the expected value, so the assert
			// passes only if the key was really written.
			Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOn", 1));
			Assert.Equal(0f, SpinMasterDJ.Instance.Intro.volume);

			// The second launch checks that the setting survives a restart: the label and the
			// intro volume must follow the saved value.
			Launch();
			Do("tap SettingsButton", "wait 1");
			Assert.Equal("Music: Off", Label("MusicButton").text);
			Assert.Equal(0f, SpinMasterDJ.Instance.Intro.volume);
			Do("tap MusicButton", "wait 1");
			Assert.Equal("Music: On", Label("MusicButton").text);
			Assert.Equal(Color.white, Label("MusicButton").color);
			Assert.Equal(1, PlayerPrefs.GetInt("IsMusicOn", 0));
			Assert.Equal(1f, SpinMasterDJ.Instance.Intro.volume);
		}

		[Fact]
		public void SoundEffectsButtonSilencesEffects()
		{
			Launch();
			// The button's material name is what shows the off state; backing out returns to the
			// main menu so the run can start.
			Do("tap SettingsButton", "tap SoundEffectsButton", "tap SettingsBack");
			Assert.Equal(0, PlayerPrefs.GetInt("SoundEffects", 1));
			Assert.Equal("Sound Off", GameObject.Find("SoundEffectsButton").GetComponent<MeshRenderer>().sharedMaterial.name);

			// Steering into the road's edge: the boundary sound would play as the rider hits it.
			int hits = 0;
			bool heard = false;
			// The audio is sampled at the moment of each crash, because a short effect could be
			// over by the time the key is released. heard is ORed, so a single audible hit fails
			// the test.
			Player.DefaultAction hit = () => { hits++; heard |= EffectPlaying(); };
			Player.OnBoundaryCrash += hit;
			Do("tap InstructionButton", "key A 3");
			// The event is static, so the handler is removed before the asserts. Requiring hits >
			// 0 rules out a run that never touched the edge and would pass the silence check
			// trivially.
			Player.OnBoundaryCrash -= hit;
			Assert.True(hits > 0);
			Assert.False(heard);
		}

		static bool EffectPlaying()
		{
			// The pool's PooledObjects array is fetched by name through Build.Get. Only active
			// entries count, and the manager's own source is checked after the pool.
			foreach (GameObject source in (GameObject[])Build.Get(ObjectPools.CurrentObjectPool.AudioSourcePool, "PooledObjects"))
				if (source.activeInHierarchy && source.GetComponent<AudioSource>().isPlaying)
					return true;
			return AudioManager.Instance.GetComponent<AudioSource>().isPlaying;
		}

		[Fact]
		public void LanguageButtonSwitchesEveryText()
		{
			P31Prefs.SetString("CurrentCharacter", "Grumpy Goat");
			Launch();
			Do("tap SettingsButton", "tap LanguageButton", "tap Chinese");
			// After the switch, the menu labels and the in-game distance readouts must all change,
			// with both distances starting at 0.00m.
			Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
			Assert.Equal("音乐：开", Label("MusicButton").text);
			Assert.Equal("距离： 0.00m", Label("CurrentDistance").text);
			Assert.Equal("最远距离： 0.00m", Label("BestDistance").text);
			Assert.Equal(ActiveLanguage, Label("Chinese").color);
			Assert.Equal(Color.white, Label("English").color);

			// A button naming a language the table lacks changes nothing.
			GameObject.Find("English").GetComponent<SetLanguage>()._Language = "Klingon";
			// Tapping the altered button must leave the current language and the translated labels
			// as they were.
			Do("tap English");
			Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
			Assert.Equal("音乐：开", Label("MusicButton").text);

			Do("tap LanguageButton", "wait 1");
			Assert.Equal(LanguagesOut, At("LanguageScreen"));
			Assert.Equal(InstructionsShown, At("InstructionsMenu"));
			Do("tap SettingsBack", "tap ShoppingButton");
			// The loading text shown after the shop button must also be in the chosen language.
			Assert.StartsWith("加载中", GameObject.Find("LoadingText").GetComponent<TextMeshPro>().text);
		}

		[Fact]
		public void BackKeyAsksBeforeQuitting()
		{
			Launch();
			// The first back must raise a YES/NO alert, and answering NO leaves the game running
			// in the same scene.
			Do("back");
			Assert.Equal(new[] { "YES", "NO" }, EtceteraAndroid.AlertButtons);
			Do("alert NO");
			Assert.False(Application.isQuitting);
			Assert.Equal("Delivery Dude", Scene);

			// After the shop button, back raises no alert, and two seconds later the scene name is
			// still the gameplay one.
			Do("tap ShoppingButton", "back", "wait 2");
			Assert.False(EtceteraAndroid.IsAlertShown);
			Assert.Equal("Delivery Dude", Scene);

			Do("back", "alert YES");
			Assert.True(Application.isQuitting);
		}

		[Fact]
		public void LinkButtonsOpenTheirPages()
		{
			Launch();
			// The recorded pages are compared as an ordered list, so they must match the tap
			// order.
			Do("tap SettingsButton", "tap CyroLor", "tap DravoVex", "tap Publisher");
			Assert.Equal(new[] { "https://www.instagram.com/example_developer/", "https://musician.example/", "http://publisher.example/" }, Application.OpenedUrls);
		}

		[Fact]
		public void ShopButtonOpensTheSelectScreen()
		{
			Launch();
			Do("tap ShoppingButton");
			Assert.Equal("ModeSelectScreen", Scene);
		}
	}
}
