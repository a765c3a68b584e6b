using UnityEngine;

/// <summary>
/// The prefab assets of the Game and Tutorial levels, made with EngineHost.CreatePrefab and filled
/// the way the prefab assets hold them: the player ("craft"), the weapons in Player.m_guns order,
/// their projectiles and drop items, the enemies with their death models, the barricades, the gun
/// box, the power-ups, effects, decals and one-shot sounds. Like assets they are made once and kept
/// (Gun.Fire writes into its projectile prefab) until the host resets. Models and textures are blank
/// placeholders; clip lengths are made up.
/// </summary>
internal sealed class GamePrefabs
{
	// Weapon indices (the order of Player.m_guns, which the scripts' special cases follow):
	// 0 pistol, 1 uzi, 2 minigun (wind-up sound), 3 rocket launcher (explode), 4 magnum, 5 laser
	// (burn), 6 flame thrower, 7 crossbow, 8 railgun (hits two), 9 shotgun (headless), 10 chainsaw
	// (Melee, cut in half), 11 freeze ray, 12 proximity mine and 13 chemical bomb (Drop).
	public const int WeaponCount = 14;

	// Layers the scripts test: 8 gun and melee hits (enemies, and geometry that stops a shot),
	// 9 sight blockers, 19 walls (enemy pathing, projectiles, laser), 12 the HUD.
	public const int LayerEnemy = 8;
	public const int LayerSight = 9;
	public const int LayerWall = 19;
	public const int LayerGui = 12;

	static GamePrefabs s_prefabs;

	public GameObject m_player;
	public GameObject[] m_guns = new GameObject[WeaponCount];
	public Texture2D[] m_gunIcons = new Texture2D[WeaponCount];
	public GameObject[] m_enemies;
	public GameObject m_barricade;
	public GameObject m_barricadeBroken;
	public GameObject m_gunBox;
	public GameObject[] m_dropObjects;
	public GameObject m_dust;
	public GameObject m_sparks;
	public GameObject m_bloodSpray;

	static GamePrefabs()
	{
		EngineHost.Resetting += () => { s_prefabs = null; };
	}

	public static GamePrefabs Get()
	{
		if (s_prefabs == null || !s_prefabs.m_player)
		{
			s_prefabs = new GamePrefabs();
		}
		return s_prefabs;
	}

	GamePrefabs()
	{
		m_dust = Pfx("PFX_Dust", 10.0f, 2.0f);
		m_sparks = PfxPool("PFX_Sparks");
		m_bloodSpray = Pfx("PFX_BloodSpray", 0.3f, 0.5f);
		BuildWeapons();
		BuildPlayer();
		m_enemies = new GameObject[] { MakeEnemy("Zombie", 3.0f, 10.0f, 3.0f), MakeEnemy("ZombieRunner", 2.0f, 8.0f, 4.0f) };
		BuildBarricades();
		BuildGunBox();
		m_dropObjects = new GameObject[] { PowerUp("PowerUp_BulletTime", 1), PowerUp("PowerUp_MaxAmmo", 2), PowerUp("PowerUp_InstantKill", 3) };
	}

	// ---- the player ----

