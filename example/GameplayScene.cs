// Builds a gameplay scene, one for every character (the scene is named after it), with the objects
// the scripts expect: the rider of the character's class with its energy bar, the object pools and
// spawners, the street blocks, the main camera rig and the UI camera holding the main menu and the
// game-over menu. Art is blank: meshes, materials and clips are plain objects.
using UnityEngine;
using TMPro;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;
using Type = System.Type;

namespace Example
{
	public static class GameplayScene
	{
		// Layers: 5 is Unity's UI layer (MenuInput's mask); 8 holds traffic (SpawnStreetLight's
		// mask 256); the rest are this scene's own.
		public const int UILayer = 5, TrafficLayer = 8, GroundLayer = 9, ObstacleLayer = 10, PlayerLayer = 11, CitizenLayer = 13, ScooterLayer = 14;
		const float BlockLength = 31.2f;
		const int BlockCount = 4;
		static readonly Vector3 RiderStart = new Vector3(0f, 0f, -6f);

		// What sets a character's scene apart; the rider's class and whether it scores distance come
		// from Program.Characters.
		class Mode
		{
			public string Objective = "Deliveries";                   // the game-over term GameOverDeliveries shows
			/// <summary>
			/// Null also drops the destination box spawner and the sixteen delivery spots a block.
			/// It shrinks the delivery pool to a single CitizenDelivery.
			/// </summary>
			public Type Delivery = typeof(CitizenDelivery);          // the citizens at the drop-offs; null: no drop-off boxes
			public Type[] Walkers = { typeof(CitizenMovement) };
			public Type ScooterType = typeof(Scooter);
			public bool Gas = true, Tombstones, Ramps, Bananas, Spooky;
			/// <summary>
			/// Compared as strings in Drivers. A Chaser of "Rex" gets the rex rig, and any other
			/// non-null value becomes a police car with a siren. Any Quarry gets the Robbers
			/// script, and "Jeep" also puts the rex rig on the rider.
			/// </summary>
			public string Chaser, Quarry;                             // a Police driver behind the rider, a Robbers driver ahead
			/// <summary>
			/// Decay is the steady drain, Crash what a crash takes and Fuel what a pickup gives.
			/// The defaults are 0.08, 0.15 and 0.2. The three rampage riders keep Crash at 0.02 and
			/// Fuel at 0.15, and the rex keeps Crash at 0.05.
			/// </summary>
			public float Decay = 0.08f, Crash = 0.15f, Fuel = 0.2f;   // the energy bar
		}

		/// <summary>
		/// Names must match Program.Characters exactly. An unknown name keeps every default:
		/// Deliveries, CitizenDelivery drop-offs, gas tanks, one CitizenMovement walker and the
		/// default energy rates.
		/// </summary>
		static Mode ModeOf(string name)
		{
			Mode m = new Mode();
			switch (name)
			{
				case "Tacky Tourist": m.Delivery = typeof(TouristAttraction); break;
				case "Cute Couple": m.Delivery = typeof(FoodTable); break;
				case "Tardy Taxi": m.Objective = "Passengers"; m.Delivery = typeof(CitizenTaxi); break;
				case "Busy Bus": m.Objective = "Passengers"; m.Delivery = typeof(CitizenBus); break;
				// No gas spawner; the energy pool is filled with bananas instead, and
				// BananaSpawner spots go on every block.
				case "Cyclo Chimp": m.Objective = "Passengers"; m.Delivery = typeof(CitizenCyclo); m.Gas = false; m.Bananas = true; break;
				case "Awkward Ambulance": m.Objective = "Patients"; m.Delivery = typeof(CitizenAmbulance); break;
				case "Slick Skater": m.Objective = "Tricks"; m.Delivery = null; m.Ramps = true; break;
				case "Persistent Police": m.Objective = "Robbers Caught"; m.Delivery = null; m.Quarry = "Robbers"; break;
				case "Ravenous Rex":
					// The quarry is a Robbers driver named Jeep, and the rider itself carries the
					// rex rig that leans toward it.
					m.Objective = "Chomps"; m.Delivery = null; m.Quarry = "Jeep"; m.Gas = false; m.Crash = 0.05f;
					m.Walkers = new[] { typeof(RexCitizenMovement) }; m.ScooterType = typeof(RexScooter);
					break;
				case "Reckless Robbers": m.Delivery = null; m.Chaser = "Police"; break;
				case "Jurassic Jeep":
					m.Delivery = null; m.Chaser = "Rex";
					m.Walkers = new[] { typeof(JeepCitizenMovement) }; m.ScooterType = typeof(JeepScooter);
					break;
				case "Grumpy Goat": case "Rude Rhino": case "Wrecking Ball": m.Delivery = null; m.Crash = 0.02f; m.Fuel = 0.15f; break;
				case "Crazy Cyclist": case "Cozy Cart": case "Paranoid Patient": m.Delivery = null; break;
				case "Horrified Human": m.Delivery = null; m.Walkers = new[] { typeof(Jiangshi) }; m.Tombstones = true; m.Spooky = true; break;
				case "Ghoul Gobbler":
					m.Delivery = null; m.Gas = false; m.Tombstones = true; m.Spooky = true;
					m.Walkers = new[] { typeof(GhoulGobblerZombie), typeof(GhoulGobblerJiangshi) }; m.ScooterType = typeof(GhoulGobblerScooter);
					break;
			}
			return m;
		}

		/// <summary>
		/// Static, and replaced on every Build. Walker, Prop, ScooterPrefab, the Robbers driver and
		/// the rampage and robber riders all read it, so it must be assigned before Pools runs.
		/// Build does that at the start.
		/// </summary>
		static Material flash;
		/// <summary>
		/// Set only when the mode has ramps, and otherwise left as a previous build left it. Street
		/// reads it only under the same condition, so Pools has to run before Street.
		/// </summary>
		static ObjectPoolerScript rampPool;

		public static void Build(string characterName)
		{
			// Null when no character has this exact name. Rider then uses plain Player, the camera
			// uses CameraPivot, and the UI scores deliveries. ModeOf falls back to its defaults
			// the same way.
			Character character = System.Array.Find(Program.Characters, c => c.Name == characterName);
			Mode mode = ModeOf(characterName);
			// Must stay ahead of Pools. The walker, prop and scooter prefabs are made there and
			// take this material, and they would get the previous build's flash or null.
			flash = Mat("CrashFlash", Color.white);

			// Pools first: ObjectPools.CurrentObjectPool is set in its Awake and the spawners that
			// wake after it take from it at once.
			Pools(mode);
			// Both gameplay-wide scripts live here. The music clip is 120 seconds long.
			Make("Game", null, Vector3.zero, typeof(StartGame), typeof(EscapeButton)).GetComponent<StartGame>().Set("GameplayMusic", Program.Clip("Gameplay Music", 120f));
			// The rider comes before Drivers, Extras and MainCamera. Drivers gives it to the rex
			// rig and sets PoliceCollider on it, Extras hangs parts on it, and the camera rig
			// starts at its position.
			GameObject rider = Rider(character, mode);
			Drivers(mode, rider);
			Extras(characterName, mode, rider);
			Spawners(mode);
			// After Pools, since the ramp spots take rampPool directly. The ramp pool is not
			// registered with ObjectPools.
			Street(mode);
			MainCamera(rider, character);
			UserInterface(character, mode);
		}

		// ---- the rider ----

