// The host's scenes: what Unity's five scene files would hold, built in code from the prefabs and the
// game's scripts. Register() makes the prefabs and hands each builder to the engine stand-in.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Prefabs.Make();
		Engine.AddScene("MainMenuScene", MainMenu);
		Engine.AddScene("GameplayScene", Gameplay);
		Engine.AddScene("GameplayManagerScene", ManagerScene);
		Engine.AddScene("GameOverScene", GameOver);
		Engine.AddScene("TestScene", Test);
	}

	static Text Label(string name, string text, GameObject parent = null)
	{
		Text label = Prefabs.Node(name, parent).With<Text>();
		label.text = text;
		return label;
	}

	// The four character spots of the lobby and of the results.
	static List<MainMenuCharacterSpot> Spots(string status)
	{
		return Enumerable.Range(1, 4).Select(i =>
		{
			GameObject spot = Prefabs.Node("Spot " + i, null, new Vector3(i * 4 - 10, 0, 0));
			GameObject canvas = Prefabs.Node("Spot " + i + " canvas", spot);
			return spot.With<MainMenuCharacterSpot>("PossibleCharacters", Prefabs.Skins.ToList(),
				"NotConnectedPrefab", Prefabs.NotConnected, "HandsIdle", Prefabs.Node("HandsIdle", spot),
				"CupPrefabs", Prefabs.Cups, "MyCanvas", canvas.With<Canvas>(),
				"PlayerText", Label("Spot " + i + " player", "P" + i, canvas), "StatusText", Label("Spot " + i + " status", status, canvas));
		}).ToList();
	}

	static void Controls(string state, GameObject characterPrefab = null)
	{
		Prefabs.Node("MultiInput", null, new Vector3(0, 1.5f, 0)).With<MultiInput>("gameState", state, "defaultCharacterPrefab", characterPrefab);
	}

	static void MainMenu()
	{
		List<MainMenuCharacterSpot> spots = Spots("PRESS FIRE");
		GameObject lobby = Prefabs.Node("Lobby");
		AudioSource sfx = lobby.With<AudioSource>("clip", Prefabs.Blank<AudioClip>("New player"));
		lobby.With<LobbyManager>("SubtiltleText", Label("Subtitle", "Press Fire to join"), "PlayerSpots", spots,
			"GameplayTransitionPrefab", Prefabs.Transition, "NewPlayerSFX", sfx);
		Controls("Lobby");
		Prefabs.Node("Test keyboard").With<MainMenuTestKeyboardInput>("PlayerIndex", 2);
	}

	static void Gameplay()
	{
		GameObject ship = Prefabs.Node("Ship");
		ship.tag = "Ship";
		ship.layer = Prefabs.ShipLayer;
		ship.With<Rigidbody>("mass", 100f);
		ship.With<BoxCollider>("size", new Vector3(20, 1, 14));
		ship.With<HingeJoint>();
		HingeJoint second = ship.With<HingeJoint>();
		ship.With<AudioSource>();
		var difficulty = Prefabs.Node("DificultManager").With<DificultManager>("_weightProgress", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
			"_estimateTime", 2f, "_spherePrefab", Prefabs.Weight.GetComponent<Sphere>(), "_weightMultplier", 3f, "_a", 0.05f);
		ShipController controller = ship.With<ShipController>("dificultManager", difficulty, "shipLayer", (LayerMask)(1 << Prefabs.ShipLayer),
			"shipSinkClip", Prefabs.Blank<AudioClip>("Ship sink"), "Weight", Prefabs.Weight, "secondHingeJoint", second,
			"WeightSpawnCenter", Prefabs.Node("WeightSpawnCenter", ship, new Vector3(0, 0.5f, 0)).transform);

		GameObject splash = Prefabs.Node("Splash", ship);
		splash.With<ParticleSystem>();
		splash.SetActive(false);
		Prefabs.Trigger(Prefabs.Node("SplashTrigger", ship, new Vector3(0, -0.6f, 0)), new Vector3(20, 0.2f, 14)).With<SplashShipTrigger>("_myParticles", splash);
		foreach (int side in new[] { -10, 10 })
			Prefabs.Trigger(Prefabs.Node("Edge " + side, ship, new Vector3(side, 0, 0)), new Vector3(0.5f, 1, 14)).With<LoosingEdgeTrigger>("shipController", controller);

		GameObject spawner = Prefabs.Node("CargoSpawner", ship);
		GameObject spawnPoint = Prefabs.Node("SpawnPoint", spawner, new Vector3(-9, 3, 0));
		spawnPoint.transform.rotation = Quaternion.Euler(0, 90, 0);
		spawner.With<CargoSpawner>("shipController", controller, "spawnPoint", spawnPoint.transform,
			"listOfPrefabs", new List<Cargo> { Prefabs.Crate.GetComponent<Cargo>(), Prefabs.Barrel.GetComponent<Cargo>() }, "spawnForce", 300f);
		foreach (Vector3 place in new[] { new Vector3(-3, 1, 3), new Vector3(3, 1, 3), new Vector3(-3, 1, -3), new Vector3(3, 1, -3) })
			Object.Instantiate(place.x < 0 ? Prefabs.Crate : Prefabs.Barrel, spawner.transform).transform.localPosition = place;
		foreach (Vector3 place in new[] { new Vector3(-3, 1.5f, 0), new Vector3(3, 1.5f, 0), new Vector3(0, 1.5f, -5), new Vector3(0, 1.5f, 5) })
			Prefabs.Node("PlayerStart", ship, place).With<PlayerStart>();

		GameObject sea = Prefabs.Trigger(Prefabs.Node("Sea", null, new Vector3(0, -2, 0)), new Vector3(400, 2, 400));
		sea.tag = "WaterTrigger";
		Prefabs.Trigger(Prefabs.Node("CargoCatcher", null, new Vector3(0, -6, 0)), new Vector3(400, 2, 400)).With<CargoCatcher>();
		Prefabs.Node("Water", null, new Vector3(0, -1, 0)).With<Water>("WaterTilePrefab", Prefabs.WaterTile, "WaterTileWidth", 10f, "Width", 4, "Height", 4);
		Prefabs.Node("WaveGenerator").With<WaveGenerator>("shipTransform", ship.transform, "WavePrefab", Prefabs.Wave, "timeBetweenWaves", 10f);
		Controls("InGame", Prefabs.Character);
		GameObject rig = Prefabs.Node("CameraRig", null, new Vector3(0, 15, -20));
		Prefabs.Node("Camera", rig).With<CameraController>("curve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
		Prefabs.Node("Shark", null, new Vector3(30, -1, 0)).With<SharkController>("speed", 20f);
	}

	static void ManagerScene()
	{
		Prefabs.Node("GameplayManager").With<GameplayManager>("GameOverScene", "GameOverScene", "TotalGameTimeText", Label("Clock", ""));
	}

	static void GameOver()
	{
		List<MainMenuCharacterSpot> spots = Spots("");
		Prefabs.Node("GameOver").With<GameOverManager>("SubtiltleText", Label("Subtitle", "Game over"), "PlayerSpots", spots);
		Controls("Lose");
	}

	static void Test()
	{
		Prefabs.Node("Floor").With<BoxCollider>("size", new Vector3(20, 1, 20));
		Character character = Object.Instantiate(Prefabs.Character).GetComponent<Character>();
		character.transform.position = new Vector3(0, 1.5f, 0);
		Prefabs.Node("TempInput").With<TempInput>("_player", character);
		Prefabs.Node("GamepadInput").With<GamepadInput>();
		Prefabs.Trigger(Prefabs.Node("TriggerTets", null, new Vector3(5, 3, 0)), new Vector3(4, 1, 4)).With<TriggerTets>();
		GameObject spawner = Prefabs.Node("TestSpawner", null, new Vector3(5, 8, 0));
		spawner.With<TestSpawner>("transforms", new[] { Prefabs.Node("Spawn A", spawner).transform, Prefabs.Node("Spawn B", spawner, new Vector3(1, 0, 0)).transform },
			"speher", Prefabs.Weight, "spawnInterval", 2f, "destroyAfter", 3f);
	}
}