	void BuildPlayer()
	{
		GameObject player = EngineHost.CreatePrefab("Player");
		player.tag = "Player";
		CapsuleCollider body = player.AddComponent<CapsuleCollider>();
		body.radius = 0.6f;
		body.height = 2.0f;
		Rigidbody rigidbody = player.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		// The laser sight, drawn from the held gun's child 0
		player.AddComponent<LineRenderer>();
		player.AddComponent<AudioSource>();
		player.AddComponent<NetworkView>();
		PCControls pcControls = player.AddComponent<PCControls>();
		pcControls.m_showCursor = true;
		pcControls.cursorImage = new Texture2D(32, 32);

		// Child 0: the model with the movement clips ("sh" two-handed, "dh" one-handed)
		GameObject model = Child(player, "Model", Vector3.zero);
		Animation animation = model.AddComponent<Animation>();
		foreach (string prefix in new string[] { "sh", "dh" })
		{
			foreach (string move in new string[] { "left", "right", "foward", "back", "idle" })
			{
				animation.AddClip(prefix + move, 1.0f, WrapMode.Loop);
			}
		}
		animation.AddClip("walk", 1.0f, WrapMode.Loop);
		animation.AddClip("backwards", 1.0f, WrapMode.Loop);
		animation.AddClip("death", 2.0f, WrapMode.ClampForever);
		GameObject skin = Mesh(model, "Skin", Vector3.zero);

		GameObject attachment = Child(player, "GunAttachmentPoint", new Vector3(0.35f, 0.3f, 0.6f));

		// Auto aim: enemies inside with a clear layer-9 line are locked
		GameObject targetLock = Child(player, "TargetLock", Vector3.zero);
		Sphere(targetLock, 25.0f, true);
		targetLock.AddComponent<PlayerTargetLock>().m_parent = player;

		// Barricades to repair, doors, wall guns and the gun box to buy
		GameObject repairRadius = Child(player, "RepairRadius", Vector3.zero);
		Sphere(repairRadius, 3.0f, true);
		EntryPointRepairRadius repair = repairRadius.AddComponent<EntryPointRepairRadius>();
		repair.m_parent = player;
		repair.m_reviveBar = new Texture2D(100, 3);
		repair.m_reviveBarOverlay = new Texture2D(100, 3);

		GameObject shadow = Mesh(player, "Shadow", new Vector3(0, -0.95f, 0));

		Player script = player.AddComponent<Player>();
		script.m_model = model;
		script.m_modelSkin = skin;
		script.m_materialHigh = new Material();
		script.m_materialMedium = new Material();
		script.m_materialLow = new Material();
		// Units per second; sprinting raises the cap to m_sprintSpeed (20)
		script.m_speedMax = 12.0f;
		script.m_speedMaxStore = 12.0f;
		script.m_guns = m_guns;
		script.m_gunIcons = m_gunIcons;
		script.m_gunAttachmentPoint = attachment;
		script.m_entryPointObject = repairRadius;
		script.m_shadow = shadow;
		script.m_hitIndicatorDisplay = new Texture2D(64, 64);
		script.m_hitIndicatorDisplay.name = "HitIndicator";
		script.m_GUIHealthRect = new Rect(0, 0, 256, 32);
		script.m_audioDeath = new AudioClip("PlayerDeath", 2.0f);
		script.m_audioDeathZombiesEating = SoundPrefab("SFX_ZombiesEating", 4.0f);
		m_player = player;
	}

	// ---- weapons ----

