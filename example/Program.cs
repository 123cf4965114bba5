// The start: registers the scenes, loads the loader scene and plays the host's part, reading
// commands one a line from standard input (see the README for the list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Prime31;

namespace Example
{
	// One playable character: its scene is named after it.
	public class Character
	{
		/// <summary>
		/// Name is the one key for a character: RegisterScenes registers a scene under it,
		/// BuildLoader adds a leaderboard under it, SelectScene names its carousel model after it,
		/// and Show reads the best from the PlayerPrefs key of the same name when the active
		/// scene's name matches it exactly.
		/// </summary>
		public string Name;
		/// <summary>
		/// Handed on only to the select screen's model for this character, as its heartCost.
		/// </summary>
		public int HeartCost;
		/// <summary>
		/// Several characters share a type; Taxi, for one, serves four of them.
		/// </summary>
		public Type Rider;
		public bool ScoresDistance; // the best kept is a distance (a float pref) rather than a count

		public Character(string name, int heartCost, Type rider, bool scoresDistance)
		{
			Name = name;
			HeartCost = heartCost;
			Rider = rider;
			ScoresDistance = scoresDistance;
		}
	}

	/// <summary>
	/// Characters, HeartPacks and Achievements are shared with SelectScene and BuildLoader, so
	/// reordering Characters also moves every model along the carousel.
	/// </summary>
	public static class Program
	{
		// In Snapshots' order; the select screen's carousel follows it too.
		public static readonly Character[] Characters =
		{
			new Character("Delivery Dude", 0, typeof(Player), false),
			new Character("Gamer Girl", 0, typeof(Player), false),
			new Character("Tacky Tourist", 150, typeof(TackyTourist), false),
			new Character("Cute Couple", 521, typeof(CuteCouple), false),
			new Character("Tardy Taxi", 200, typeof(Taxi), false),
			new Character("Awkward Ambulance", 250, typeof(Taxi), false),
			new Character("Busy Bus", 300, typeof(Taxi), false),
			new Character("Grumpy Goat", 100, typeof(GrumpyGoat), true),
			new Character("Rude Rhino", 400, typeof(RudeRhino), true),
			new Character("Wrecking Ball", 500, typeof(WreckingBallPlayer), true),
			new Character("Crazy Cyclist", 150, typeof(CrazyCyclist), true),
			new Character("Cozy Cart", 350, typeof(CrazyCyclist), true),
			new Character("Paranoid Patient", 300, typeof(ParanoidPatient), true),
			new Character("Cyclo Chimp", 250, typeof(Taxi), false),
			new Character("Persistent Police", 400, typeof(Player), false),
			new Character("Reckless Robbers", 400, typeof(PlayerRobbers), true),
			new Character("Ravenous Rex", 600, typeof(Player), false),
			new Character("Jurassic Jeep", 600, typeof(PlayerRobbers), true),
			new Character("Slick Skater", 450, typeof(SlickSkater), false),
			new Character("Wicked Wheelchair", 350, typeof(Player), false),
			new Character("Horrified Human", 666, typeof(HorrifiedHuman), true),
			new Character("Ghoul Gobbler", 666, typeof(CrazyCyclist), true),
		};

		// The heart packs: the select screen's model name, the billing item id (as InAppPurchasing
		// names it; the store keeps it lowercase) and its price.
		public static readonly string[][] HeartPacks =
		{
			new[] { "200 Hearts", "GoGoFast200Hearts", "$0.99" },
			new[] { "1200 Hearts", "GoGoFast1200Hearts", "$4.99" },
			new[] { "3000 Hearts", "GoGoFast3000Hearts", "$9.99" },
		};
		/// <summary>
		/// Sent with every heart pack to GoogleIAB.AddProduct; all three prices are in this one
		/// currency.
		/// </summary>
		public const string Currency = "USD";

		/// <summary>
		/// Registered by name in BuildLoader, after one leaderboard per character.
		/// </summary>
		public static readonly string[] Achievements =
		{
			"First Delivery", "Five Deliveries", "Ten Deliveries", "Twenty Deliveries",
			"Thirty Deliveries", "Forty Deliveries", "Postman Master"
		};

