using UnityEngine;

/// <summary>
/// The Game level and its Tutorial variant, built the way the shipped scene holds them: the Scripts
/// object (GameSettings, Gameplay, WaveController, Adverts, BuyBtn, Lighting, PathSystem), the main
/// camera following the player, the HUD (GameHud), the player spawn (Instantiate makes the player),
/// two rooms joined by a door to buy, barricaded windows with their enemy spawners and spawn areas,
/// path nodes, wall guns, the gun box and its places, lights. It expects the splash scene's kept
/// objects (ConstantObj, InAppPurchases, NagScreen, the OpenFeint object).
/// Layout (world units, floor at y 0, characters at y 1): the lobby spans x -20..20, z -20..20 with
/// the player starting at its centre; the hall spans x -20..20, z 20..50 behind the door at z 20.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		BuildLevel(false);
	}

	public static void BuildTutorial()
	{
		BuildLevel(true);
	}

	static void BuildLevel(bool a_tutorial)
	{
		GamePrefabs prefabs = GamePrefabs.Get();

		// Found by name and by tag
		GameObject scripts = SceneParts.Tagged("Scripts", "Scripts");
		scripts.AddComponent<GameSettings>();
		scripts.AddComponent<CursorActive>();
		scripts.AddComponent<Gameplay>();
		WaveController waves = scripts.AddComponent<WaveController>();
		waves.m_enemies = prefabs.m_enemies;
		waves.m_audioWaveStart = GamePrefabs.Sound(scripts, "SFX_WaveStart", 2.0f, false);
		waves.m_audioWaveOver = GamePrefabs.Sound(scripts, "SFX_WaveOver", 2.0f, false);
		waves.m_SFXRandomZombieMoan = GamePrefabs.MultiSound(scripts, "SFX_ZombieMoans", 3, 2.0f);
		scripts.AddComponent<Adverts>().m_advertUpsellAds = new Texture2D[] { new Texture2D(256, 128), new Texture2D(256, 128) };
		BuyBtn buy = scripts.AddComponent<BuyBtn>();
		buy.m_audioPurchased = GamePrefabs.Sound(scripts, "SFX_Purchased", 1.0f, false);
		buy.m_audioNotEnoughCash = GamePrefabs.Sound(scripts, "SFX_NotEnoughCash", 1.0f, false);
		Lighting lighting = scripts.AddComponent<Lighting>();
		scripts.AddComponent<PathSystem>();

		// The screen turns with the phone, landscape only (not on PC)
		GameObject orientation = SceneParts.Obj("iPhoneSettings", null, Vector3.zero);
		orientation.AddComponent<iPhoneGameSettings>();
		orientation.AddComponent<MobileControl>();

		GameObject mainCamera = SceneParts.Tagged("Main Camera", "MainCamera");
		// Straight down, 20 behind the player (PlayerCamera's offset) and high enough that the player
		// shows 210 pixels above the screen centre, the point PCControls aims the mouse from
		mainCamera.transform.position = new Vector3(0, 89, -20);
		mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera camera = mainCamera.AddComponent<Camera>();
		camera.fieldOfView = 45;
		camera.cullingMask = ~(1 << GamePrefabs.LayerGui);
		mainCamera.AddComponent<PlayerCamera>().m_pfxDust = prefabs.m_dust;

		GameHud.Build(scripts, mainCamera, a_tutorial);

		// The player is made here by Instantiate.Awake, inside the lobby's spawn area
		GameObject spawn = SceneParts.Obj("PlayerSpawn", null, new Vector3(0, 1, 0));
		spawn.AddComponent<Instantiate>().craft = prefabs.m_player;

		BuildLighting(lighting);
		BuildWalls();
		BuildSpawning(prefabs, waves);
		BuildPathNodes();
		BuildBuyPoints(prefabs);

		// Warms up the effects in memory on the first frame (below the level)
		GameObject lim = SceneParts.Obj("LIMController", null, new Vector3(0, -100, 0));
		lim.AddComponent<LIMController>().m_ObjectsToLoadInMemory = new GameObject[] { prefabs.m_bloodSpray, prefabs.m_sparks };

		if (a_tutorial)
		{
			BuildTutorialTriggers();
		}
	}

	// Walls (layer 19, with a layer-9 sight blocker inside) leaving gaps for the windows and the door
	static void BuildWalls()
	{
		// Lobby: windows west (z 0), east (z -10) and south (x 0); the door north (x 0)
		MakeWall("Lobby_WestWall1", -20, -11, 1, 18);
		MakeWall("Lobby_WestWall2", -20, 11, 1, 18);
		MakeWall("Lobby_EastWall1", 20, -16, 1, 8);
		MakeWall("Lobby_EastWall2", 20, 6, 1, 28);
		MakeWall("Lobby_SouthWall1", -11, -20, 18, 1);
		MakeWall("Lobby_SouthWall2", 11, -20, 18, 1);
		MakeWall("Lobby_NorthWall1", -11.5f, 20, 17, 1);
		MakeWall("Lobby_NorthWall2", 11.5f, 20, 17, 1);
		// The counter, with a gap in line with the door
		MakeWall("Lobby_Counter1", -3.75f, 8, 4.5f, 1);
		MakeWall("Lobby_Counter2", 3.75f, 8, 4.5f, 1);
		// Hall: windows west (z 35) and east (z 45)
		MakeWall("Hall_WestWall1", -20, 26.5f, 1, 13);
		MakeWall("Hall_WestWall2", -20, 43.5f, 1, 13);
		MakeWall("Hall_EastWall1", 20, 31.5f, 1, 23);
		MakeWall("Hall_EastWall2", 20, 48.5f, 1, 3);
		MakeWall("Hall_NorthWall", 0, 50, 40, 1);
	}

	static GameObject MakeWall(string a_name, float a_x, float a_z, float a_sizeX, float a_sizeZ)
	{
		GameObject wall = SceneParts.Sprite(a_name, null, new Vector3(a_x, 2, a_z));
		wall.layer = GamePrefabs.LayerWall;
		Vector3 size = new Vector3(a_sizeX, 4, a_sizeZ);
		GamePrefabs.Box(wall, size, false);
		GameObject sight = SceneParts.Obj("SightBlocker", wall, wall.transform.position);
		sight.layer = GamePrefabs.LayerSight;
		GamePrefabs.Box(sight, size, false);
		return wall;
	}

	// One spawner outside each window, its barricade as child 0, its spawn node inside; the spawn
	// areas switch on the spawners of the room the player stands in
	static void BuildSpawning(GamePrefabs a_prefabs, WaveController a_waves)
	{
		GameObject lobbyWest = Spawner(a_prefabs, "Lobby_West", new Vector3(-20, 1, 0), 90);
		GameObject lobbyEast = Spawner(a_prefabs, "Lobby_East", new Vector3(20, 1, -10), -90);
		GameObject lobbySouth = Spawner(a_prefabs, "Lobby_South", new Vector3(0, 1, -20), 0);
		GameObject hallWest = Spawner(a_prefabs, "Hall_West", new Vector3(-20, 1, 35), 90);
		GameObject hallEast = Spawner(a_prefabs, "Hall_East", new Vector3(20, 1, 45), -90);

		// Anti-stuck points (used when more than 75 units from the player): the other room's outside
		GameObject lobby = SpawnArea("EnemySpawnGroup_Lobby", new Vector3(0, 1, 0), new Vector3(40, 4, 40),
			new GameObject[] { lobbyWest, lobbyEast, lobbySouth },
			new GameObject[] { RepositionPoint(hallWest), RepositionPoint(hallEast) });
		GameObject hall = SpawnArea("EnemySpawnGroup_Hall", new Vector3(0, 1, 35), new Vector3(40, 4, 30),
			new GameObject[] { hallWest, hallEast },
			new GameObject[] { RepositionPoint(lobbySouth), RepositionPoint(lobbyWest) });
		a_waves.m_enemySpawnGroupTriggers = new GameObject[] { lobby, hall };
	}

	static GameObject Spawner(GamePrefabs a_prefabs, string a_name, Vector3 a_window, float a_yaw)
	{
		Quaternion rotation = Quaternion.Euler(0, a_yaw, 0);
		Vector3 inwards = rotation * Vector3.forward;
		GameObject spawner = SceneParts.Sprite("EnemySpawnTrigger_" + a_name, null, a_window - inwards * 5);
		spawner.transform.rotation = rotation;
		GameObject barricade = (GameObject)Object.Instantiate(a_prefabs.m_barricade, a_window, rotation);
		barricade.transform.parent = spawner.transform;
		GameObject node = SceneParts.Obj("SpawnNode_" + a_name, null, a_window + inwards * 4);
		node.AddComponent<PathNodeSpawn>();
		EnemySpawnTrigger trigger = spawner.AddComponent<EnemySpawnTrigger>();
		trigger.m_spawnTimeMax = 3.0f;
		trigger.m_pathNodeSpawn = node;
		return spawner;
	}

	static GameObject RepositionPoint(GameObject a_spawner)
	{
		return SceneParts.Obj("RepositionPoint_" + a_spawner.name, null, a_spawner.transform.position);
	}

	static GameObject SpawnArea(string a_name, Vector3 a_centre, Vector3 a_size, GameObject[] a_spawners, GameObject[] a_reposition)
	{
		GameObject area = SceneParts.Obj(a_name, null, a_centre);
		GamePrefabs.Box(area, a_size, true);
		EnemySpawnGroupTrigger group = area.AddComponent<EnemySpawnGroupTrigger>();
		group.m_spawnPoints = a_spawners;
		group.m_enemyRepositionPoints = a_reposition;
		return group.gameObject;
	}

	// Waypoints for enemies that cannot see the player: the lobby's corners and the ends of the
	// counter, the doorway, the hall
	static void BuildPathNodes()
	{
		float[] nodes = { -15, -15, 15, -15, -15, 15, 15, 15, -9, 11, 9, 11, 0, 17, 0, 23, -15, 27, 15, 27, 0, 35, -15, 46, 15, 46 };
		for (int i = 0; i < nodes.Length; i += 2)
		{
			SceneParts.Obj("PathNode" + (i / 2), null, new Vector3(nodes[i], 1, nodes[i + 1])).AddComponent<PathNode>();
		}
	}

	// Wall guns, the door to the hall, the gun box places
	static void BuildBuyPoints(GamePrefabs a_prefabs)
	{
		WallGun("WallGun_Uzi", 1, 500, 250, string.Empty, new Vector3(19, 1, 6), -90);
		WallGun("WallGun_Shotgun", 9, 1000, 500, "unlockshotgun", new Vector3(-19, 1, 10), 90);
		WallGun("WallGun_ProximityMines", 12, 750, 375, string.Empty, new Vector3(-10, 1, -19), 0);
		WallGun("WallGun_Chainsaw", 10, 1000, 500, string.Empty, new Vector3(10, 1, -19), 0);
		WallGun("WallGun_Magnum", 4, 750, 375, string.Empty, new Vector3(-19, 1, 26), 90);
		WallGun("WallGun_ChemicalBombs", 13, 750, 375, string.Empty, new Vector3(19, 1, 30), -90);
		WallGun("WallGun_RocketLauncher", 3, 2500, 1250, "unlockrocket", new Vector3(0, 1, 49), 180);

		// The door: two leaves (child 0 and 1, tagged for the buy button) and the wall it removes
		GameObject blocker = MakeWall("DoorBlocker", 0, 20, 6, 1);
		blocker.AddComponent<Wall>().m_render = false;
		GameObject doorObj = SceneParts.Obj("Door_LobbyHall", null, new Vector3(0, 0, 20));
		DoorLeaf(doorObj, "LeafLeft", -1.5f);
		DoorLeaf(doorObj, "LeafRight", 1.5f);
		Door door = doorObj.AddComponent<Door>();
		door.m_cost = 750;
		door.m_collision = new GameObject[] { blocker };

		GameObject boxController = SceneParts.Tagged("GunBoxController", "GunBoxController");
		GunBoxController controller = boxController.AddComponent<GunBoxController>();
		controller.m_gunBox = a_prefabs.m_gunBox;
		controller.m_veryFirstSpawnPos = GunBoxPlace("GunBoxPos_Lobby", new Vector3(-12, 1, 18), 180);
		GunBoxPlace("GunBoxPos_Hall", new Vector3(12, 1, 48), 180);
	}

	static void WallGun(string a_name, int a_weapon, int a_cost, int a_ammoCost, string a_code, Vector3 a_pos, float a_yaw)
	{
		GameObject obj = SceneParts.Obj(a_name, null, a_pos);
		obj.tag = "BuyGun";
		obj.transform.rotation = Quaternion.Euler(0, a_yaw, 0);
		GamePrefabs.Box(obj, new Vector3(3, 3, 1.5f), true);
		GameObject gun = GamePrefabs.Mesh(obj, "Gun", new Vector3(0, 1, 0));
		gun.AddComponent<GunWall>();
		GameObject outline = GamePrefabs.Mesh(obj, "Outline", new Vector3(0, 1, 0));
		outline.AddComponent<GunWall>();
		BuyGun buyGun = obj.AddComponent<BuyGun>();
		buyGun.m_weaponNum = a_weapon;
		buyGun.m_cost = a_cost;
		buyGun.m_costForAmmo = a_ammoCost;
		buyGun.m_purchaseCode = a_code;
	}

	static void DoorLeaf(GameObject a_door, string a_name, float a_x)
	{
		GameObject leaf = GamePrefabs.Mesh(a_door, a_name, new Vector3(a_x, 2, 0));
		leaf.tag = "Door";
		GamePrefabs.Box(leaf, new Vector3(3, 4, 0.5f), false);
		Rigidbody rigidbody = leaf.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		leaf.AddComponent<HingeJoint>();
	}

	static GameObject GunBoxPlace(string a_name, Vector3 a_pos, float a_yaw)
	{
		GameObject place = SceneParts.Obj(a_name, null, a_pos);
		place.transform.rotation = Quaternion.Euler(0, a_yaw, 0);
		Material on = new Material();
		Material off = new Material();
		GameObject[] bulbs = new GameObject[2];
		for (int i = 0; i < bulbs.Length; i++)
		{
			bulbs[i] = GamePrefabs.Mesh(place, "Bulb" + (i + 1), new Vector3(i * 3 - 1.5f, 3, 0));
			LightBulb bulb = bulbs[i].AddComponent<LightBulb>();
			bulb.m_materialOn = on;
			bulb.m_materialOff = off;
			bulb.m_lightObject = new GameObject[] { bulbs[i] };
		}
		place.AddComponent<GunBoxRandomPos>().m_lightBlubs = bulbs;
		return place;
	}

	// Light maps, lamps, a TV, sparks, the flicker zones (the hall, the lobby's north end behind the
	// counter) and a barrel that sparks when shot
	static void BuildLighting(Lighting a_lighting)
	{
		LightmapSettings.lightmaps = new LightmapData[] { new LightmapData(), new LightmapData() };
		a_lighting.m_lightmapLightsOn = new Texture2D(256, 256);
		a_lighting.m_lightmapLightsOn.name = "LightsOn";
		a_lighting.m_lightmapLightsOff = new Texture2D(256, 256);
		a_lighting.m_lightmapLightsOff.name = "LightsOff";
		a_lighting.m_lightmapDeath = new Texture2D(256, 256);
		a_lighting.m_lightmapDeath.name = "Death";
		a_lighting.m_lightmapWallsLightsOn = new Texture2D(256, 256);
		a_lighting.m_lightmapWallsLightsOff = new Texture2D(256, 256);
		a_lighting.m_lightmapWallsDeath = new Texture2D(256, 256);
		a_lighting.m_lightmapLightsOnColor = new Color(0.5f, 0.5f, 0.5f, 1);
		a_lighting.m_lightmapLightsOffColor = new Color(0.1f, 0.1f, 0.15f, 1);
		a_lighting.m_lightmapDeathColor = new Color(0.5f, 0.1f, 0.1f, 1);
		a_lighting.m_lightsFlickerAudio = GamePrefabs.MultiSound(a_lighting.gameObject, "SFX_LightsFlicker", 2, 0.5f);

		GamePrefabs prefabs = GamePrefabs.Get();
		float[] lamps = { -10, -10, 10, 10, -10, 30, 10, 42 };
		for (int i = 0; i < lamps.Length; i += 2)
		{
			GameObject lamp = SceneParts.Sprite("Lamp" + (i / 2), null, new Vector3(lamps[i], 5, lamps[i + 1]));
			LightObject lightObject = lamp.AddComponent<LightObject>();
			lightObject.m_pfxSparks = prefabs.m_sparks;
			lightObject.m_light = SceneParts.Obj("Light", lamp, lamp.transform.position);
			lightObject.m_light.AddComponent<Light>();
		}
		SceneParts.Sprite("TV", null, new Vector3(15, 1.5f, 15)).AddComponent<TVFadeObject>().m_pfxSparks = prefabs.m_sparks;
		GameObject sparks = (GameObject)Object.Instantiate(prefabs.m_sparks, new Vector3(0, 5, 40), Quaternion.identity);
		sparks.AddComponent<LightPFXObject>();
		GameObject flicker = SceneParts.Obj("LightFlickerZone", null, new Vector3(0, 1, 40));
		GamePrefabs.Box(flicker, new Vector3(20, 4, 10), true);
		flicker.AddComponent<LightFlickerObject>();
		GameObject lobbyFlicker = SceneParts.Obj("LightFlickerZone_Lobby", null, new Vector3(0, 1, 15));
		GamePrefabs.Box(lobbyFlicker, new Vector3(38, 4, 10), true);
		lobbyFlicker.AddComponent<LightFlickerObject>();

		GameObject barrel = SceneParts.Sprite("Barrel", null, new Vector3(-15, 1, -12));
		barrel.tag = "PFXCollider";
		GamePrefabs.Box(barrel, new Vector3(1.5f, 2, 1.5f), true);
		barrel.AddComponent<PFXCollider>().m_pfxSpawnObject = GamePrefabs.Pfx("PFX_BarrelSparks", 0.5f, 0.5f);
	}

	// Tutorial pages opened by the player walking in: "init" on the first steps (a ring round the
	// start), "weapon" at the uzi, "shotgun" at the shotgun, "door" at the door, "random" at the
	// gun box; pointers over the uzi and the gun box go with their page
	static void BuildTutorialTriggers()
	{
		GameObject[] ring = new GameObject[]
		{
			TutorialTrigger("init", new Vector3(0, 1, 4), new Vector3(9, 4, 1)),
			TutorialTrigger("init", new Vector3(0, 1, -4), new Vector3(9, 4, 1)),
			TutorialTrigger("init", new Vector3(4, 1, 0), new Vector3(1, 4, 9)),
			TutorialTrigger("init", new Vector3(-4, 1, 0), new Vector3(1, 4, 9)),
		};
		foreach (GameObject trigger in ring)
		{
			trigger.GetComponent<TutorialCollider>().m_killObjectsOnDestroy = System.Array.FindAll(ring, t_other => t_other != trigger);
		}
		TutorialTrigger("weapon", new Vector3(16, 1, 6), new Vector3(4, 4, 6)).GetComponent<TutorialCollider>().m_killObjectsOnDestroy =
			new GameObject[] { Indicator(new Vector3(19, 4, 6)) };
		TutorialTrigger("shotgun", new Vector3(-16, 1, 10), new Vector3(4, 4, 6));
		TutorialTrigger("door", new Vector3(0, 1, 16), new Vector3(8, 4, 3));
		TutorialTrigger("random", new Vector3(-12, 1, 15), new Vector3(6, 4, 4)).GetComponent<TutorialCollider>().m_killObjectsOnDestroy =
			new GameObject[] { Indicator(new Vector3(-12, 4, 18)) };
	}

	static GameObject TutorialTrigger(string a_status, Vector3 a_pos, Vector3 a_size)
	{
		GameObject obj = SceneParts.Obj("TutorialCollider_" + a_status, null, a_pos);
		GamePrefabs.Box(obj, a_size, true);
		TutorialCollider trigger = obj.AddComponent<TutorialCollider>();
		trigger.m_target = "Player";
		trigger.m_status = a_status;
		trigger.m_killObjectsOnDestroy = new GameObject[0];
		return obj;
	}

	static GameObject Indicator(Vector3 a_pos)
	{
		GameObject arrow = SceneParts.Sprite("TutorialIndicator", null, a_pos);
		arrow.AddComponent<TutorialIndicator>();
		return arrow;
	}
}