	void BuildWeapons()
	{
		GameObject shot = SoundPrefab("SFX_GunShot", 0.3f);
		GameObject muzzleFlash = EngineHost.CreatePrefab("PFX_MuzzleFlash");
		muzzleFlash.AddComponent<MeshRenderer>();
		muzzleFlash.transform.localScale = new Vector3(2.0f, 1.0f, 2.0f);
		muzzleFlash.AddComponent<PFXObjectOneShot>();
		GameObject flashLight = EngineHost.CreatePrefab("MuzzleFlashLight");
		flashLight.AddComponent<Light>();
		flashLight.AddComponent<MuzzleFlashLight>();
		GameObject floorLight = EngineHost.CreatePrefab("MuzzleFlashFloorLight");
		floorLight.AddComponent<MeshRenderer>();
		floorLight.AddComponent<MuzzleFlashLight>();
		GameObject shells = EngineHost.CreatePrefab("PFX_Shells");
		ParticleEmitter shellsEmitter = shells.AddComponent<ParticleEmitter>();
		shellsEmitter.minEnergy = 0.5f;
		shellsEmitter.maxEnergy = 0.5f;
		GameObject hit = Pfx("PFX_HitEnvironment", 0.2f, 0.3f);

		// index, name, projectile (damage, clip, reserve, reload, hit kind), fire rate, fire delay, laser
		MakeGun(0, "Pistol", Bullet<Bullet>("Bullet_Pistol", 1.0f, 12, -1, 1.5f, "normal", hit), 0.9f, 0.1f, true, shot, muzzleFlash, flashLight, floorLight, shells);
		MakeGun(1, "Uzi", Bullet<Bullet>("Bullet_Uzi", 1.0f, 30, 180, 2.0f, "normal", hit), 0.25f, 0.0f, false, shot, muzzleFlash, flashLight, floorLight, shells);
		GameObject minigun = MakeGun(2, "Minigun", Bullet<Bullet>("Bullet_Minigun", 1.0f, 100, 300, 3.0f, "normal", hit), 0.15f, 0.0f, false, shot, muzzleFlash, flashLight, floorLight, null);
		minigun.GetComponent<Gun>().m_soundEffectBeforeFiring = SoundPrefab("SFX_MinigunWindUp", 0.4f);

		Rocket rocket = Bullet<Rocket>("Rocket", 12.0f, 1, 10, 2.5f, "splash", hit);
		rocket.m_pfxSmoke = Pfx("PFX_RocketSmoke", 1.5f, 0.5f);
		rocket.m_killRadius = MakeKillRadius("KillRadius_Rocket", 6.0f, 12.0f);
		MakeGun(3, "RocketLauncher", rocket, 2.0f, 0.2f, false, SoundPrefab("SFX_Rocket", 1.0f), null, flashLight, floorLight, null);

		MakeGun(4, "Magnum", Bullet<Bullet>("Bullet_Magnum", 3.0f, 6, 36, 2.0f, "normal", hit), 1.2f, 0.1f, true, shot, muzzleFlash, flashLight, floorLight, shells);
		MakeGun(5, "LaserGun", Bullet<Bullet>("Bullet_Laser", 2.0f, 20, 100, 2.0f, "lazer", hit), 0.5f, 0.1f, true, shot, null, flashLight, null, null);
		GameObject flames = MakeGun(6, "FlameThrower", Bullet<Bullet>("Bullet_Flames", 0.5f, 100, 200, 2.5f, "flames", null), 0.1f, 0.0f, false, shot, muzzleFlash, flashLight, floorLight, null);
		flames.GetComponent<Gun>().m_pfxMuzzleFlashForward = true;
		MakeGun(7, "Crossbow", Bullet<Bullet>("Bolt", 4.0f, 1, 20, 1.5f, "normal", hit), 1.5f, 0.2f, true, shot, null, null, null, null);
		MakeGun(8, "Railgun", Bullet<Bullet>("Bullet_Rail", 6.0f, 4, 24, 2.5f, "normal", hit), 1.5f, 0.2f, true, shot, muzzleFlash, flashLight, floorLight, null);

		Shotgun shotgun = Bullet<Shotgun>("Bullet_Shotgun", 2.0f, 8, 40, 2.5f, "normal", hit);
		shotgun.m_killRadius = MakeKillRadius("KillRadius_Shotgun", 3.0f, 6.0f);
		MakeGun(9, "Shotgun", shotgun, 1.0f, 0.1f, false, shot, muzzleFlash, flashLight, floorLight, shells);

		GameObject chainsaw = EngineHost.CreatePrefab("Chainsaw");
		Mesh(chainsaw, "Blade", new Vector3(0, 0, 0.8f));
		Melee melee = chainsaw.AddComponent<Melee>();
		melee.m_fireDelay = 0.0f;
		melee.m_reach = 6.0f;
		melee.m_damage = 2.0f;
		m_guns[10] = chainsaw;

		MakeGun(11, "FreezeRay", Bullet<Bullet>("Bullet_Freeze", 0.5f, 50, 150, 2.0f, "freeze", null), 0.2f, 0.0f, true, shot, null, flashLight, null, null);

		m_guns[12] = DropWeapon("ProximityMines", MakeDropItem("ProximityMine", 30.0f, 4.0f, -1.0f, 0.6f, true));
		m_guns[13] = DropWeapon("ChemicalBombs", MakeDropItem("ChemicalBomb", 4.0f, 5.0f, 3.0f, 6.0f, false));

		for (int i = 0; i < WeaponCount; i++)
		{
			m_gunIcons[i] = new Texture2D(128, 64);
			m_gunIcons[i].name = "Icon_" + m_guns[i].name;
		}
	}