		/// <summary>
		/// Sets up the folders and the engine, advances one second so the loader scene can run,
		/// then executes commands until input ends, "quit" is read or the application is quitting.
		/// An exception from a command is printed after "! " and the loop goes on, so one bad line
		/// doesn't end a script.
		/// </summary>
		public static void Main(string[] args)
		{
			// Application.persistentDataPath: the first argument, or a folder under the user's local app data;
			// Play Games' cloud folder: the second argument, or a folder beside that one.
			string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			// Environment.GetFolderPath gives an empty string when the folder isn't available; the
			// working directory is used then.
			string home = appData.Length > 0 ? appData : Directory.GetCurrentDirectory();
			string save = args.Length > 0 ? args[0] : Path.Combine(home, "delivery-rider-example");
			string cloud = args.Length > 1 ? args[1] : Path.Combine(home, "delivery-rider-example-cloud");
			// Only the save folder is created here; the cloud folder is passed on as given.
			Directory.CreateDirectory(save);
			Console.WriteLine("save folder: " + save);
			Console.WriteLine("cloud folder: " + cloud);
			EngineHost.Reset(save);
			PlayGameServices.CloudFolder = cloud;
			RegisterScenes();
			// Loader is the first scene RegisterScenes registers; EngineHost.Run(1f) then advances
			// the engine by one second before any command is read.
			SceneManager.LoadScene(0);
			EngineHost.Run(1f);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines and lines starting with # are skipped without an echo; every other
				// line is echoed after "> ", so each result in the output follows its command.
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Console.WriteLine("> " + line);
				// Checked before Command, so "quit" never reaches the unknown-command branch.
				if (line == "quit")
					break;
				try
				{
					Command(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("! " + e.Message);
				}
				// Checked after each command, so a command that makes the application quit also
				// ends the loop.
				if (Application.isQuitting)
					break;
			}
		}

		/// <summary>
		/// Loader first, then ModeSelectScreen, then one scene per character in Characters order,
		/// each built by GameplayScene.Build with the character's name.
		/// </summary>
		public static void RegisterScenes()
		{
			EngineHost.RegisterScene("Loader", BuildLoader);
			EngineHost.RegisterScene("ModeSelectScreen", SelectScene.Build);
			foreach (Character character in Characters)
			{
				// A loop-local copy, so each lambda captures its own character's name.
				string name = character.Name;
				EngineHost.RegisterScene(name, () => GameplayScene.Build(name));
			}
		}

		// The persistent services object, then the loader that opens the saved character's scene.
		static void BuildLoader()
		{
			// Catalogue and metadata are cleared before being filled, so building the loader again
			// doesn't add products, leaderboards or achievements twice.
			GoogleIAB.ClearCatalogue();
			foreach (string[] pack in HeartPacks)
				GoogleIAB.AddProduct(pack[1].ToLower(), pack[2], Currency);
			PlayGameServices.ClearMetadata();
			foreach (Character character in Characters)
				PlayGameServices.AddLeaderboard(character.Name);
			foreach (string achievement in Achievements)
				PlayGameServices.AddAchievement(achievement);

			// One root object, with no parent, carries the service components; the music sources
			// below are its children.
			GameObject services = Build.Make("Services", null, typeof(Services), typeof(AdManager), typeof(InAppPurchasing),
				typeof(LeaderboardsAndAchievements), typeof(Snapshots));
			SpinMasterDJ dj = services.AddComponent<SpinMasterDJ>();
			// Three looping sources, of 90, 120 and 30 seconds, handed to the DJ.
			dj.Intro = Music(services, "Intro", 90f);
			dj.Gameplay = Music(services, "Gameplay", 120f);
			dj.Wasted = Music(services, "Wasted", 30f);
			// A separate AudioSource on the root itself, apart from the three music children.
			services.AddComponent<AudioSource>();
			services.AddComponent<AudioManager>();
			services.AddComponent<PreviousSceneManager>();
			services.AddComponent<ScreenResolution>();
			services.AddComponent<SceneLoader>();
		}