		static GameObject Rider(Character character, Mode mode)
		{
			Type type = character != null ? character.Rider : typeof(Player);
			GameObject rider = Make("Player", null, RiderStart, type, typeof(Rigidbody), typeof(BoxCollider), typeof(Animator), typeof(MeshFilter), typeof(MeshRenderer));
			rider.tag = "Player";
			rider.layer = PlayerLayer;
			// Kinematic: the script moves it, until a wreck hands it to physics.
			rider.GetComponent<Rigidbody>().isKinematic = true;
			BoxCollider collider = Box(rider, new Vector3(0.8f, 1f, 1.6f), new Vector3(0f, 0.5f, 0f), true);
			// character.Rider must be Player or derived from it, or this cast throws.
			Player player = (Player)rider.GetComponent(type);
			player.Set("mainBodyCollider", collider).Set("GroundLayerMask", (LayerMask)(1 << GroundLayer)).Set("OnHitBoundaryAudioClip", Clip("Boundary"));

			// The delivery clips: the goods change hands halfway, the rider drives on at the end.
			Animator animator = rider.GetComponent<Animator>();
			foreach (string trigger in new[] { "DeliverGoodsLeft", "DeliverGoodsRight" })
			{
				EngineHost.AddAnimationEvent(animator, trigger, 0.5f, "DeliveredGood");
				EngineHost.AddAnimationEvent(animator, trigger, 1f, "FinishDelivery");
			}

			GameObject body = Make("Body", rider, new Vector3(0f, 0.5f, 0f), typeof(MeshFilter), typeof(MeshRenderer), typeof(PlayerInvincibleEffect));
			body.GetComponent<PlayerInvincibleEffect>().Set("InvincibleMaterial", Mat("Invincible", new Color(1f, 0.92f, 0.016f)));
			Make("Hat", rider, new Vector3(0f, 1.2f, 0f), typeof(MeshRenderer), typeof(Accessories));
			Make("Exhaust", rider, new Vector3(0f, 0.3f, -0.9f), typeof(ParticleSystem), typeof(PlayerParticles));
			Make("CrashParticles", rider, new Vector3(0f, 0.5f, 0.8f), typeof(OnCrashParticleEmitter)).GetComponent<OnCrashParticleEmitter>().Set("Particles", Effect("CrashParticles"));
			// Tagged so others can find the tail behind the rider.
			Make("HeartTail", rider, new Vector3(0f, 0f, -1.5f)).tag = "HeartTail";

			// The bar floats over the rider; GasTank flies into the holder tagged EnergyBar, since the
			// bar's own x scale is the energy and may be 0.
			GameObject holder = Make("EnergyBarHolder", rider, new Vector3(0f, 2.5f, 0f), typeof(EnergyBarUI));
			// The tag, not the bar, is what GasTank finds.
			holder.tag = "EnergyBar";
			// The code below fetches EnergyBar, so the Ghoul Gobbler bar has to be an EnergyBar to
			// be found and configured.
			GameObject barObject = Make("EnergyBar", holder, Vector3.zero, character != null && character.Name == "Ghoul Gobbler" ? typeof(GhoulGobblerEnergyBar) : typeof(EnergyBar), typeof(MeshFilter), typeof(MeshRenderer));
			barObject.transform.localScale = new Vector3(1f, 0.15f, 1f);
			EnergyBar bar = barObject.GetComponent<EnergyBar>();
			Gradient colours = new Gradient();
			// An empty bar is red, half is yellow and full is green.
			colours.colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(new Color(1f, 0.92f, 0.016f), 0.5f), new GradientColorKey(new Color(0f, 1f, 0f), 1f) };
			bar.Set("decayRate", mode.Decay).Set("energyDecrease", mode.Crash).Set("energyIncrease", mode.Fuel)
				.Set("FuelOutAudioClip", Clip("Fuel Out")).Set("FuelInAudioClip", Clip("Fuel In")).Set("energyColor", colours);

			// These checks are separate ifs, so a rider class can pick up several blocks, for
			// example PlayerRampage and GrumpyGoat. The goat/rhino/ball/human/cyclist chain below
			// is else-if, so only the first match there applies.
			if (player is PlayerRampage)
			{
				player.Set("SpeedIncrease", 0.2f).Set("MaxSpeed", 16f).Set("DecayIncrease", 0.01f).Set("HeartAudioClip", Clip("Heart")).Set("myEnergyBar", bar)
					.Set("rubbleAudioClip", Clip("Rubble")).Set("rubbleExtraAudioClip", Clip("Rubble Extra")).Set("SpecialAttack", Clip("Special Attack"))
					.Set("OnRampageCrash", Clip("Rampage Crash")).Set("myRigidbodySpecialEffect", Effect("Debris", typeof(Rigidbody)).GetComponent<Rigidbody>())
					.Set("rebarEffect", Effect("Rebar")).Set("smokeEffect", Effect("Smoke")).Set("CrashFlash", flash);
				Make("BashParticles", rider, new Vector3(0f, 0.5f, 0.8f), typeof(PlayerRampageBashParticles)).GetComponent<PlayerRampageBashParticles>().Set("EnergyPop", Effect("EnergyPop"));
			}
			if (player is CrazyCyclist)
				player.Set("maxTopSpeed", 18f).Set("HeartAudioClip", Clip("Heart"));

			if (player is GrumpyGoat)
			{
				player.Set("AnimationFrames", new[] { Shape("Goat 0", 1f), Shape("Goat 1", 1f), Shape("Goat 2", 1f) }).Set("GoatScream", Clip("Goat Scream"));
				Make("Head", rider, new Vector3(0f, 1f, 0.7f), typeof(MeshFilter), typeof(MeshRenderer), typeof(GoatHead)).GetComponent<GoatHead>()
					.Set("GoatHeadMesh", Shape("Goat Head", 0.5f)).Set("GoatBashMesh", Shape("Goat Bash", 0.5f));
			}
			else if (player is RudeRhino)
			{
				player.Set("RhinoGrunt", Clip("Rhino Grunt"));
				// The head-butt clip ends by delivering the rubble, which toggles the rampage.
				EngineHost.AddAnimationEvent(animator, "HeadButt", 0.3f, "RubbleDelivered");
				foreach (string leg in new[] { "FRLeg", "FLLeg", "RRLeg", "RLLeg" })
					player.Set(leg, Make(leg, rider, new Vector3(leg[1] == 'R' ? 0.3f : -0.3f, 0.4f, leg[0] == 'F' ? 0.6f : -0.6f), typeof(MeshRenderer)).transform);
			}
			else if (player is WreckingBallPlayer)
			{
				GameObject chain = Make("Chain", rider, new Vector3(0f, 1f, 1.5f), typeof(Rigidbody), typeof(CharacterJoint));
				chain.GetComponent<Rigidbody>().isKinematic = true;
				GameObject ball = Make("WreckingBall", rider, new Vector3(0f, 0.8f, 3f), typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(SphereCollider), typeof(FixedJoint), typeof(WreckingBall));
				ball.tag = "PlayerBody";
				ball.layer = PlayerLayer;
				ball.GetComponent<Rigidbody>().useGravity = false;
				ball.GetComponent<SphereCollider>().radius = 0.8f;
				// The ball hangs from the kinematic chain and has no gravity, so it follows the
				// rider instead of dropping.
				ball.GetComponent<FixedJoint>().connectedBody = chain.GetComponent<Rigidbody>();
			}
			else if (player is HorrifiedHuman)
			{
				player.Set("Explosion", Effect("Explosion"));
				HorrifiedHumanBodySelector selector = rider.AddComponent<HorrifiedHumanBodySelector>();
				selector.Set("Body", body.GetComponent<MeshFilter>());
				foreach (string limb in new[] { "RightArm", "LeftArm", "RightLeg", "LeftLeg" })
				{
					// "RightArm" lands at (0.3, 1, 0) and "LeftLeg" at (-0.3, 0.5, 0). The same
					// transform goes to the player and the mesh filter to the selector.
					GameObject part = Make(limb, rider, new Vector3(limb.StartsWith("Right") ? 0.3f : -0.3f, limb.EndsWith("Arm") ? 1f : 0.5f, 0f), typeof(MeshFilter), typeof(MeshRenderer));
					player.Set(limb, part.transform);
					selector.Set(limb, part.GetComponent<MeshFilter>());
				}
				foreach (string mesh in new[] { "MaleBodyMesh", "FemaleBodyMesh", "MaleArmMesh", "FemaleArmMesh", "MaleLeftLegMesh", "MaleRightLegMesh", "FemaleLegMesh" })
					selector.Set(mesh, Shape(mesh, 1f));
			}
			else if (player.GetType() == typeof(CrazyCyclist))
			{
				foreach (string part in new[] { "FrontWheel", "RearWheel", "Pedals" })
					Make(part, rider, new Vector3(0f, 0.35f, part == "FrontWheel" ? 0.6f : part == "RearWheel" ? -0.6f : 0f), typeof(MeshRenderer), typeof(BicyclePartRotate))
						.GetComponent<BicyclePartRotate>().Set("rotationSpeed", 20f);
			}
			if (player is PlayerRobbers)
				player.Set("myRenderers", new Renderer[] { body.GetComponent<MeshRenderer>() }).Set("CrashFlash", flash).Set("HeartAudioClip", Clip("Heart"));
			if (player is SlickSkater)
			{
				player.Set("DeliveryAudioClip", Clip("Jump"));
				// The trick clips end by handing out the trick's heart.
				EngineHost.AddAnimationEvent(animator, "Trick", 0.8f, "ResetAnimation");
			}
			if (player is TackyTourist)
				player.Set("Tourist", Make("Tourist", rider, new Vector3(0f, 1.2f, -0.5f), typeof(MeshRenderer)).transform);
			return rider;
		}