	GameObject MakeGun(int a_index, string a_name, Projectile a_projectile, float a_fireRateMax, float a_fireDelay, bool a_laser,
		GameObject a_shot, GameObject a_muzzleFlash, GameObject a_light, GameObject a_floorLight, GameObject a_shells)
	{
		GameObject gun = EngineHost.CreatePrefab(a_name);
		// Child 0 is where the laser starts; it is also the muzzle
		GameObject firePos = Child(gun, "FirePos", new Vector3(0, 0, 1.0f));
		Mesh(gun, "Model", Vector3.zero);
		Gun script = gun.AddComponent<Gun>();
		script.m_projectile = a_projectile.gameObject;
		script.m_projectileClip = a_projectile.m_clip;
		script.m_projectileAmmo = a_projectile.m_ammo;
		script.m_fireFromPos = firePos;
		script.m_fireRateMax = a_fireRateMax;
		script.m_fireDelay = a_fireDelay;
		script.m_requiresLaserSight = a_laser;
		script.m_bulletSpeed = 0.4f;
		script.m_soundEffectFire = a_shot;
		script.m_audioReload = Sound(gun, "ReloadSound", 1.0f, false);
		script.m_pfxMuzzleFlash = a_muzzleFlash;
		script.m_muzzleFlashLight = a_light;
		script.m_muzzleFlashFloorLight = a_floorLight;
		script.m_pfxShells = a_shells;
		m_guns[a_index] = gun;
		return gun;
	}

	// A projectile prefab: a small trigger with no rigidbody, so the kill radius a rocket or shotgun
	// shell parents to itself reports to KillRadius only (the guns' clip, reserve and reload come
	// from the projectile)
	static T Bullet<T>(string a_name, float a_damage, int a_clip, int a_ammo, float a_reload, string a_hitStatus, GameObject a_hitPfx) where T : Projectile
	{
		GameObject bullet = EngineHost.CreatePrefab(a_name);
		bullet.AddComponent<MeshRenderer>();
		Sphere(bullet, 0.3f, true);
		T projectile = bullet.AddComponent<T>();
		projectile.m_damage = a_damage;
		projectile.m_clip = a_clip;
		projectile.m_ammo = a_ammo;
		projectile.m_reloadRate = a_reload;
		projectile.m_hitStatus = a_hitStatus;
		projectile.m_pfxHitEnvironment = a_hitPfx;
		return projectile;
	}

	static GameObject MakeKillRadius(string a_name, float a_radius, float a_damage)
	{
		GameObject radius = EngineHost.CreatePrefab(a_name);
		Sphere(radius, a_radius, true);
		radius.AddComponent<KillRadius>().m_damage = a_damage;
		return radius;
	}

	static GameObject DropWeapon(string a_name, GameObject a_item)
	{
		GameObject weapon = EngineHost.CreatePrefab(a_name);
		Mesh(weapon, "Model", Vector3.zero);
		Drop drop = weapon.AddComponent<Drop>();
		drop.m_dropItem = a_item;
		return weapon;
	}