		static AudioSource Music(GameObject parent, string name, float seconds)
		{
			AudioSource source = Build.Make(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
			source.clip = Clip(name, seconds);
			source.loop = true;
			return source;
		}

		/// <summary>
		/// Only the name and length are set; SelectScene makes all its sounds with this too.
		/// </summary>
		public static AudioClip Clip(string name, float seconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = seconds;
			return clip;
		}

		// ---- commands ----

		public static void Command(string line)
		{
			// Splits at the first space only, so rest keeps inner spaces for tap and alert, whose
			// names can contain them ("tap Delivery Dude"); args splits rest on runs of spaces.
			// "swipe left 3" gives words ["swipe", "left 3"] and args ["left", "3"].
			string[] words = line.Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
			string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "tap": Tap(rest); break;
				case "key":
					// Key names parse case-insensitively ("escape" gives KeyCode.Escape); the key
					// is held for the given seconds, released, and one more frame lets the release
					// be seen.
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), args[0], true);
					EngineHost.SetKey(key, true);
					EngineHost.Run(Seconds(args[1]));
					EngineHost.SetKey(key, false);
					EngineHost.Frame();
					break;
				// "left" touches at a quarter of the screen's width; any other word at three
				// quarters.
				case "touch": Hold(args[0] == "left" ? 0.25f : 0.75f, Seconds(args[1])); break;
				case "swipe":
					// The count is optional and defaults to 1; "swipe right 3" makes three swipes,
					// each with its own one-second rest.
					for (int i = args.Length > 1 ? int.Parse(args[1]) : 1; i > 0; i--)
						Swipe(args[0] == "left" ? -1f : 1f);
					break;
				case "wait": EngineHost.Run(Seconds(args[0])); break;
				case "back":
					// Escape is down for exactly one frame, then up, then half a second runs.
					EngineHost.SetKey(KeyCode.Escape, true);
					EngineHost.Frame();
					EngineHost.SetKey(KeyCode.Escape, false);
					EngineHost.Run(0.5f);
					break;
				case "alert":
					// The whole rest of the line is the button's label, spaces included.
					EtceteraAndroid.PressAlertButton(rest);
					EngineHost.Run(0.5f);
					break;
				case "show": Show(); break;
				default: Console.WriteLine("! unknown command: " + words[0]); break;
			}
		}

		static float Seconds(string text)
		{
			// Invariant culture, so "0.5" parses the same under any locale.
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		// A touch that begins over the named object; of several alike (falling hearts), the newest
		// one on screen, the slowest to fall away from the touch.
		static void Tap(string name)
		{
			GameObject target = GameObject.Find(name);
			if (target == null)
			{
				Console.WriteLine("! no active object named " + name);
				return;
			}
			// Of the objects with the found one's tag and the same name, the last that is on
			// screen in FindGameObjectsWithTag's order is taken; if none is, the found one is kept
			// and may be reported off screen.
			foreach (GameObject other in GameObject.FindGameObjectsWithTag(target.tag))
				if (other.name == name && OnScreen(other))
					target = other;
			Tap(target);
		}

		// A touch that begins over the object, seen by the camera that raycasts for it.
		public static void Tap(GameObject target)
		{
			string name = target.name;
			Collider collider = target.GetComponent<Collider>();
			// Aims at the collider's middle when there is one, otherwise at the transform's
			// position.
			Vector3 centre = collider != null ? collider.bounds.center : target.transform.position;
			Vector3 screen = CameraFor(target).WorldToScreenPoint(centre);
			// An off-screen target gets a message and no touch.
			if (!OnScreen(screen))
			{
				Console.WriteLine("! " + name + " is off screen");
				return;
			}
			// Finger 0 begins and ends at one point on two frames in a row.
			Touch touch = new Touch();
			touch.fingerId = 0;
			touch.position = new Vector2(screen.x, screen.y);
			touch.phase = TouchPhase.Began;
			EngineHost.SetTouches(touch);
			EngineHost.Frame();
			touch.phase = TouchPhase.Ended;
			EngineHost.SetTouches(touch);
			EngineHost.Frame();
			// Called with no touches, it clears the list, so the frames after see no finger.
			EngineHost.SetTouches();
			EngineHost.Run(0.5f);
		}

		static bool OnScreen(Vector3 screen)
		{
			// z > 0 keeps out points behind the camera; the edges count as on screen, so x equal
			// to Screen.width passes.
			return screen.z > 0f && screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
		}

		static bool OnScreen(GameObject target)
		{
			Camera camera = CameraFor(target);
			// With no camera to check against, the object counts as on screen.
			return camera == null || OnScreen(camera.WorldToScreenPoint(target.transform.position));
		}

		// The UI camera MenuInput raycasts with for the UI layer, otherwise the main camera.
		static Camera CameraFor(GameObject target)
		{
			MenuInput menuInput = UnityEngine.Object.FindObjectOfType<MenuInput>();
			// Layer 5 is SelectScene's UI layer; the camera comes from MenuInput's UICamera field,
			// read by name, the field SelectScene sets.
			if (target.layer == 5 && menuInput != null)
				return (Camera)Build.Get(menuInput, "UICamera");
			return Camera.main;
		}

		// Holds a touch at that fraction of the screen's width, halfway up.
		static void Hold(float x, float seconds)
		{
			// Began for one frame, Stationary for the given seconds, Ended for one frame, then no
			// touch for a final frame.
			Touch touch = new Touch();
			touch.position = new Vector2(Screen.width * x, Screen.height * 0.5f);
			touch.phase = TouchPhase.Began;
			EngineHost.SetTouches(touch);
			EngineHost.Frame();
			touch.phase = TouchPhase.Stationary;
			EngineHost.SetTouches(touch);
			EngineHost.Run(seconds);
			touch.phase = TouchPhase.Ended;
			EngineHost.SetTouches(touch);
			EngineHost.Frame();
			EngineHost.SetTouches();
			EngineHost.Frame();
		}

		// A drag across a quarter of the screen's width (left: -1, right: 1), then a rest.
		static void Swipe(float direction)
		{
			const int steps = 10;
			Touch touch = new Touch();
			touch.position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			touch.phase = TouchPhase.Began;
			EngineHost.SetTouches(touch);
			EngineHost.Frame();
			// Each of the 10 steps moves a fortieth of the width; on an 800-pixel screen a left
			// swipe goes -20 a frame, from x 400 to 200.
			touch.deltaPosition = new Vector2(direction * Screen.width * 0.25f / steps, 0f);
			touch.phase = TouchPhase.Moved;
			for (int i = 0; i < steps; i++)
			{
				// Position moves by deltaPosition every frame, so the reported delta matches the
				// real movement.
				touch.position += touch.deltaPosition;
				EngineHost.SetTouches(touch);
				EngineHost.Frame();
			}
			touch.deltaPosition = Vector2.zero;
			touch.phase = TouchPhase.Ended;
			EngineHost.SetTouches(touch);
			EngineHost.Frame();
			EngineHost.SetTouches();
			EngineHost.Run(1f);
		}

		static void Show()
		{
			string scene = SceneManager.GetActiveScene().name;
			Console.WriteLine("scene: " + scene);
			// Every active text, root by root (the stand-in has no Object.FindObjectsOfType yet).
			List<Transform> roots = new List<Transform>();
			// Roots are collected from the untagged objects, each root once; only active, enabled
			// texts below them are printed, marked when their object is off screen.
			foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Untagged"))
				if (!roots.Contains(gameObject.transform.root))
					roots.Add(gameObject.transform.root);
			foreach (Transform root in roots)
				foreach (TextMeshPro text in root.GetComponentsInChildren<TextMeshPro>())
					if (text.isActiveAndEnabled)
						Console.WriteLine("  " + text.gameObject.name + ": " + text.text + (OnScreen(text.gameObject) ? "" : "   (off screen)"));
			// With no prefs yet, 0 hearts and "Delivery Dude" are shown.
			Console.WriteLine("hearts: " + PlayerPrefs.GetInt("TotalHearts", 0));
			Console.WriteLine("character: " + PlayerPrefs.GetString("CurrentCharacter", "Delivery Dude"));
			// A best is shown only in a character's scene: a distance character's float pref with
			// two decimals ("12.50m"), otherwise the int pref.
			Character character = Array.Find(Characters, c => c.Name == scene);
			if (character != null)
				Console.WriteLine("best: " + (character.ScoresDistance
					? PlayerPrefs.GetFloat(scene, 0f).ToString("0.00", CultureInfo.InvariantCulture) + "m"
					: PlayerPrefs.GetInt(scene, 0).ToString()));
		}
	}
}