		// Parts only some characters carry.
		static void Extras(string name, Mode mode, GameObject rider)
		{
			switch (name)
			{
				case "Awkward Ambulance": Make("Stretcher", rider, new Vector3(0f, 0.6f, -1f), typeof(MeshRenderer)).tag = "Stretcher"; break;
				case "Cyclo Chimp":
					// x is i - 1, giving -1, 0 and 1. The middle wheel sits in front at z 0.8 and
					// the outer two behind at -0.6.
					for (int i = 0; i < 3; i++)
						Make("Wheel " + i, rider, new Vector3(i - 1f, 0.35f, i == 1 ? 0.8f : -0.6f), typeof(MeshRenderer), typeof(CycloWheel)).GetComponent<CycloWheel>().Set("rotationSpeed", 360f);
					break;
				case "Persistent Police": Siren(rider); break;
				case "Ghoul Gobbler":
					// A trigger until the wreck makes it solid and throws it: then it lands on the street.
					GameObject dude = Make("GobblerDude", rider, new Vector3(0f, 1f, 0f), typeof(MeshRenderer), typeof(Rigidbody), typeof(GobblerDude));
					dude.GetComponent<Rigidbody>().isKinematic = true;
					Box(dude, new Vector3(0.6f, 0.6f, 0.6f), Vector3.zero, true);
					break;
				case "Paranoid Patient":
					// The ambulance faces back along the road and backs up behind the start line.
					Make("Ambulance", null, new Vector3(1.5f, 0f, -24f), typeof(MeshRenderer), typeof(ParanoidPatientAmbulance)).transform.eulerAngles = new Vector3(0f, 180f, 0f);
					break;
			}
			if (mode.Spooky)
			{
				GameObject target = Make("GhostTarget", rider, new Vector3(0f, 1.5f, 0f));
				// The target is a child of the rider, so the ghost follows the rider as it moves.
				Make("ChasingGhost", null, new Vector3(0f, 2f, -15f), typeof(MeshRenderer), typeof(ChasingGhost)).GetComponent<ChasingGhost>().Set("target", target.transform);
				Make("FlyingBats", null, new Vector3(0f, 5f, 25f), typeof(MeshRenderer), typeof(FlyingBats));
			}
		}

		static void Siren(GameObject car)
		{
			Make("Siren", car, new Vector3(0f, 1.1f, 0f), typeof(MeshRenderer), typeof(PoliceLight)).GetComponent<PoliceLight>().Set("LitMaterial", Mat("Siren Lit", Color.red));
		}

		// A procedural rex rig; the jeep is what it leans toward.
		static void Rex(GameObject owner, GameObject jeep)
		{
			RavenouseRexAnimation rex = owner.AddComponent<RavenouseRexAnimation>();
			GameObject body = Make("RexBody", owner, new Vector3(0f, 1.5f, 0f), typeof(MeshRenderer));
			GameObject head = Make("RexHead", body, new Vector3(0f, 1f, 1f), typeof(MeshRenderer));
			rex.Set("RexBody", body.transform).Set("RexHead", head.transform).Set("JurassicJeep", jeep)
				.Set("RexUpperJaw", Make("RexUpperJaw", head, new Vector3(0f, 0.2f, 0.5f), typeof(MeshRenderer)).transform)
				.Set("RexTail", Make("RexTail", body, new Vector3(0f, 0f, -1.5f), typeof(MeshRenderer)).transform)
				.Set("RexLeftLeg", Make("RexLeftLeg", owner, new Vector3(-0.4f, 0.8f, 0f), typeof(MeshRenderer)).transform)
				.Set("RexRightLeg", Make("RexRightLeg", owner, new Vector3(0.4f, 0.8f, 0f), typeof(MeshRenderer)).transform);
		}

		// The traffic that plays a part: a Police driver that chases the rider, a Robbers driver it chases.
		static void Drivers(Mode mode, GameObject rider)
		{
			// Ground 9, obstacles 10, citizens 13 and scooters 14: 512 + 1024 + 8192 + 16384 =
			// 26112.
			int obstacles = (1 << GroundLayer) | (1 << ObstacleLayer) | (1 << CitizenLayer) | (1 << ScooterLayer);
			if (mode.Chaser != null)
			{
				// The chaser starts 10 behind the rider at z -6, and the quarry starts 8 ahead at
				// z 2. The last two numbers are the distances below which a driver speeds up and
				// above which it slows down.
				GameObject chaser = Driver(mode.Chaser == "Rex" ? "Rex" : "PoliceCar", typeof(Police), new Vector3(1.5f, 0f, -16f), 9f, 12f, -6f, -1f, obstacles);
				if (mode.Chaser == "Rex")
				{
					chaser.tag = "RavenousRex";
					// Here the chasing car wears the rex and leans toward the rider. For the Jeep
					// quarry below, it is the other way round.
					Rex(chaser, rider);
				}
				else
					Siren(chaser);
				// The BoxCollider Driver sets up is the car's only collider, so this is its
				// trigger box.
				if (rider.GetComponent<PlayerRobbers>() != null)
					rider.GetComponent<PlayerRobbers>().Set("PoliceCollider", chaser.GetComponent<Collider>());
			}
			if (mode.Quarry != null)
			{
				GameObject quarry = Driver(mode.Quarry, typeof(Robbers), new Vector3(-1.5f, 0f, 2f), 7f, 11f, 1.5f, 9f, obstacles);
				quarry.GetComponent<Robbers>().Set("CrashFlash", flash).Set("playerHitAudioClip", Clip("Robber Hit"));
				if (mode.Quarry == "Jeep")
					Rex(rider, quarry);
			}
		}