	// A mine or bomb: its radius trigger and rigidbody are added by DropItem when it is placed
	GameObject MakeDropItem(string a_name, float a_damage, float a_radius, float a_countDown, float a_exhausted, bool a_proximity)
	{
		GameObject item = EngineHost.CreatePrefab(a_name);
		item.AddComponent<MeshRenderer>();
		GameObject radiusVisual = Mesh(item, "RadiusVisual", Vector3.zero);
		radiusVisual.transform.localScale = new Vector3(a_radius * 2, 0.1f, a_radius * 2);
		GameObject model = Child(item, "Model", Vector3.zero);
		Animation animation = model.AddComponent<Animation>();
		animation.AddClip("idle", 1.0f, WrapMode.Loop);
		animation.AddClip("attack", 0.5f, WrapMode.Loop);
		GameObject pfxPos = Child(item, "PFXPos", new Vector3(0, 0.5f, 0));

		DropItem script = item.AddComponent<DropItem>();
		script.m_damageAmount = a_damage;
		script.m_radiusSize = a_radius;
		script.m_radiusVisual = radiusVisual;
		script.m_proximityActiveMaterial = new Material();
		script.m_animation = model;
		script.m_countDownToExplodeMax = a_countDown;
		script.m_exhaustedTimerMax = a_exhausted;
		script.m_explodeOnProximityCollision = a_proximity;
		script.m_pfxIdle = Pfx(a_name + "_PFXIdle", 1.0f, 0.5f);
		script.m_pfxAttacking1 = Pfx(a_name + "_PFXAttacking1", 1.0f, 0.5f);
		script.m_pfxAttacking2 = Pfx(a_name + "_PFXAttacking2", 1.0f, 0.5f);
		script.m_pfxOnTouch = Pfx(a_name + "_PFXExplode", 1.0f, 0.5f);
		script.m_pfxIdlePosition = pfxPos;
		script.m_pfxAttacking1Position = pfxPos;
		script.m_pfxAttacking2Position = pfxPos;
		script.m_pfxOnTouchPosition = pfxPos;
		// Sounds are cloned into each item, so they are plain sources (no self-destroy)
		script.m_soundEffectDrop = SourcePrefab(a_name + "_SFXDrop", 0.5f, false);
		script.m_soundEffectIdle = SourcePrefab(a_name + "_SFXIdle", 1.0f, true);
		script.m_soundEffectInRadius = SourcePrefab(a_name + "_SFXBeep", 0.5f, true);
		script.m_soundEffectAttacking = SourcePrefab(a_name + "_SFXAttack", 2.0f, !a_proximity);
		return item;
	}

	// ---- enemies ----

