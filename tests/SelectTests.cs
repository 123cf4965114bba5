/*
 * Drives the character select screen through the game-test harness. Each test seeds saved prefs
 * such as hearts, the current character or unlock flags, then launches and taps or swipes its way
 * in. It then checks which model is scaled up as chosen, the price and description texts, whether
 * Buy or Play stands in view, the last sound, the ads recorded and the values saved locally or in
 * the "GameSave" cloud snapshot. Prefs must be set before OpenSelect, since it launches the game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Prime31;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The character select screen ("ModeSelectScreen") and its store.
	public class SelectTests : GameTest
	{
		/// <summary>
		/// Filled by the callback OpenSelect installs; xUnit builds a fresh class instance per
		/// test, so each test starts with it empty.
		/// </summary>
		readonly List<eMyAdsTypes> adsShown = new List<eMyAdsTypes>();

		// Launches with these hearts saved, notes every ad that finishes, and opens the select
		// screen with the main menu's shop button.
		void OpenSelect(int hearts)
		{
			// Set before Launch so the game reads this total when it starts.
			P31Prefs.SetInt("TotalHearts", hearts);
			Launch();
			// Forwarding to AdManager keeps the game reacting to each result, for example
			// unlocking Gamer Girl after a watched video; the test only listens in.
			MyAdsManager.Instance.SetCallback((type, result) => { adsShown.Add(type); AdManager.instance.OnAdsResult(type, result); });
			Do("tap ShoppingButton", "wait 1");
			Assert.Equal("ModeSelectScreen", Scene);
		}

		/// <summary>
		/// GameObject.Find returns null for a missing object, so this throws rather than returning
		/// empty text.
		/// </summary>
		static string Text(string name) { return GameObject.Find(name).GetComponent<TextMeshPro>().text; }

		// BuyButton and PlayButton step far below the screen when not wanted.
		static bool Shown(string name) { return GameObject.Find(name).transform.localPosition.y > -10f; }

		// The model(s) shown as chosen (scaled up).
		static string Chosen()
		{
			// Names are comma-joined, so two enlarged models give "A,B" and fail a single-name
			// check, and none gives an empty string.
			return string.Join(",", Find<Characters>().GetComponentsInChildren<CharacterModel>()
				.Where(m => m.transform.localScale.x > 1.2f).Select(m => m.Name));
		}

		/// <summary>
		/// Reads the clip currently set on AudioManager's own source, which is the last sound it
		/// played there.
		/// </summary>
		static string LastSound() { return AudioManager.Instance.GetComponent<AudioSource>().clip.name; }

		/// <summary>
		/// A missing key reads as 0, so a character never saved counts as locked.
		/// </summary>
		static bool Unlocked(string name) { return P31Prefs.GetInt(name + " Unlocked", 0) == 1; }

		[Fact]
		public void BrowsingScrollsWrapsAndSelectsTheFrontModel()
		{
			// Ghoul Gobbler is current and unlocked, so the screen opens on it with Play shown.
			P31Prefs.SetString("CurrentCharacter", "Ghoul Gobbler");
			P31Prefs.SetInt("Ghoul Gobbler Unlocked", 1);
			Launch();
			// The rank is asked for after a delay: nothing has loaded on opening, and it has
			// loaded by four seconds later.
			PlayGameServices.submitScore("Ghoul Gobbler", 4321);
			List<string> ranks = new List<string>();
			LeaderboardsAndAchievements.OnScoreLoaded += (score, title) => ranks.Add(title + " " + score.value);
			Do("tap ShoppingButton", "wait 1");

			Assert.Equal("Ghoul Gobbler", Chosen());
			Assert.Equal("Gobble ghouls all through the spooky night.", Text("CharacterDescription"));
			Assert.True(Shown("PlayButton"));
			Assert.False(Shown("BuyButton"));
			Assert.Empty(ranks);
			Do("wait 4");
			Assert.Equal(new[] { "Ghoul Gobbler 4321" }, ranks);
			// The skybox is dimmed to 0.25 while Ghoul Gobbler is in front, and it is back to 1 by
			// the time Delivery Dude is chosen.
			Assert.Equal(0.25f, RenderSettings.skybox.GetFloat("_Exposure"));

			Do("swipe right");
			Assert.Equal("Horrified Human", Chosen());
			Assert.Equal("WAIT", Text("PriceText"));
			Assert.True(Shown("BuyButton"));
			Assert.False(Shown("PlayButton"));

			Do("swipe left 2");
			Assert.Equal("200 Hearts", Chosen());
			Assert.Equal("A pouch of 200 hearts to unlock new riders.", Text("CharacterDescription"));
			Do("swipe left 4"); // past the last item, round to the first
			Assert.Equal("Delivery Dude", Chosen());
			Assert.True(Shown("PlayButton"));
			Assert.Equal(1f, RenderSettings.skybox.GetFloat("_Exposure"));

			Do("swipe left");
			Assert.Equal("Gamer Girl", Chosen());
			Assert.Equal("FREE", Text("PriceText"));
			Assert.False(Shown("PlayButton"));
			Do("swipe left");
			Assert.Equal("150", Text("PriceText"));
			Assert.Equal("~", Text("CurrencyText"));
			Assert.Equal("Tacky Tourist", Chosen());
			// Five more seconds after passing Gamer Girl and Tacky Tourist prove that passing over
			// a model loads no rank.
			Do("wait 5");
			Assert.Equal(new[] { "Ghoul Gobbler 4321" }, ranks); // no score kept for those passed over
		}

		// A cloud save already there, older than this device's save, so Snapshots keeps it in step.
		static void KeepCloudSave()
		{
			PlayGameServices.authenticate();
			MemoryStream stream = new MemoryStream();
			// Only the timestamp key is written, as the string "0", which is older than any real
			// save.
			new BinaryFormatter().Serialize(stream, new Dictionary<string, object> { { "LastModifiedTimestamp", "0" } });
			PlayGameServices.saveSnapshot("GameSave", true, stream.ToArray(), "Save Game Data", GPGSnapshotConflictPolicy.UseMostRecentlyModified);
		}

		static Dictionary<string, object> CloudSave()
		{
			// Call this only after a save has been kept; MemoryStream throws on null data.
			return (Dictionary<string, object>)new BinaryFormatter().Deserialize(new MemoryStream(PlayGameServices.KeptSnapshotData("GameSave")));
		}

		[Fact]
		public void BuyingACharacterPaysItsHeartsAndUnlocksIt()
		{
			KeepCloudSave();
			OpenSelect(200);
			// The order runs Delivery Dude, Gamer Girl, Tacky Tourist, so two swipes left reach
			// the 150-heart Tourist.
			Do("swipe left 2", "tap BuyButton");

			Assert.Equal("Tacky Tourist", Chosen());
			Assert.True(Unlocked("Tacky Tourist"));
			// 200 hearts minus the 150 price leaves 50, both saved and displayed.
			Assert.Equal(50, P31Prefs.GetInt("TotalHearts", 0));
			Assert.Equal("50", Text("TotalHearts"));
			Assert.Equal("Purchase", LastSound());
			Assert.Equal(new[] { eMyAdsTypes.INTERSTITIAL }, adsShown);
			Assert.False(Shown("BuyButton"));
			Assert.True(Shown("PlayButton"));
			// The cloud copy holds boxed ints, so the values compare equal to int literals.
			Assert.Equal(1, CloudSave()["Tacky Tourist Unlocked"]);
			Assert.Equal(50, CloudSave()["TotalHearts"]);
		}

		[Fact]
		public void TooFewHeartsUnavailableCharactersAndGamerGirlsVideo()
		{
			OpenSelect(100);
			// 100 hearts is below the 150 price: the unlock is refused and only the NotEnoughFunds
			// sound plays.
			Do("swipe left 2", "tap BuyButton");
			Assert.False(Unlocked("Tacky Tourist"));
			Assert.Equal(100, P31Prefs.GetInt("TotalHearts", 0));
			Assert.Equal("NotEnoughFunds", LastSound());

			Do("swipe left");
			Assert.Equal("Cute Couple", Chosen());
			// Although a HeartCost is set, the price shows WAIT, and buying opens an alert instead
			// of spending hearts.
			Assert.Equal(521, Find<Characters>().transform.Find("Cute Couple").GetComponent<CharacterModel>().HeartCost);
			Assert.Equal("WAIT", Text("PriceText"));
			Do("tap BuyButton");
			Assert.True(EtceteraAndroid.IsAlertShown);
			Assert.Equal("暂未开放，敬请期待", EtceteraAndroid.AlertMessage);
			// Dismisses the alert with its button; nothing is unlocked or paid.
			Do("alert 确定");
			Assert.False(Unlocked("Cute Couple"));
			Assert.Equal(100, P31Prefs.GetInt("TotalHearts", 0));

			// Two swipes right pass back over Tacky Tourist to Gamer Girl.
			Do("swipe right 2");
			Assert.Equal("Gamer Girl", Chosen());
			MyAdsManager.RewardedVideoResult = false;
			Do("tap BuyButton", "wait 1");
			Assert.False(Unlocked("Gamer Girl"));
			MyAdsManager.RewardedVideoResult = true;
			Do("tap BuyButton", "wait 1");
			Assert.True(Unlocked("Gamer Girl"));
			Assert.True(Shown("PlayButton"));
			// Both taps show a video, whether it was skipped or watched; only the watched one
			// unlocks her, and no hearts are spent.
			Assert.Equal(new[] { eMyAdsTypes.VIDEO, eMyAdsTypes.VIDEO }, adsShown);
			Assert.Equal(100, P31Prefs.GetInt("TotalHearts", 0));
		}

		[Fact]
		public void TappingTheChosenCharacterPlaysIt()
		{
			P31Prefs.SetInt("Tacky Tourist Unlocked", 1);
			OpenSelect(0);
			Do("swipe left 2");
			float bar = 0f;
			string loading = null;
			// Captures the bar at the moment loading ends: it is full at scale 1 and shows loading
			// text.
			LoadingBar.OnFinishedLoading += () =>
			{
				bar = Find<LoadingBar>().transform.localScale.x;
				loading = Text("LoadingText");
			};
			AdManager.counter = 4; // as after four game overs

			Do("tap Tacky Tourist");
			Assert.Equal("Tacky Tourist", Scene);
			Assert.Equal("Tacky Tourist", P31Prefs.GetString("CurrentCharacter", ""));
			Assert.Equal(1f, bar);
			Assert.StartsWith("Loading", loading);
			Do("wait 1");
			// The interstitial appears once the game scene has loaded, not on the tap itself.
			Assert.Equal(new[] { eMyAdsTypes.INTERSTITIAL }, adsShown);
		}

		[Fact]
		public void BackReturnsToTheCharacterThePlayerCameWith()
		{
			P31Prefs.SetString("CurrentCharacter", "Busy Bus");
			P31Prefs.SetInt("Busy Bus Unlocked", 1);
			OpenSelect(0);
			Assert.Equal("Busy Bus", Chosen());
			// Browsing six models away does not change the character; back loads the one the
			// screen opened on.
			Do("swipe right 6", "back");
			Assert.Equal("Busy Bus", Scene);
			Assert.Equal("Busy Bus", P31Prefs.GetString("CurrentCharacter", ""));
		}

		[Fact]
		public void HeartPacksSellAtTheStorePriceAndTheMusicItemOpensItsLink()
		{
			OpenSelect(0);
			// Heart packs sit to the right of Delivery Dude; their price and currency come from
			// the store, not from hearts.
			Do("swipe right 2");
			Assert.Equal("3000 Hearts", Chosen());
			Assert.Equal("$9.99", Text("PriceText"));
			Assert.Equal("USD", Text("CurrencyText"));
			Do("tap BuyButton");
			Assert.Equal(0, P31Prefs.GetInt("TotalHearts", 0)); // the store answers unpaid

			// Purchases finish outside the tap: 3000 + 200 = 3200, and a repeat consume of the
			// same product adds nothing.
			GoogleIAB.CompletePurchaseForTest("gogofast3000hearts");
			GoogleIAB.CompletePurchaseForTest("gogofast200hearts");
			GoogleIAB.consumeProduct("gogofast3000hearts"); // consumed already: nothing more
			Do("wait 1");
			Assert.Equal(3200, P31Prefs.GetInt("TotalHearts", 0));
			Assert.Equal("3200", Text("TotalHearts"));

			Do("swipe left");
			Assert.Equal("Soundtrack", Chosen());
			Do("tap BuyButton");
			Assert.Equal(new[] { "https://music.example/album/go-go-fast-ost" }, Application.OpenedUrls);
			Assert.Equal(3200, P31Prefs.GetInt("TotalHearts", 0));
		}

		[Fact]
		public void GiftBoxesUnlockTheirCharacters()
		{
			// At 49 hearts no goat gift shows, while reopening at 50 does show it.
			OpenSelect(49);
			Assert.Null(GameObject.Find("GiftBox(Clone)")); // too few hearts for the goat's gift
			Do("back");
			P31Prefs.SetInt("TotalHearts", 50);
			Do("tap ShoppingButton", "wait 2");

			Do("tap GiftBox(Clone)", "wait 4");
			Assert.True(Unlocked("Grumpy Goat"));
			Assert.Null(GameObject.Find("GiftBox(Clone)"));
			// The arrow marking the newly unlocked model is parented under Characters.
			Assert.Equal(Find<Characters>().transform, GameObject.Find("NewArrow(Clone)").transform.parent);

			Do("swipe right 5");
			Assert.Equal("Ghoul Gobbler", Chosen());
			// The Halloween box unlocks two characters at once, Horrified Human and Ghoul Gobbler.
			Do("tap HalloweenGiftBox(Clone)", "wait 4");
			Assert.True(Unlocked("Horrified Human"));
			Assert.True(Unlocked("Ghoul Gobbler"));
			Do("tap Ghoul Gobbler", "wait 1");
			Assert.Equal("Ghoul Gobbler", Scene);
			Assert.Equal("Ghoul Gobbler", P31Prefs.GetString("CurrentCharacter", ""));

			// Once opened, neither gift box comes back when the screen is reopened.
			Do("tap ShoppingButton", "wait 1");
			Assert.Null(GameObject.Find("GiftBox(Clone)"));
			Assert.Null(GameObject.Find("HalloweenGiftBox(Clone)"));
		}
	}
}
