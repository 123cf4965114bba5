// Builds "ModeSelectScreen": the carousel of the characters, heart packs and music item, seen by the main
// camera, and the menu (hearts, description, buy, play, back, loading bar and text, gift boxes),
// seen by the UI camera that MenuInput raycasts with on the UI layer.
using System;
using UnityEngine;
using TMPro;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Builds the select screen in two parts: the menu under an orthographic UI camera on layer 5,
	/// then the carousel of models under a perspective main camera that leaves that layer out.
	/// </summary>
	public static class SelectScene
	{
		/// <summary>
		/// The same layer Program.CameraFor checks for.
		/// </summary>
		const int UILayer = 5;
		const float Gap = 5f; // between the carousel's models, along z

		public static void Build()
		{
			// The menu first: BackButton hears SetActiveCharacter's Awake, so it must be enabled before.
			GameObject uiCamera = Make("UICamera", null, new Vector3(1000f, 0f, -10f), typeof(Camera));
			Camera camera = uiCamera.GetComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 6f;
			// The UI camera sees only layer 5 and the main camera everything else, so each object
			// shows through one camera; depth 1 draws the menu over the carousel.
			camera.cullingMask = 1 << UILayer;
			camera.depth = 1f;
			// The menu sits 10 units in front of the UI camera, which stands at x 1000, far from
			// the carousel near the origin.
			GameObject menu = Make("Menu", uiCamera, new Vector3(0f, 0f, 10f));

			// MenuInput's UICamera field is set by name; Program.CameraFor reads the same field
			// back.
			Set(Make("MenuInput", null, typeof(MenuInput)).GetComponent<MenuInput>(), "UICamera", camera);
			Make("EscapeButton", null, typeof(EscapeButton));
			Set(Make("ShoppingMusic", null, typeof(LoadShoppingMusic)).GetComponent<LoadShoppingMusic>(), "ShoppingMusic", Program.Clip("Shopping", 60f));
			Make("Blocker", menu, typeof(Blocker));

			// A Button's size is its box collider's size.
			Button("BackButton", menu, new Vector3(-2.6f, 5.2f, 0f), new Vector3(1f, 1f, 1f), typeof(BackButton));

			TextMeshPro hearts = Text("TotalHearts", menu, new Vector3(2f, 5.2f, 0f), "");
			// The point 0.6 below the hearts text where TotalHearts shows its heart effects.
			GameObject heartsEffectAt = Make("HeartUIEffectLocation", hearts.gameObject, new Vector3(0f, -0.6f, 0f));
			TotalHearts totalHearts = hearts.gameObject.AddComponent<TotalHearts>();
			Set(totalHearts, "HeartPickupAudioClip", Program.Clip("HeartPickup", 0.3f));
			Set(totalHearts, "LargeHeartPickupAudioClip", Program.Clip("LargeHeartPickup", 0.6f));
			Set(totalHearts, "HeartUIEffectLocation", heartsEffectAt.transform);
			// Two effect prefabs, one growing to 1.5 times its size, the larger to 3 times.
			Set(totalHearts, "HeartUIEffect", HeartEffect("HeartUIEffect", 1.5f));
			Set(totalHearts, "HeartLargeUIEffect", HeartEffect("HeartLargeUIEffect", 3f));

			Text("CharacterDescription", menu, new Vector3(0f, 3.2f, 0f), "").gameObject.AddComponent<CharacterDescription>();

			// The buy and play buttons share one position and one collider size.
			BuyButton buy = Button("BuyButton", menu, new Vector3(0f, -4.9f, 0f), new Vector3(2.5f, 1f, 1f), typeof(BuyButton)).GetComponent<BuyButton>();
			Set(buy, "Purchase", Program.Clip("Purchase", 1f));
			Set(buy, "NotEnoughFunds", Program.Clip("NotEnoughFunds", 0.5f));
			Set(buy, "PriceText", Text("PriceText", buy.gameObject, new Vector3(-0.3f, 0f, 0f), ""));
			Set(buy, "CurrencyText", Text("CurrencyText", buy.gameObject, new Vector3(0.8f, 0f, 0f), ""));
			Button("PlayButton", menu, new Vector3(0f, -4.9f, 0f), new Vector3(2.5f, 1f, 1f), typeof(LoadGameplayScene));

			GameObject bar = Make("LoadingBar", menu, new Vector3(0f, -3.7f, 0f), typeof(MeshRenderer));
			bar.transform.localScale = new Vector3(5f, 0.2f, 1f);
			bar.GetComponent<MeshRenderer>().sharedMaterial = new Material();
			Gradient energy = new Gradient();
			// Red at the bar's start, green at its end, fully opaque throughout; LoadingBar reads
			// it as energyColor.
			energy.SetKeys(new[] { new GradientColorKey(new Color(1f, 0f, 0f), 0f), new GradientColorKey(new Color(0f, 1f, 0f), 1f) },
				new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
			Set(bar.AddComponent<LoadingBar>(), "energyColor", energy);
			Text("LoadingText", menu, new Vector3(0f, -3.2f, 0f), "").gameObject.AddComponent<LoadingText>();

			GameObject explosion = Prefab("GiftBoxExplosion", typeof(GiftBoxExplosion));
			GameObject giftBox = Prefab("GiftBox", typeof(BoxCollider), typeof(GiftBox));
			Set(giftBox.GetComponent<GiftBox>(), "TheGrumpyGift", Gift("Grumpy Goat"));
			GameObject halloweenBox = Prefab("HalloweenGiftBox", typeof(BoxCollider), typeof(HalloweenGiftBox));
			Set(halloweenBox.GetComponent<HalloweenGiftBox>(), "HorrifiedHumanGift", Gift("Horrified Human"));
			Set(halloweenBox.GetComponent<HalloweenGiftBox>(), "GhoulGobblerGift", Gift("Ghoul Gobbler"));
			// Settings both gift boxes share: a fifth of full scale, the one explosion prefab and
			// the same two sounds.
			foreach (MonoBehaviour box in new MonoBehaviour[] { giftBox.GetComponent<GiftBox>(), halloweenBox.GetComponent<HalloweenGiftBox>() })
			{
				box.transform.localScale = Vector3.one * 0.2f;
				Set(box, "GiftBoxExplosion", explosion);
				Set(box, "GiftAudioClip", Program.Clip("Gift", 1f));
				Set(box, "OpenGift", Program.Clip("OpenGift", 1f));
			}
			// The spawners stand left and right of the menu's middle, on the UI layer, each
			// holding its box prefab.
			Set(Layered(Make("GiftBoxSpawner", menu, new Vector3(-1.8f, 1.2f, 0f), typeof(InstantiateGiftBox))).GetComponent<InstantiateGiftBox>(), "GiftBox", giftBox);
			Set(Layered(Make("HalloweenGiftSpawner", menu, new Vector3(1.8f, 1.2f, 0f), typeof(InstantiateHalloweenGift))).GetComponent<InstantiateHalloweenGift>(), "HalloweenGiftBox", halloweenBox);

			// The carousel, seen from its side so the front model is never hidden behind another.
			GameObject mainCamera = Make("Main Camera", null, new Vector3(10f, 1f, 0f), typeof(Camera), typeof(ModeSelectBackgroundColor));
			// The MainCamera tag is what Camera.main finds, for CameraFor and Tap.
			mainCamera.tag = "MainCamera";
			// Turned -90 degrees about y, the camera at x 10 looks along -x at the carousel, which
			// runs along z, so the models stand side by side.
			mainCamera.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
			mainCamera.GetComponent<Camera>().orthographic = false;
			mainCamera.GetComponent<Camera>().cullingMask = ~(1 << UILayer);

			GameObject carousel = new GameObject("Characters");
			carousel.tag = "Vehicles"; // where TheGift flies to
			// The index runs on through characters, packs and soundtrack: 22 characters at z 0 to
			// 105, the packs at 110, 115 and 120, the soundtrack at 125.
			int index = 0;
			foreach (Character character in Program.Characters)
				Model(carousel, character.Name, index++, character.HeartCost, false);
			foreach (string[] pack in Program.HeartPacks) // the heart packs stand after the characters
				Set(Model(carousel, pack[0], index++, 0, true).AddComponent<InAppPurchaseInfo>(), "ItemID", pack[1]).Name = pack[0];
			// Then the music item, a link to the soundtrack (InAppPurchasing's IAPPrinolorMusic id).
			Set(Model(carousel, "Soundtrack", index++, 0, true).AddComponent<InAppPurchaseInfo>(), "ItemID", "ArtistMusic").Name = "Soundtrack";
			// Added only once every model is a child, since AddComponent runs Awake at once and
			// these scripts work over the carousel.
			carousel.AddComponent<SetActiveCharacter>();
			carousel.AddComponent<Characters>();
		}

		static GameObject Model(GameObject carousel, string name, int index, int heartCost, bool inAppPurchase)
		{
			// Models stand Gap apart along z, each with a 2-unit cube collider.
			GameObject model = Make(name, carousel, new Vector3(0f, 0f, index * Gap), typeof(BoxCollider), typeof(CharacterModel), typeof(CharacterCircleClamp));
			model.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			Set(model.GetComponent<CharacterModel>(), "heartCost", heartCost);
			Set(model.GetComponent<CharacterModel>(), "isInAppPurchase", inAppPurchase);
			return model;
		}

		// A UI object that MenuInput's ray finds: on the UI layer, with a box collider.
		static GameObject Button(string name, GameObject parent, Vector3 position, Vector3 size, Type script)
		{
			// Layered before its collider is sized, so the ray that MenuInput casts on the UI
			// layer can find it.
			GameObject button = Layered(Make(name, parent, position, typeof(BoxCollider), script));
			button.GetComponent<BoxCollider>().size = size;
			return button;
		}

		static TextMeshPro Text(string name, GameObject parent, Vector3 position, string text)
		{
			TextMeshPro textMesh = Layered(Make(name, parent, position, typeof(TextMeshPro))).GetComponent<TextMeshPro>();
			textMesh.text = text;
			return textMesh;
		}

		static GameObject Layered(GameObject gameObject)
		{
			gameObject.layer = UILayer;
			return gameObject;
		}

		// A prefab: kept out of the scene, on the UI layer; Instantiate gives live copies.
		static GameObject Prefab(string name, params Type[] components)
		{
			// Made with no parent and put on the UI layer before EngineHost.MakePrefab keeps it
			// out of the scene.
			return EngineHost.MakePrefab(Layered(Make(name, null, components)));
		}

		static GameObject HeartEffect(string name, float growTo)
		{
			GameObject effect = Prefab(name, typeof(TextMeshPro), typeof(HeartUIEffect));
			effect.GetComponent<TextMeshPro>().text = "~";
			// The effect's myTextMesh is the TextMeshPro on the effect itself.
			Set(effect.GetComponent<HeartUIEffect>(), "myTextMesh", effect.GetComponent<TextMeshPro>());
			effect.GetComponent<HeartUIEffect>().DestinationScale = Vector3.one * growTo;
			return effect;
		}

		// The character a gift box holds: it unlocks on arrival and flies to the carousel.
		static GameObject Gift(string character)
		{
			// Named after the character, "Grumpy Goat Gift" for one; each gift gets its own
			// NewArrow prefab.
			GameObject gift = Prefab(character + " Gift", typeof(TheGift));
			Set(gift.GetComponent<TheGift>(), "CharacterToUnlock", character);
			Set(gift.GetComponent<TheGift>(), "PurchaseFanfare", Program.Clip("PurchaseFanfare", 2f));
			Set(gift.GetComponent<TheGift>(), "NewArrow", Prefab("NewArrow", typeof(NewArrow)));
			return gift;
		}
	}
}