		static GameObject Driver(string name, Type type, Vector3 position, float minSpeed, float maxSpeed, float speedUpBelow, float slowDownAbove, int obstacles)
		{
			GameObject car = Make(name, null, position, type, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshFilter), typeof(MeshRenderer));
			car.layer = TrafficLayer;
			car.GetComponent<Rigidbody>().useGravity = false;
			Box(car, new Vector3(1.4f, 1f, 2.4f), new Vector3(0f, 0.5f, 0f), true);
			car.GetComponent(type).Set("MinSpeed", minSpeed).Set("MaxSpeed", maxSpeed).Set("IncreaseSpeedDistance", speedUpBelow)
				.Set("DecreaseSpeedDistance", slowDownAbove).Set("ObstaclesLayerMask", (LayerMask)obstacles);
			return car;
		}

		// ---- pools and spawners ----

		static void Pools(Mode mode)
		{
			GameObject root = Make("ObjectPools", null, Vector3.zero, typeof(ObjectPools));
			// Obstacles 10, traffic 8 and scooters 14: 1024 + 256 + 16384 = 17664. Walkers do not
			// cast against the ground or other citizens.
			int citizenMask = (1 << ObstacleLayer) | (1 << TrafficLayer) | (1 << ScooterLayer);

			// One prefab per walker type. Ghoul Gobbler's two types fill the pool of 10
			// alternately, five of each.
			GameObject[] walkers = System.Array.ConvertAll(mode.Walkers, type => Walker(type, citizenMask));
			Pool(root, "walkingCitizenPool", 10, walkers);
			// Sixteen drop-off spots a block, and a recycled block's citizens not yet passed are still out.
			Pool(root, "deliveryCitizenPool", mode.Delivery != null ? 80 : 1, DeliveryCitizen(mode.Delivery ?? typeof(CitizenDelivery)));
			// Tombstone modes swap only the left box for a tombstone prop; the right side keeps a
			// destination box.
			Pool(root, "destinationBoxLeft", 3, mode.Tombstones ? Prop("Tombstone", 1f) : BoxPrefab("DestinationBoxLeft"));
			Pool(root, "destinationBoxRight", 3, BoxPrefab("DestinationBoxRight"));
			Pool(root, "scooterPool", 4, ScooterPrefab(mode.ScooterType));
			Pool(root, "ridingCitizenPool", 6, RiderPrefab("RidingCitizen"));
			Pool(root, "passengerCitizenPool", 3, RiderPrefab("PassengerCitizen"));
			Pool(root, "energyPool", 6, Energy(mode.Bananas ? "Banana" : "GasTank"));
			Pool(root, "buildingMainPool", 16, BuildingMain());
			Pool(root, "buildingStoryPool", 24, BuildingStory());
			// Two prefabs alternate, giving 8 plain roofs and 8 gardens.
			Pool(root, "buildingRoofPool", 16, Prefab(Make("BuildingRoof", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer))), Prefab(Make("RoofGarden", null, Vector3.zero, typeof(MeshFilter))));
			Pool(root, "streetLightPool", 4, Prop("StreetLight", 4f, typeof(StreetLight)));
			Pool(root, "sideWalkPool", 10, Sidewalk());
			Pool(root, "foodStandPool", 4, Prop("FoodStand", 2f, typeof(FireGrill)));
			Pool(root, "treePool", 8, Prop("Tree", 3f, typeof(RandomMeshSelector)));
			Pool(root, "busStopPool", 3, Prop("BusStop", 2.5f));
			Pool(root, "planterPool", 8, Prop("Planter", 0.8f));
			Pool(root, "fencePool", 8, Prop("Fence", 1f));
			Pool(root, "audioSourcePool", 8, Prefab(Make("AudioSource", null, Vector3.zero, typeof(AudioSource), typeof(AudioSourceInstance))));
			Pool(root, "heartPool", 32, HeartPrefab());
			if (mode.Ramps)
				rampPool = Pool(root, null, 6, RampPrefab());
		}

		/// <summary>
		/// prefabs must not be empty, since i % 0 throws. The copies are round-robin, made inactive
		/// and parented to the holder. With a null field the holder is named rampPool and is not
		/// registered with ObjectPools.
		/// </summary>
		static ObjectPoolerScript Pool(GameObject root, string field, int count, params GameObject[] prefabs)
		{
			GameObject holder = Make(field ?? "rampPool", root, Vector3.zero, typeof(ObjectPoolerScript));
			GameObject[] items = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = Object.Instantiate(prefabs[i % prefabs.Length], holder.transform);
				items[i].SetActive(false);
			}
			ObjectPoolerScript pool = holder.GetComponent<ObjectPoolerScript>().Set("PooledObjects", items);
			if (field != null)
				root.GetComponent<ObjectPools>().Set(field, pool);
			return pool;
		}

		static void Spawners(Mode mode)
		{
			if (mode.Delivery != null)
				Box(Make("DestinationBoxSpawner", null, Vector3.zero, typeof(DestinationBoxSpawner)), Vector3.one, Vector3.zero, true);
			if (mode.Gas)
				Box(Make("GasTankSpawner", null, Vector3.zero, typeof(GasTankSpawner)), Vector3.one, Vector3.zero, true).GetComponent<GasTankSpawner>()
					.Set("initialSpawnRate", 1.5f).Set("heightOffset", 0.5f);
			if (mode.Tombstones)
				Box(Make("TombstoneSpawner", null, Vector3.zero, typeof(TombstoneSpawner)), Vector3.one, Vector3.zero, true).GetComponent<TombstoneSpawner>()
					.Set("initialSpawnRate", 1.5f);
		}

		// ---- the street: blocks recycled ahead of the rider ----

		static void Street(Mode mode)
		{
			GameObject street = Make("Street", null, Vector3.zero, typeof(StreetBlockGenerator));
			Mesh[] lots = { Shape("Lot Developed", 0.2f), Shape("Lot Empty", 0.1f), Shape("Lot Park", 0.1f) };
			GameObject[] blocks = new GameObject[BlockCount];
			for (int i = 0; i < BlockCount; i++)
			{
				// Four blocks start at z 0, 31.2, 62.4 and 93.6 and cover 124.8 units of road.
				GameObject block = blocks[i] = Make("StreetBlock " + i, street, new Vector3(0f, 0f, i * BlockLength), typeof(StreetBlock));
				// The ground reaches under the lots, where walkers may wander before they fall off.
				Box(Make("Ground", block, Vector3.zero), new Vector3(24f, 1f, BlockLength), new Vector3(0f, -0.5f, 0f), false).gameObject.layer = GroundLayer;
				block.GetComponent<StreetBlock>()
					.Set("StreetLeft", Make("StreetLeft", block, new Vector3(-2.7f, 0f, 0f), typeof(MeshFilter), typeof(MeshRenderer)))
					.Set("StreetRight", Make("StreetRight", block, new Vector3(2.7f, 0f, 0f), typeof(MeshFilter), typeof(MeshRenderer)));
				GameObject development = Make("StreetDevelopment", block, Vector3.zero, typeof(StreetDevelopment));
				for (int side = -1; side <= 1; side += 2)
				{
					string s = side < 0 ? "Left" : "Right";
					// Invisible trigger walls at x ±5.8, as long as the block.
					GameObject wall = Make("Wall" + s, block, new Vector3(side * 5.8f, 0f, 0f), typeof(MeshRenderer), typeof(WallBoundary));
					wall.GetComponent<MeshRenderer>().enabled = false;
					Box(wall, new Vector3(0.8f, 2f, BlockLength), new Vector3(0f, 1f, 0f), true);
					// The 180° turn makes local +x point away from the road on both sides. A
					// TreeSpot at local x 0.6 lands at 7.1 on the right and -7.1 on the left.
					Make("Sidewalk" + s, block, new Vector3(side * 6.5f, 0f, 0f), typeof(SpawnSidewalk)).transform.eulerAngles = new Vector3(0f, side < 0 ? 180f : 0f, 0f);
					for (int lot = 0; lot < 2; lot++)
						Lot(development, s + lot, new Vector3(side * 10f, 0f, lot == 0 ? -7.8f : 7.8f), lots);
					// The drop-off spots match DestinationBoxSpawner's steps: eight 3.2 apart, then the cross street.
					if (mode.Delivery != null)
						for (int k = 0; k < 8; k++)
							Make("DeliverySpot " + s + k, block, new Vector3(side * 5f, 0f, -11.2f + 3.2f * k), typeof(SpawnDeliveryCitizen)).transform.eulerAngles = new Vector3(0f, -90f * side, 0f);
				}
				// Alternates by block: even blocks put the scooter spawner at x 11.5 and odd ones
				// at -11.5, halfway along, turned to face the road.
				float across = i % 2 == 0 ? 1f : -1f;
				GameObject scooters = Make("ScooterSpawner", block, new Vector3(across * 11.5f, 0f, BlockLength / 2f), typeof(ScooterSpawner));
				scooters.transform.eulerAngles = new Vector3(0f, -90f * across, 0f);
				Box(scooters, new Vector3(2f, 2f, 2f), new Vector3(0f, 1f, 0f), true);
				if (mode.Ramps)
					Make("RampSpot", block, new Vector3(i % 2 == 0 ? 0f : -2.5f * across, 0f, 2f), typeof(PooledObjectSpawner)).GetComponent<PooledObjectSpawner>().Set("PooledObjects", rampPool);
				if (mode.Bananas)
					for (int k = 0; k < 2; k++)
						Make("BananaSpot " + k, block, new Vector3((k == 0 ? -3f : 3f) * across, 0.5f, k == 0 ? -6f : 6f), typeof(BananaSpawner));
			}
			street.GetComponent<StreetBlockGenerator>().Set("StreetBlocks", blocks);
		}

		static void Lot(GameObject development, string name, Vector3 position, Mesh[] lots)
		{
			GameObject lot = Make("Lot " + name, development, position, typeof(MeshFilter), typeof(MeshRenderer), typeof(BuildingLotSelector));
			GameObject planters = Make("Planters", lot, Vector3.zero);
			GameObject fences = Make("Fences", lot, Vector3.zero);
			for (int k = -1; k <= 1; k += 2)
			{
				Make("PlanterSpot", planters, new Vector3(0f, 0f, 3f * k), typeof(SpawnPlanter));
				Make("FenceSpot", fences, new Vector3(0f, 0f, 3f * k), typeof(SpawnFence));
			}
			// Both groups start inactive, and BuildingLotSelector is given them to switch.
			planters.SetActive(false);
			fences.SetActive(false);
			lot.GetComponent<BuildingLotSelector>().Set("BuildingLots", lots).Set("spawnBuilding", true).Set("Planters", planters).Set("Fences", fences);
		}

		// ---- prefabs ----

		// A walker: a body on the ground (the crash into the kinematic rider needs one), which falls
		// off once its block is moved on and goes back to its pool.
		static GameObject Walker(Type type, int mask)
		{
			GameObject walker = Make(type.Name, null, Vector3.zero, type, typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer));
			walker.layer = CitizenLayer;
			Box(walker, new Vector3(0.5f, 1.6f, 0.5f), new Vector3(0f, 0.8f, 0f), false);
			walker.GetComponent(type).Set("RaycastLayerMask", (LayerMask)mask).Set("CrashFlash", flash).Set("OnCrashAudioClip", Clip("Citizen Crash"));
			if (walker.GetComponent<Jiangshi>() != null)
				walker.GetComponent<Jiangshi>().Set("isChasingPlayer", true).Set("rotationSpeed", 2f)
					.Set("RandomJiangshiMeshes", new[] { Shape("Jiangshi 0", 1.6f), Shape("Jiangshi 1", 1.6f) });
			else
				Dress(walker);
			return Prefab(walker);
		}

		static GameObject RiderPrefab(string name)
		{
			GameObject rider = Make(name, null, Vector3.zero, typeof(Rigidbody), typeof(RidingCitizen), typeof(MeshRenderer));
			rider.layer = CitizenLayer;
			rider.GetComponent<Rigidbody>().isKinematic = true;
			Box(rider, new Vector3(0.5f, 1f, 0.5f), new Vector3(0f, 0.5f, 0f), true);
			Dress(rider);
			return Prefab(rider);
		}

		// A citizen's clothes: Citizen picks among them; the selectors pick meshes and colours.
		static void Dress(GameObject person)
		{
			// The two shared meshes swap roles between styles.
			Mesh a = Shape("Part A", 0.3f), b = Shape("Part B", 0.3f);
			Gradient hairColour = new Gradient();
			Color[] colours = { Color.red, new Color(0f, 0f, 1f), new Color(0f, 1f, 0f), new Color(1f, 0.92f, 0.016f) };

			GameObject hair = Make("Hair", person, new Vector3(0f, 1.55f, 0f), typeof(MeshFilter), typeof(MeshRenderer), typeof(HairSelector));
			GameObject subHair = Make("SubHair", hair, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
			hair.GetComponent<HairSelector>().Set("BlackHair", hairColour).Set("BlondeHair", hairColour).Set("BrownHair", hairColour).Set("GrayHair", hairColour)
				.Set("DyedHair", hairColour).Set("Colors", colours).Set("SubHair", subHair.GetComponent<MeshFilter>()).Set("HairStyles", new[] {
					new HairSelector.HairStyle { MainHair = a, SubHair = b },
					new HairSelector.HairStyle { MainHair = b, SubHair = a, RandomizeHairColor = false, RandomizeHelmetColor = true } });

			GameObject shirt = Make("Shirt", person, new Vector3(0f, 1.1f, 0f), typeof(MeshFilter), typeof(MeshRenderer), typeof(RandomColor), typeof(ShirtSelector));
			shirt.GetComponent<RandomColor>().Set("Colors", colours);
			GameObject sleeve = Make("Sleeve", shirt, new Vector3(0.3f, 0f, 0f), typeof(MeshFilter), typeof(MeshRenderer), typeof(ShirtSleeve), typeof(SleeveSelector));
			GameObject hand = Make("Hand", sleeve, new Vector3(0.1f, -0.3f, 0f), typeof(MeshFilter), typeof(MeshRenderer));
			Make("Arm", hand, Vector3.zero, typeof(MeshRenderer), typeof(ShirtArm));
			sleeve.GetComponent<ShirtSleeve>().Set("Colors", colours);
			sleeve.GetComponent<SleeveSelector>().Set("Hand", hand.GetComponent<MeshFilter>()).Set("SleeveStyles", new[] { new SleeveSelector.SleeveStyle { Sleeve = a, Hand = b } });
			shirt.GetComponent<ShirtSelector>()
				.Set("SubShirtA", Make("SubShirtA", shirt, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>())
				.Set("SubShirtB", Make("SubShirtB", shirt, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>())
				.Set("Collar", Make("Collar", shirt, new Vector3(0f, 0.3f, 0f), typeof(MeshRenderer), typeof(GrabColorOfParent)).GetComponent<MeshRenderer>())
				.Set("ShirtStyles", new[] { new ShirtSelector.ShirtStyle { Shirt = a, SubShirtA = b, SubShirtB = b }, new ShirtSelector.ShirtStyle { Shirt = b, SubShirtA = a, SubShirtB = a } });

			GameObject pants = Make("Pants", person, new Vector3(0f, 0.5f, 0f), typeof(MeshFilter), typeof(MeshRenderer), typeof(PantsSelector));
			GameObject belt = Make("Belt", pants, new Vector3(0f, 0.3f, 0f), typeof(MeshFilter), typeof(MeshRenderer));
			pants.GetComponent<PantsSelector>().Set("Belt", belt.GetComponent<MeshFilter>()).Set("PantsStyles", new[] { new PantsSelector.PantsStyle { Pants = a, Belt = b } });
			Make("Brows", person, new Vector3(0f, 1.45f, 0.2f), typeof(MeshRenderer), typeof(RandomHairColor)).GetComponent<RandomHairColor>()
				.Set("BlackHair", hairColour).Set("BlondeHair", hairColour).Set("BrownHair", hairColour).Set("GrayHair", hairColour).Set("DyedHair", hairColour);

			// Each list has a single entry, so every citizen gets the same hair, shirt and pants
			// objects. Only the selectors' mesh and colour picks vary.
			foreach (GameObject piece in new[] { hair, shirt, pants })
				piece.SetActive(false);
			person.AddComponent<Citizen>().Set("HairStyles", new[] { hair }).Set("Shirts", new[] { shirt }).Set("Pants", new[] { pants });
		}

		static GameObject DeliveryCitizen(Type type)
		{
			GameObject citizen = Make(type.Name, null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(RandomColor), type);
			citizen.GetComponent<RandomColor>().Set("Colors", new[] { Color.red, new Color(0f, 0f, 1f), new Color(1f, 0f, 1f) });
			if (type == typeof(FoodTable))
				citizen.GetComponent<FoodTable>().Set("Food", Make("Food", citizen, new Vector3(0f, 0.8f, 0f), typeof(MeshRenderer)));
			return Prefab(citizen);
		}

		static GameObject BoxPrefab(string name)
		{
			GameObject box = Make(name, null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(DestinationBox), typeof(ArrowTrigger));
			// The trigger is the drop zone. The pad below spans local y -0.4 to 0.
			Box(box, new Vector3(2.4f, 1f, 2.4f), new Vector3(0f, 0.3f, 0f), true);
			// The pad is ground the rider's ray finds: its top is the box's height, where the rider
			// settles for the delivery.
			Box(Make("Pad", box, Vector3.zero), new Vector3(2.4f, 0.4f, 2.4f), new Vector3(0f, -0.2f, 0f), false).gameObject.layer = GroundLayer;
			GameObject arrow = Make("Arrow", box, new Vector3(0f, 2f, 0f), typeof(MeshFilter), typeof(MeshRenderer), typeof(DestinationArrow));
			box.GetComponent<DestinationBox>().Set("arrowRenderer", arrow.GetComponent<MeshRenderer>()).Set("DropZone", Clip("Drop Zone"))
				.Set("emitter", Make("Sparkles", box, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			box.GetComponent<ArrowTrigger>().Set("arrowRenderer", arrow.GetComponent<MeshRenderer>());
			return Prefab(box);
		}

		// Things on the sidewalk a crash knocks over; like walkers, they fall off a block moved on.
		static GameObject Prop(string name, float height, params Type[] extra)
		{
			GameObject prop = Make(name, null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(SidewalkAccessory));
			prop.layer = ObstacleLayer;
			// The box's bottom sits at y 0: a 4-high street light is centred at 2.
			Box(prop, new Vector3(0.8f, height, 0.8f), new Vector3(0f, height / 2f, 0f), false);
			prop.GetComponent<SidewalkAccessory>().Set("CrashFlash", flash).Set("OnCrashAudioClip", Clip(name + " Crash"));
			foreach (Type type in extra)
				prop.AddComponent(type);
			if (prop.GetComponent<RandomMeshSelector>() != null)
				prop.GetComponent<RandomMeshSelector>().Set("RandomMeshes", new[] { Shape("Oak", height), Shape("Palm", height) });
			return Prefab(prop);
		}

		static GameObject Sidewalk()
		{
			GameObject walk = Make("Sidewalk", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
			for (int k = -1; k <= 1; k += 2)
			{
				Make("CitizenSpot", walk, new Vector3(0f, 0f, 5f * k), typeof(SpawnCitizen));
				Make("TreeSpot", walk, new Vector3(0.6f, 0f, 10f * k), typeof(SpawnTree));
			}
			Make("StreetLightSpot", walk, new Vector3(-0.4f, 0f, 0f), typeof(SpawnStreetLight));
			Make("FoodStandSpot", walk, new Vector3(0.5f, 0f, -3f), typeof(SpawnFoodStand));
			Make("BusStopSpot", walk, new Vector3(0.5f, 0f, 3f), typeof(SpawnBusStop));
			GameObject decor = Make("Decor", walk, new Vector3(0.6f, 0f, 7f), typeof(SetActiveRandom));
			GameObject bench = Make("Bench", decor, Vector3.zero, typeof(MeshRenderer)), hydrant = Make("Hydrant", decor, Vector3.zero, typeof(MeshRenderer));
			bench.SetActive(false);
			hydrant.SetActive(false);
			decor.GetComponent<SetActiveRandom>().Set("RandomGameObjects", new[] { bench, hydrant });
			return Prefab(walk);
		}

		static GameObject BuildingMain()
		{
			GameObject main = Make("BuildingMain", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(RandomMaterialSelector), typeof(BuildingMainSelector), typeof(SetActivePercentage));
			GameObject[] awnings = { Make("AwningA", main, new Vector3(0f, 2.5f, 0f), typeof(MeshRenderer)), Make("AwningB", main, new Vector3(0f, 2.5f, 0f), typeof(MeshRenderer)) };
			foreach (GameObject awning in awnings)
				awning.SetActive(false);
			main.GetComponent<RandomMaterialSelector>().Set("RandomMaterials", new[] { Mat("Brick", Color.red), Mat("Stucco", Color.white) });
			// About half the buildings show an awning.
			main.GetComponent<SetActivePercentage>().Set("RandomObjects", awnings).Set("PercentageActive", 0.5f);
			main.GetComponent<BuildingMainSelector>().Set("StoreFronts", new[] { Shape("Store A", 2f), Shape("Store B", 2f) })
				.Set("StoreFront", Make("StoreFront", main, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>())
				.Set("BuildingMainFloors", new[] {
					new BuildingMainSelector.BuildingMainFloor { MainFloor = Shape("Shop Floor", 3f), HasStoreFront = true },
					new BuildingMainSelector.BuildingMainFloor { MainFloor = Shape("Lobby Floor", 3.5f), HasStoreFront = false } });
			return Prefab(main);
		}

		static GameObject BuildingStory()
		{
			GameObject story = Make("BuildingStory", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(BuildingStorySelector));
			story.GetComponent<BuildingStorySelector>().Set("Balconies", new[] { Shape("Balcony A", 1f), Shape("Balcony B", 1f) })
				.Set("Balcony", Make("Balcony", story, new Vector3(0f, 0f, -2f), typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>())
				.Set("ClothingHanger", Make("ClothingHanger", story, new Vector3(0f, 1f, -2.2f), typeof(MeshRenderer)).GetComponent<MeshRenderer>())
				.Set("BuildingStories", new[] {
					new BuildingStorySelector.BuildingLevel { BuildingStory = Shape("Story A", 2.5f), RandomizeBalcony = true, RandomizeClothingHanger = true },
					new BuildingStorySelector.BuildingLevel { BuildingStory = Shape("Story B", 2.5f) } });
			return Prefab(story);
		}

		static GameObject ScooterPrefab(Type type)
		{
			GameObject scooter = Make(type.Name, null, Vector3.zero, type, typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer), typeof(ScooterSelector));
			scooter.tag = "Scooter";
			scooter.layer = ScooterLayer;
			Box(scooter, new Vector3(0.6f, 1f, 1.4f), new Vector3(0f, 0.5f, 0f), false);
			// Obstacles, citizens and traffic: 1024 + 8192 + 256 = 9472.
			scooter.GetComponent(type).Set("RaycastLayerMask", (LayerMask)((1 << ObstacleLayer) | (1 << CitizenLayer) | (1 << TrafficLayer))).Set("CrashFlash", flash).Set("OnCrashAudioClip", Clip("Scooter Crash"));
			scooter.GetComponent<ScooterSelector>().Set("ScooterMeshes", new[] { Shape("Scooter A", 1f), Shape("Scooter B", 1f) });
			Make("Driver", scooter, new Vector3(0f, 0.5f, 0f), typeof(DriverSelector));
			Make("Passenger", scooter, new Vector3(0f, 0.5f, -0.4f), typeof(PassengerSelector));
			return Prefab(scooter);
		}

		static GameObject Energy(string name)
		{
			GameObject tank = Make(name, null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(GasTank));
			Box(tank, new Vector3(0.8f, 0.8f, 0.8f), new Vector3(0f, 0.4f, 0f), true);
			tank.GetComponent<GasTank>().Set("EnergyPop", Effect("EnergyPop"));
			return Prefab(tank);
		}

		static GameObject HeartPrefab()
		{
			GameObject heart = Make("Heart", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(Heart));
			heart.GetComponent<Heart>().Set("NewHeartTail", Make("HeartTail", heart, new Vector3(0f, 0f, -0.8f)));
			return Prefab(heart);
		}

		// A ramp for the skater: the slope (ground tagged Jump) launches, the trigger straightens the skater.
		static GameObject RampPrefab()
		{
			GameObject ramp = Make("Ramp", null, Vector3.zero, typeof(MeshRenderer), typeof(Ramp));
			GameObject slope = Make("Slope", ramp, Vector3.zero, typeof(MeshRenderer));
			slope.tag = "Jump";
			slope.layer = GroundLayer;
			Box(slope, new Vector3(2f, 0.2f, 2f), Vector3.zero, false);
			Box(Make("RampTrigger", ramp, Vector3.zero, typeof(RampTrigger)), new Vector3(2f, 1f, 2.4f), new Vector3(0f, 0.5f, 0f), true)
				.GetComponent<RampTrigger>().Set("Hit", Clip("Ramp Hit"));
			return Prefab(ramp);
		}

		// A one-shot particle effect that removes itself.
		static GameObject Effect(string name, params Type[] extra)
		{
			GameObject effect = Make(name, null, Vector3.zero, typeof(ParticleSystem), typeof(DestroyParticle));
			foreach (Type type in extra)
				effect.AddComponent(type);
			return Prefab(effect);
		}

		static GameObject TextEffect(string name, Type type, string text, Vector3 destinationScale)
		{
			GameObject effect = Make(name, null, Vector3.zero, typeof(TextMeshPro), type);
			effect.GetComponent<TextMeshPro>().text = text;
			effect.GetComponent(type).Set("myTextMesh", effect.GetComponent<TextMeshPro>());
			// Only HeartUIEffect takes destinationScale; for any other type the argument is
			// ignored.
			if (type == typeof(HeartUIEffect))
				effect.GetComponent<HeartUIEffect>().DestinationScale = destinationScale;
			return Prefab(effect);
		}

		// ---- cameras ----

		static void MainCamera(GameObject rider, Character character)
		{
			GameObject rig = Make("CameraRig", null, rider.transform.position, typeof(AutoCam), typeof(AutoCamClamp));
			rig.GetComponent<AutoCam>().SetTarget(rider.transform);
			// IsAssignableFrom counts subclasses, matching the `is PlayerRampage` check in Rider.
			bool rampage = character != null && typeof(PlayerRampage).IsAssignableFrom(character.Rider);
			GameObject pivot = Make("CameraPivot", rig, Vector3.zero, rampage ? typeof(CameraRotateGameplay) : typeof(CameraPivot));
			// Pitched 35° and 20 units back. An orthographic size of 7 shows 14 units top to
			// bottom.
			pivot.transform.localEulerAngles = new Vector3(35f, 0f, 0f);
			GameObject main = Make("Main Camera", pivot, new Vector3(0f, 0f, -20f), typeof(Camera), typeof(Grayscale), typeof(CameraAspectRatio), typeof(CameraEffects));
			main.tag = "MainCamera";
			Camera camera = main.GetComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 7f;
			// Everything except layer 5, so this camera never draws the menus or falling hearts.
			camera.cullingMask = ~(1 << UILayer);
		}

		static void UserInterface(Character character, Mode mode)
		{
			bool distance = character != null && character.ScoresDistance;
			// Placed at x 1000, well away from the street. It draws only layer 5 and has a higher
			// depth, so it renders after lower-depth cameras; size 3.5 shows 7 units top to
			// bottom.
			GameObject ui = Make("UserInterfaceCamera", null, new Vector3(1000f, 0f, 0f), typeof(Camera), typeof(UserInterfaceAspectRatio), typeof(UserInterfaceCamera), typeof(MenuInput));
			ui.layer = UILayer;
			Camera camera = ui.GetComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 3.5f;
			camera.cullingMask = 1 << UILayer;
			camera.depth = 1f;
			ui.GetComponent<MenuInput>().Set("UICamera", camera);

			// The in-run display; made before the game-over menu, whose MakeItRain reads the score's
			// instances when it wakes.
			GameObject hud = Make("HUD", ui, new Vector3(0f, 0f, 10f), typeof(UIShake));
			Make("Blocker", hud, Vector3.zero, typeof(Blocker));
			Text(hud, "ScoreDisplay", new Vector3(0f, 3.1f, 0f), "0", typeof(ScoreDisplay));
			// Distance characters get text displays. The others get CurrentScore and BestScore
			// with no text component of their own.
			if (distance)
			{
				Text(hud, "CurrentDistance", new Vector3(0f, 2.7f, 0f), "", typeof(CurrentDistance));
				Text(hud, "BestDistance", new Vector3(0f, 2.4f, 0f), "", typeof(BestDistanceTravelled));
			}
			else
			{
				Make("CurrentScore", hud, Vector3.zero, typeof(CurrentScore));
				Make("BestScore", hud, Vector3.zero, typeof(BestScore));
			}
			// Also an exact type test, unlike the `is TackyTourist` check in Rider, so only the
			// base TackyTourist class gets the shutter.
			if (character != null && character.Rider == typeof(TackyTourist))
			{
				GameObject shutter = Make("Shutter", hud, new Vector3(0f, 0f, -1f), typeof(MeshFilter), typeof(MeshRenderer), typeof(Shutter));
				shutter.transform.localScale = new Vector3(10f, 10f, 1f);
				shutter.GetComponent<Shutter>().Set("CameraShutter", Clip("Camera Shutter"));
			}

			// The main menu: tap the instructions to start.
			GameObject main = Panel(ui, "MainMenu", typeof(MainMenu), new Vector3(0f, 0f, 10f), new Vector3(0f, -20f, 10f), true);
			Make("Backdrop", main, new Vector3(0f, 0f, 2f), typeof(MeshRenderer), typeof(BackgroundFadeOut));
			Button(main, "SettingsButton", -1.4f, 3f, typeof(SettingsButton));
			Button(main, "ShoppingButton", 1.4f, 3f, typeof(ShoppingButton), typeof(AndroidMenuButtonReadjustment))
				.GetComponent<AndroidMenuButtonReadjustment>().Set("NewLocalPosition", new Vector3(1.4f, 3f, 0f));
			GameObject instructions = Panel(main, "InstructionsMenu", typeof(InstructionsMenu), new Vector3(0f, -1f, 0f), new Vector3(-20f, -1f, 0f), true);
			GameObject start = Button(instructions, "InstructionButton", 0f, -0.3f, typeof(InstructionButton));
			// Enlarged from the standard 1.2 by 0.6 button box, so a tap almost anywhere on the
			// instructions starts.
			start.GetComponent<BoxCollider>().size = new Vector3(3f, 2f, 0.2f);
			Make("TouchInstructions", start, new Vector3(0f, 0f, -0.1f), typeof(MeshRenderer), typeof(TouchInstructions)).GetComponent<TouchInstructions>()
				.Set("TouchInstructionsNeutral", Mat("Touch", Color.white)).Set("TouchInstructionsLeft", Mat("Touch Left", Color.white)).Set("TouchInstructionRight", Mat("Touch Right", Color.white));
			Make("CharacterSpot", instructions, new Vector3(0f, 1.8f, 0f), typeof(SpawnCharacterModel)).layer = UILayer;

			// Settings, and the language and credits panels beside it.
			GameObject settings = Panel(ui, "SettingsMenu", typeof(SettingsMenu), new Vector3(0f, 0f, 10f), new Vector3(20f, 0f, 10f), false);
			Button(settings, "SettingsBack", -1.4f, 3f, typeof(SettingsButton));
			GameObject music = Button(settings, "MusicButton", 0f, 2f, typeof(MusicButton));
			music.GetComponent<MusicButton>().Set("Label", Label(music, ""));
			Button(settings, "SoundEffectsButton", 0f, 1.2f, typeof(SoundEffectsButton)).GetComponent<SoundEffectsButton>()
				.Set("SoundEffectsOn", Mat("Sound On", Color.white)).Set("SoundEffectsOff", Mat("Sound Off", new Color(0.5f, 0.5f, 0.5f)));
			Button(settings, "LanguageButton", 0f, 0.4f, typeof(LanguageButton));
			Button(settings, "CreditsButton", 0f, -0.4f, typeof(CreditsButton));
			Button(settings, "LeaderboardsButton", -1f, -0.4f, typeof(LeaderboardsButton));
			Button(settings, "AchievementsButton", 1f, -0.4f, typeof(AchievementsButton));
			Button(settings, "CyroLor", -1.2f, -1.4f, typeof(CyroLor));
			Button(settings, "DravoVex", 0f, -1.4f, typeof(DravoVex));
			Button(settings, "Publisher", 1.2f, -1.4f, typeof(Publisher));
			GameObject languages = Panel(ui, "LanguageScreen", typeof(LanguageScreen), new Vector3(0f, -2.5f, 10f), new Vector3(20f, -2.5f, 10f), false);
			foreach (string language in new[] { "English", "Chinese" })
			{
				GameObject button = Button(languages, language, language == "English" ? -0.8f : 0.8f, 0f, typeof(I2.Loc.SetLanguage));
				button.GetComponent<I2.Loc.SetLanguage>()._Language = language;
				Label(button, language == "English" ? "English" : "中文").gameObject.AddComponent<LanguageButtonColorChange>()
					.Set("Language", language).Set("ActiveLanguageColor", new Color(1f, 0.92f, 0.016f)).Set("InactiveLanguageColor", Color.white);
			}
			GameObject credits = Panel(ui, "CreditsScreen", typeof(CreditsScreen), new Vector3(0f, -2.5f, 10f), new Vector3(-20f, -2.5f, 10f), false);
			Text(credits, "Credits", Vector3.zero, "Credits");

			// The game-over menu, slid in by UserInterfaceCamera.
			GameObject over = Panel(ui, "GameOverMenu", typeof(SmoothTransition), new Vector3(0f, 0f, 15f), new Vector3(0f, -20f, 15f), false);
			// Deep and flat enough that MakeItRain's counter at local z -29 stays in front of the camera
			// while MenuInput's 20-unit taps still reach the buttons.
			over.transform.localScale = new Vector3(1f, 1f, 0.5f);
			if (distance)
			{
				Text(over, "GameOverDistance", new Vector3(0f, 2.6f, 0f), "", typeof(GameOverDistance));
				Text(over, "GameOverBestDistance", new Vector3(0f, 2.2f, 0f), "", typeof(GameOverBestDistance));
			}
			else
			{
				Text(over, "GameOverDeliveries", new Vector3(0f, 2.6f, 0f), "", typeof(GameOverDeliveries));
				Text(over, "GameOverBestScore", new Vector3(0f, 2.2f, 0f), "", typeof(GameOverBestScore));
			}
			GameObject total = Text(over, "TotalHearts", new Vector3(0f, 1.4f, 0f), "0", typeof(TotalHearts));
			total.GetComponent<TotalHearts>().Set("HeartPickupAudioClip", Clip("Heart Pickup")).Set("LargeHeartPickupAudioClip", Clip("Large Heart Pickup"))
				.Set("HeartUIEffectLocation", Make("HeartUIEffectLocation", total, new Vector3(0f, 0.3f, 0f)).transform)
				.Set("HeartUIEffect", TextEffect("HeartUIEffect", typeof(HeartUIEffect), "+1", Vector3.one * 2f))
				.Set("HeartLargeUIEffect", TextEffect("HeartLargeUIEffect", typeof(HeartUIEffect), "+", Vector3.one * 4f));
			Make("GameOverHeartDestination", over, new Vector3(0f, 1.4f, -0.5f)).tag = "GameOverHeartDestination";
			Button(over, "RestartButton", 0f, 0.2f, typeof(RestartButton), typeof(GameOverButton));
			Button(over, "GameOverShoppingButton", 0f, -0.8f, typeof(ShoppingButton));
			GameObject background = Make("Background", over, new Vector3(0f, 0f, 1f), typeof(MeshRenderer));
			// Zero x and y scale, so it shows nothing until something rescales it.
			background.transform.localScale = new Vector3(0f, 0f, 5f);
			GameObject tapText = Text(over, "TapText", new Vector3(0f, -1.6f, -0.5f), "Tap the hearts!");
			tapText.SetActive(false);
			GameObject rain = Make("HeartRain", over, Vector3.zero);
			rain.transform.localScale = Vector3.one * 0.02f;
			Make("HeartRainSpawner", rain, Vector3.zero, typeof(HeartRainSpawner)).GetComponent<HeartRainSpawner>().Set("FallingHeart", FallingHeartPrefab());
			GameObject makeItRain = Button(over, "MakeItRain", 0f, -2.2f, typeof(MakeItRain));
			makeItRain.GetComponent<MakeItRain>().Set("Background", background).Set("HeartCounter", total).Set("TapText", tapText)
				.Set("Icon", Make("Icon", makeItRain, new Vector3(-0.4f, 0f, -0.1f), typeof(MeshRenderer)))
				.Set("RainingHeartParticles", Make("RainingHearts", makeItRain, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			// The screenshot waits below the screen, awake to catch the crash, and moves into the game-over menu when it comes in.
			Make("Screenshot", ui, new Vector3(-5f, -10f, 14.9f), typeof(MeshRenderer), typeof(CaptureScreenshot)).GetComponent<CaptureScreenshot>().Set("MainMenu", over.transform);
			Button(over, "GameOverLeaderboardsButton", -1.2f, -1.5f, typeof(LeaderboardsButton));
			Button(over, "GameOverAchievementsButton", 1.2f, -1.5f, typeof(AchievementsButton));
			GameObject share = Button(over, "ShareButton", 1.2f, 0.2f, typeof(ShareButton));
			share.GetComponent<ShareButton>().Set("MyText", Label(share, "")).Set("RecordMaterial", Mat("Record", Color.red)).Set("ShareMaterial", Mat("Share", new Color(0f, 0f, 1f)));
			Button(over, "ScreenshotButton", -1.2f, 0.2f, typeof(ScreenshotButton)).GetComponent<ScreenshotButton>().Set("PlayIcon", Make("PlayIcon", over, Vector3.zero, typeof(MeshRenderer)));
			GameObject record = Button(over, "RecordButton", 1.2f, -0.8f, typeof(RecordButton));
			record.GetComponent<RecordButton>().Set("MyText", Label(record, ""));

			// Deactivated only after every child is made and wired.
			over.SetActive(false);
			ui.GetComponent<UserInterfaceCamera>().Set("MainMenu", main).Set("GameOverMenu", over).Set("CharacterModel", ModelPrefab());
			ui.GetComponent<UserInterfaceCamera>().ObjectiveText = mode.Objective;
		}

		static GameObject FallingHeartPrefab()
		{
			GameObject heart = Make("FallingHeart", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody), typeof(FallingHeart));
			heart.layer = UILayer;
			// On the UI layer, so only the UI camera draws it.
			heart.transform.localScale = Vector3.one * 0.3f;
			heart.GetComponent<Rigidbody>().useGravity = true;
			Box(heart, Vector3.one, Vector3.zero, false);
			heart.GetComponent<FallingHeart>().Set("HeartRainTapEffect", TextEffect("HeartRainTapEffect", typeof(HeartRainTapEffect), "+1", Vector3.one));
			return Prefab(heart);
		}

		// The character as the menus show it, two frames flipping.
		static GameObject ModelPrefab()
		{
			GameObject model = Make("CharacterModel", null, Vector3.zero, typeof(ModelAnimation));
			GameObject[] frames = { Make("Frame 0", model, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer)), Make("Frame 1", model, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer)) };
			foreach (GameObject frame in frames)
				frame.SetActive(false);
			model.GetComponent<ModelAnimation>().Set("AnimationFrames", frames);
			return Prefab(model);
		}

		// A sliding panel (SmoothTransition or a subclass), placed where it starts.
		static GameObject Panel(GameObject parent, string name, Type type, Vector3 shown, Vector3 hidden, bool startShown)
		{
			GameObject panel = Make(name, parent, startShown ? shown : hidden, type);
			panel.GetComponent(type).Set("TransitionInDestination", shown).Set("TransitionOutDestination", hidden);
			return panel;
		}

		// A button MenuInput can tap: on the UI layer, with a box.
		static GameObject Button(GameObject parent, string name, float x, float y, params Type[] types)
		{
			GameObject button = Make(name, parent, new Vector3(x, y, 0f), typeof(MeshFilter), typeof(MeshRenderer));
			button.layer = UILayer;
			Box(button, new Vector3(1.2f, 0.6f, 0.2f), Vector3.zero, false);
			foreach (Type type in types)
				button.AddComponent(type);
			return button;
		}

		static TextMeshPro Label(GameObject button, string text)
		{
			// 0.1 toward the camera, in front of the button's face.
			return Text(button, "Label", new Vector3(0f, 0f, -0.1f), text).GetComponent<TextMeshPro>();
		}

		static GameObject Text(GameObject parent, string name, Vector3 position, string text, params Type[] types)
		{
			GameObject label = Make(name, parent, position, typeof(TextMeshPro));
			label.layer = UILayer;
			label.GetComponent<TextMeshPro>().text = text;
			foreach (Type type in types)
				label.AddComponent(type);
			return label;
		}

		// ---- small helpers ----

		static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] types)
		{
			return Example.Build.Make(name, parent, position, types);
		}

		static BoxCollider Box(GameObject target, Vector3 size, Vector3 center, bool trigger)
		{
			// Reuses a BoxCollider that is already on the object, so a type list that includes
			// BoxCollider keeps one collider.
			BoxCollider box = target.GetComponent<BoxCollider>() ?? target.AddComponent<BoxCollider>();
			box.size = size;
			box.center = center;
			box.isTrigger = trigger;
			return box;
		}

		static GameObject Prefab(GameObject template)
		{
			return EngineHost.MakePrefab(template);
		}

		static Mesh Shape(string name, float height)
		{
			// Two wide, with its base at y 0: Shape("Goat 0", 1f) is centred at y 0.5.
			return new Mesh { name = name, bounds = new Bounds(new Vector3(0f, height / 2f, 0f), new Vector3(2f, height, 2f)) };
		}

		static Material Mat(string name, Color color)
		{
			return new Material { name = name, color = color };
		}

		static AudioClip Clip(string name)
		{
			// Sound effects are 0.5 seconds long; only the gameplay music is longer, at 120.
			return Program.Clip(name, 0.5f);
		}

		// Build.Set for chaining.
		static T Set<T>(this T target, string field, object value) where T : Component
		{
			return Example.Build.Set(target, field, value);
		}
	}
}