	GameObject MakeEnemy(string a_name, float a_health, float a_damage, float a_speed)
	{
		GameObject enemy = EngineHost.CreatePrefab(a_name);
		enemy.tag = "Enemy";
		enemy.layer = LayerEnemy;
		CapsuleCollider body = enemy.AddComponent<CapsuleCollider>();
		body.radius = 0.6f;
		body.height = 2.0f;
		Rigidbody rigidbody = enemy.AddComponent<Rigidbody>();
		rigidbody.useGravity = false;
		enemy.AddComponent<AudioSource>().clip = new AudioClip(a_name + "Moan", 1.5f);

		GameObject model = Child(enemy, "Model", Vector3.zero);
		Animation animation = model.AddComponent<Animation>();
		animation.AddClip("walk", 1.0f, WrapMode.Loop);
		animation.AddClip("run", 0.8f, WrapMode.Loop);
		animation.AddClip("attack", 1.2f, WrapMode.Loop);
		animation.AddClip("death", 3.5f, WrapMode.ClampForever);
		animation.AddClip("death flame", 4.5f, WrapMode.ClampForever);
		animation.AddClip("death crossbow", 3.5f, WrapMode.ClampForever);
		GameObject renderObject = Mesh(model, "Body", Vector3.zero);
		GameObject bloodPos = Child(enemy, "BloodPos", Vector3.zero);
		GameObject boltPoint = Child(enemy, "BoltPoint", new Vector3(0, 0.5f, 0));
		GameObject shadow = Mesh(enemy, "Shadow", new Vector3(0, -0.95f, 0));
		GameObject eye1 = Child(enemy, "Eye1", new Vector3(-0.15f, 0.8f, 0.4f));
		GameObject eye2 = Child(enemy, "Eye2", new Vector3(0.15f, 0.8f, 0.4f));

		// The radii: attack the player, batter barricades, notice the player (a stub in src)
		GameObject attackRadius = Child(enemy, "EnemyAttackRadius", Vector3.zero);
		Sphere(attackRadius, 2.0f, true);
		attackRadius.AddComponent<EnemyAttackRadius>().m_parent = enemy;
		GameObject entryRadius = Child(enemy, "EntryPointAttackRadius", Vector3.zero);
		Sphere(entryRadius, 2.0f, true);
		entryRadius.AddComponent<EntryPointAttackRadius>().m_parent = enemy;
		GameObject awareness = Child(enemy, "EnemyAwarenessRadius", Vector3.zero);
		Sphere(awareness, 12.0f, true);
		awareness.AddComponent<EnemyAwarenessRadius>().m_parent = enemy;

		Enemy1 ai = enemy.AddComponent<Enemy1>();
		ai.m_health = a_health;
		ai.m_damage = a_damage;
		ai.m_speed = a_speed;
		ai.m_model = model;
		ai.m_renderObject = renderObject;
		ai.m_shadow = shadow;
		ai.m_eye1 = eye1.AddComponent<TrailRenderer>();
		ai.m_eye2 = eye2.AddComponent<TrailRenderer>();
		ai.m_bloodSplatterSpawnPos = bloodPos.transform;
		ai.m_crossbowBoltAttachPoint = boltPoint.transform;
		ai.m_bloodSplatter = Decoration("BloodPool");
		ai.m_bloodDecal = Decoration("BloodDecal");
		ai.m_bloodDecal.AddComponent<Decal>();
		ai.m_pfxBloodSpray = m_bloodSpray;
		ai.m_pfxFreezeTrail = Pfx("PFX_FreezeTrail", 5.0f, 0.5f);
		ai.m_pfxFlamesTrail = Pfx("PFX_FlamesTrail", 3.0f, 0.5f);
		ai.m_pfxFlamesLaser = Pfx("PFX_FlamesLaser", 3.0f, 0.5f);
		ai.m_burntMaterial = new Material();
		ai.m_burntFireMaterial = new Material();
		ai.m_freezeMaterial = new Material();
		ai.m_SFXHitPlayer = Sound(enemy, "SFX_HitPlayer", 0.5f, false);
		ai.m_SFXTakeDamage = MultiSound(enemy, "SFX_TakeDamage", 3, 0.4f);
		ai.m_SFXTakeDamageFreezeRay = MultiSound(enemy, "SFX_TakeDamageFreezeRay", 1, 0.6f);
		ai.m_SFXTakeDamageExplode = MultiSound(enemy, "SFX_TakeDamageExplode", 2, 0.8f);
		ai.m_SFXDie = MultiSound(enemy, "SFX_Die", 3, 1.0f);
		ai.m_SFXCrossbowHit = MultiSound(enemy, "SFX_CrossbowHit", 1, 0.3f);

		GameObject bolt = EngineHost.CreatePrefab("CrossbowBolt");
		Mesh(bolt, "Bolt", Vector3.zero);
		ai.m_crossbowBolt = bolt;

		ai.m_bodyExplode = new GameObject[] { BodyExplode(a_name + "_Gibs1"), BodyExplode(a_name + "_Gibs2") };

		GameObject headless = EngineHost.CreatePrefab(a_name + "_Headless");
		Mesh(headless, "Body", Vector3.zero);
		headless.AddComponent<Headless>().m_bloodSplatterAttachmentPoint = Child(headless, "Neck", new Vector3(0, 0.9f, 0)).transform;
		headless.AddComponent<EnemyHeadless>();
		ai.m_headlessModel = headless;

		GameObject halves = EngineHost.CreatePrefab(a_name + "_CutInHalf");
		Mesh(halves, "Legs", Vector3.zero);
		Mesh(halves, "Torso", new Vector3(0.8f, -0.6f, 0));
		EnemyCutInHalf cut = halves.AddComponent<EnemyCutInHalf>();
		cut.m_pfx1 = m_bloodSpray;
		cut.m_pfx1Pos = Child(halves, "Waist", new Vector3(0, 0, 0));
		ai.m_cutInHalfModel = halves;

		// Left behind where the enemy walks; resets its pathing when it stays in one place
		GameObject pathRadius = EngineHost.CreatePrefab("PathRadius");
		Sphere(pathRadius, 2.0f, true);
		pathRadius.AddComponent<PathRadius>();
		ai.m_pathRadius = pathRadius;

		enemy.AddComponent<PathController>();
		return enemy;
	}

	static GameObject BodyExplode(string a_name)
	{
		GameObject gibs = EngineHost.CreatePrefab(a_name);
		Mesh(gibs, "Gib1", new Vector3(0.5f, 0, 0));
		Mesh(gibs, "Gib2", new Vector3(-0.5f, 0, 0.3f));
		gibs.AddComponent<EnemyExplode>();
		return gibs;
	}

	// ---- barricades, gun box, power-ups ----

	// The intact barricade (battered by its spawner) and the smashed one (enemies come through;
	// the player repairs it back). Each spawns the other; both lie across local x.
	void BuildBarricades()
	{
		m_barricade = Barricade("Barricade", false);
		m_barricadeBroken = Barricade("BarricadeBroken", true);
		m_barricade.GetComponent<EntryPoint>().m_entranceSpawn = m_barricadeBroken;
		EntryPoint broken = m_barricadeBroken.GetComponent<EntryPoint>();
		broken.m_entranceSpawn = m_barricade;
		// FixEntrance only rebuilds when m_entrance is set
		broken.m_entrance = m_barricade;
	}

	static GameObject Barricade(string a_name, bool a_smashed)
	{
		GameObject piece = EngineHost.CreatePrefab(a_name);
		piece.tag = "EntryPoint";
		piece.AddComponent<MeshRenderer>();
		Box(piece, new Vector3(4.0f, 4.0f, 1.5f), true);
		EntryPoint entryPoint = piece.AddComponent<EntryPoint>();
		entryPoint.m_isSmashed = a_smashed;
		entryPoint.m_audioRepair = SourcePrefab("SFX_Repair", 1.0f, true);
		entryPoint.m_audioFixed = Sound(piece, "SFX_Fixed", 1.0f, false);
		entryPoint.m_audioBroken = MultiSound(piece, "SFX_Broken", 2, 1.0f);
		entryPoint.m_healthBar = new Texture2D(50, 6);
		entryPoint.m_healthBar.name = "BarricadeHealth";
		entryPoint.m_healthBarOverlay = new Texture2D(50, 6);
		entryPoint.m_fixBar = new Texture2D(50, 3);
		entryPoint.m_fixBar.name = "BarricadeRepair";
		if (!a_smashed)
		{
			// Keeps enemies out until the barricade breaks (it also blocks their sight line)
			GameObject blocker = Child(piece, "EnemyBlocker", Vector3.zero);
			blocker.layer = LayerWall;
			Box(blocker, new Vector3(4.0f, 4.0f, 0.5f), false);
			entryPoint.m_enemyFixedCollision = blocker;
		}
		return piece;
	}

	void BuildGunBox()
	{
		GameObject box = EngineHost.CreatePrefab("GunBox");
		box.tag = "GunBox";
		box.AddComponent<MeshRenderer>();
		Box(box, new Vector3(3.0f, 3.0f, 2.0f), true);
		Animation animation = box.AddComponent<Animation>();
		animation.AddClip("idle", 2.0f, WrapMode.Loop);
		animation.AddClip("open", 0.5f, WrapMode.ClampForever);
		animation.AddClip("close", 0.5f, WrapMode.ClampForever);
		GunBox gunBox = box.AddComponent<GunBox>();
		gunBox.m_cost = 950;
		gunBox.m_questionMark = Mesh(box, "QuestionMark", new Vector3(0, 2.5f, 0));
		gunBox.m_pfxFlyAway = Pfx("PFX_GunBoxFlyAway", 2.0f, 0.5f);
		gunBox.m_audioFlyAway = SourcePrefab("SFX_GunBoxFlyAway", 2.0f, false);
		m_gunBox = box;
	}

	// Dropped at height 5.5 where an enemy died: the trigger reaches down to the player
	static GameObject PowerUp(string a_name, int a_id)
	{
		GameObject powerUp = EngineHost.CreatePrefab(a_name);
		powerUp.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(1.0f, 0.27f, 0.0f, 1.0f));
		Box(powerUp, new Vector3(2.5f, 12.0f, 2.5f), true);
		ObjectDropType drop = powerUp.AddComponent<ObjectDropType>();
		drop.m_dropObjectID = a_id;
		GameObject pickup = EngineHost.CreatePrefab(a_name + "_PFXPickup");
		ParticleEmitter emitter = pickup.AddComponent<ParticleEmitter>();
		emitter.oneShot = true;
		emitter.minEnergy = emitter.maxEnergy = 0.5f;
		pickup.AddComponent<PFXOneShot>();
		drop.m_pickupPFX = pickup;
		drop.m_SFXPickup = SoundPrefab(a_name + "_SFXPickup", 0.5f);
		drop.m_audioVoiceOver = SoundPrefab(a_name + "_VoiceOver", 1.5f);
		return powerUp;
	}

	// ---- shared parts ----

	// A child at a local position (parented first, so a prefab's child never wakes)
	public static GameObject Child(GameObject a_parent, string a_name, Vector3 a_localPos)
	{
		GameObject obj = new GameObject(a_name);
		obj.transform.parent = a_parent.transform;
		obj.transform.localPosition = a_localPos;
		return obj;
	}

	// A child drawn with a blank mesh
	public static GameObject Mesh(GameObject a_parent, string a_name, Vector3 a_localPos)
	{
		GameObject obj = Child(a_parent, a_name, a_localPos);
		obj.AddComponent<MeshRenderer>();
		return obj;
	}

	public static BoxCollider Box(GameObject a_obj, Vector3 a_size, bool a_trigger)
	{
		BoxCollider box = a_obj.AddComponent<BoxCollider>();
		box.size = a_size;
		box.isTrigger = a_trigger;
		return box;
	}

	public static SphereCollider Sphere(GameObject a_obj, float a_radius, bool a_trigger)
	{
		SphereCollider sphere = a_obj.AddComponent<SphereCollider>();
		sphere.radius = a_radius;
		sphere.isTrigger = a_trigger;
		return sphere;
	}

	// A child with an audio source and its clip, played by the scripts through .audio
	public static GameObject Sound(GameObject a_parent, string a_name, float a_length, bool a_loop)
	{
		return Source(Child(a_parent, a_name, Vector3.zero), a_name, a_length, a_loop);
	}

	// A child with MultiAudio: one random clip of several per Play
	public static GameObject MultiSound(GameObject a_parent, string a_name, int a_clips, float a_length)
	{
		GameObject obj = Child(a_parent, a_name, Vector3.zero);
		obj.AddComponent<AudioSource>();
		MultiAudio multi = obj.AddComponent<MultiAudio>();
		multi.m_clips = new AudioClip[a_clips];
		for (int i = 0; i < a_clips; i++)
		{
			multi.m_clips[i] = new AudioClip(a_name + (i + 1), a_length);
		}
		return obj;
	}

	// A one-shot sound prefab: plays when made, destroys itself when the clip ends
	public static GameObject SoundPrefab(string a_name, float a_length)
	{
		GameObject obj = SourcePrefab(a_name, a_length, false);
		obj.AddComponent<SoundEffectFire>();
		return obj;
	}

	public static GameObject SourcePrefab(string a_name, float a_length, bool a_loop)
	{
		return Source(EngineHost.CreatePrefab(a_name), a_name, a_length, a_loop);
	}

	// An audio source on a_obj with its clip
	static GameObject Source(GameObject a_obj, string a_name, float a_length, bool a_loop)
	{
		AudioSource source = a_obj.AddComponent<AudioSource>();
		source.clip = new AudioClip(a_name, a_length);
		source.loop = a_loop;
		return a_obj;
	}

	// A timed particle effect: emits for a_dieTime, gone once its particles (a_energy long) are
	public static GameObject Pfx(string a_name, float a_dieTime, float a_energy)
	{
		GameObject obj = EngineHost.CreatePrefab(a_name);
		ParticleEmitter emitter = obj.AddComponent<ParticleEmitter>();
		emitter.minEnergy = a_energy;
		emitter.maxEnergy = a_energy;
		obj.AddComponent<PFXTimed>().m_dieTime = a_dieTime;
		return obj;
	}

	// A pooled burst (sparks): PFXPool switches it on, it turns itself off when the burst is over
	public static GameObject PfxPool(string a_name)
	{
		GameObject obj = EngineHost.CreatePrefab(a_name);
		ParticleEmitter emitter = obj.AddComponent<ParticleEmitter>();
		emitter.oneShot = true;
		emitter.minEnergy = 0.5f;
		emitter.maxEnergy = 0.5f;
		obj.AddComponent<PFXPool>().m_oneShotPFX = true;
		return obj;
	}

	static GameObject Decoration(string a_name)
	{
		GameObject obj = EngineHost.CreatePrefab(a_name);
		obj.AddComponent<MeshRenderer>();
		return obj;
	}
}
