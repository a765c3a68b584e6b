/*
 * Runs the locally owned player character in a Unity scene. Each frame it moves the body along a
 * direction and speed set from outside, keeps the camera, health, armour, cash label and hit flash
 * up to date, and picks movement animation clips to match the held weapon. Weapons sit in a
 * two-slot holder: slot 0 is held and slot 1 is the spare. SwitchWeapons creates or restocks
 * weapons, SwitchWeaponFocus swaps the two slots, and both finish by refreshing the animation, the
 * laser sight and the slot icons. Start must run before the weapon, cash and bar methods are used,
 * because it finds the tagged interface objects, reads purchased upgrades, fills health and armour
 * and equips the starting weapon. TakeDamage drops health to zero and starts the death animation;
 * Update then sets m_isDead and from that point skips sprint, regeneration, hit fade and laser
 * work.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Weapon code in this class checks a weapon object for Gun, then Melee, then Drop, and uses the
/// first one it finds. An object carrying more than one of these is therefore handled as the first
/// in that order.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Update hands this camera the player position before that frame's movement is applied, so the
    /// camera follows the position from the end of the previous frame.
    /// </summary>
    public GameObject m_camera;
	/// <summary>
	/// Update changes the speed of this model's "shfoward" and "dhfoward" clips when a sprint
	/// starts and when it ends.
	/// </summary>
	public GameObject m_model;
	/// <summary>
	/// Awake replaces this renderer's material with one of the three below, chosen by the spec
	/// setting.
	/// </summary>
	public GameObject m_modelSkin;

	/// <summary>
	/// Chosen for the "high", "medium" and "low" spec settings. A field left empty leaves the skin
	/// with its current material.
	/// </summary>
	public Material m_materialHigh;
	public Material m_materialMedium;
	public Material m_materialLow;

	/// <summary>
	/// Multiplier SetSpeed applies to the input vector's length; with 0.01, an input of length 30
	/// gives a speed of 0.3.
	/// </summary>
	private float m_speed = 0.01f;
	/// <summary>
	/// Upper limit on m_playerSpeed in SetSpeed. During a sprint Update raises it to m_sprintSpeed,
	/// and afterwards restores it from m_speedMaxStore.
	/// </summary>
	public float m_speedMax = 0.4f;
	/// <summary>
	/// Start overwrites this with m_speedMax, so it holds the non-sprint limit that Update restores
	/// when a sprint ends.
	/// </summary>
	public float m_speedMaxStore = 0.4f;

	/// <summary>
	/// Distance per second that Update moves the player along m_direction. SetPlayerSpeed sets it
	/// directly; SetSpeed derives it from an input vector.
	/// </summary>
	private float m_playerSpeed = 0.1f;
	public float m_healthFull = 100.0f;
	/// <summary>
	/// Set to m_healthFull in Start and Revive. TakeDamage clamps it at 0, and Update regenerates
	/// it by 1 per second up to full.
	/// </summary>
	private float m_health;

	public float m_armorFull = 50.0f;
	/// <summary>
	/// TakeDamage draws on this only after the armour upgrade is bought. Nothing here regenerates
	/// it; only Start and Revive refill it.
	/// </summary>
	private float m_armor;

	/// <summary>
	/// Start replaces this value with m_instantCashAmount when the instant cash purchase is
	/// unlocked; it does not add to it.
	/// </summary>
	public int m_cash = 0;

	//ZBUCKS ITEMS
	//how much instant cash user gets for purchase
	public int m_instantCashAmount = 300;
	//how much the user gets for killing an enemy
	public int m_enemyKillCash = 10;
	//purchase code for sprinting upgrade
	public string m_purchaseCodeSprinting = "sprinting";
	//purchase code for armor upgrade
	public string m_purchaseCodeArmor = "armor";
	//purchase code for instant cash
	public string m_purchaseCodeCash = "instantcash";

	//if true player has purchased the sprint upgrade
	public bool m_sprintPurchased = false;
	//sprinting variable
	public float m_sprintSpeed = 20.0f;

	//if true player has purchased the armor upgrade
	public bool m_armorPurchased = false;

	/// <summary>
	/// Last clip name accepted by SetAnimation. A repeated request for the same name is ignored,
	/// and once this is "death" no other clip can play.
	/// </summary>
	private string m_animationName = string.Empty;
	/// <summary>
	/// Movement name as passed to SetMovement, or its remapped form. Update checks it for "forward"
	/// to run the sprint timer, and weapon swaps replay it so the clip matches the new weapon.
	/// </summary>
	private string m_movementName = string.Empty;

	/// <summary>
	/// Index into m_guns that Start equips through SwitchWeapons.
	/// </summary>
	public int m_playerStartGun = 0;

	/// <summary>
	/// Enemies currently touching the player. OnCollisionEnter adds them and OnCollisionExit
	/// removes the first matching entry, so an enemy that enters twice before leaving is listed
	/// twice.
	/// </summary>
	public System.Collections.ArrayList m_objectsAttacking = new System.Collections.ArrayList();

	/// <summary>
	/// When true, TakeDamage leaves health and armour unchanged but still shows the hit flash.
	/// </summary>
	public bool m_godMode = false;

	private GameObject m_xperiaController;

	private float m_rigidbodySleep = 0f;

	/// <summary>
	/// SwitchWeaponFocus uses the menu object to refuse a swap while the game is paused.
	/// </summary>
	private GameObject m_inGameMenu;
	/// <summary>
	/// SwitchWeaponFocus uses this to refuse a swap while an advert is showing.
	/// </summary>
	private GameObject m_scripts;

	//update gui skin to work with different screen resolutions
	public GUISkin m_GUISkin;
	//health bar gui positioning
	public Rect m_GUIHealthRect;
	public Texture2D m_GUIHealthTexture = null;
	public Texture2D m_GUIHealthTextureOverlay = null;
	//cash gui positioning
	public Rect m_cashRect;
	public Texture2D m_cashTexture = null;

	//player model index in transform
	private int m_playerModelChildIndex = 0;

	//if this player object is this devices own player object
	private bool m_owner = false;

	//is xperia mobile left thumbstick touching screen
    private bool m_leftThumbStickInUse = false;
	//is xperia mobile right thumbstick touching screen
    private bool m_rightThumbStickInUse = false;

	public GameObject m_entryPointObject = null;

	//for xperia mobile attacking
	private float m_swapWeaponPrematureFireCoolDown = 0;
	/// <summary>
	/// Fire does nothing until the cooldown counter reaches this many seconds. SwitchWeaponFocus
	/// resets the counter to 0, and it also starts at 0, so firing is blocked for the first half
	/// second after spawning as well.
	/// </summary>
	private float m_swapWeaponPrematureFireCoolDownMax = 0.5f;

	//used to slow down animation playing on slow mobile devices
	private float m_animationSpeed = 1.45f;

	/* audio */
	public AudioClip m_audioDeath = null;
	/// <summary>
	/// TakeDamage spawns this prefab at the player when death begins, together with the one-shot
	/// death clip. Both play only when both fields and an AudioSource are set.
	/// </summary>
	public GameObject m_audioDeathZombiesEating = null;

	/// <summary>
	/// SetMovement fills this and the flag below from the held weapon. For Melee the flag means out
	/// of fuel.
	/// </summary>
	private int m_lastGunIndex = 0;
	private bool m_outOfAmmo = true;

	/// <summary>
	/// Found by the "Scripts" tag in Start. SwitchWeaponFocus tells its Gameplay component that
	/// firing has not stopped.
	/// </summary>
	private GameObject m_scriptsObject;

	//for openfeint
	private int m_doorRepairCount = 0;
	/// <summary>
	/// Counts random box uses, as the door counter above counts repairs. Once either reaches 20,
	/// every later call unlocks its achievement again.
	/// </summary>
	private int m_randomBoxUses = 0;

	/// <summary>
	/// AddCash and AddCashEnemyKill use this label's Pulse without a null check, so Start must have
	/// found a "CashTotal"-tagged object before cash is added.
	/// </summary>
	private GameObject m_labelCashObj;

	//gun slots that the player has
	private GameObject m_gunSlot1Obj;
	/// <summary>
	/// WeaponsStatsDisplay sets the two slot icons. Slot 2's renderer is hidden whenever there is
	/// no spare weapon.
	/// </summary>
	private GameObject m_gunSlot2Obj;

	/// <summary>
	/// Progress bars sized by UpdateHealthBar and UpdateArmorBar.
	/// </summary>
	private GameObject m_healthBarObj;
	private GameObject m_armorBarObj;

	/// <summary>
	/// Text object that WeaponsStatsDisplay writes the held weapon's ammo into.
	/// </summary>
	private GameObject m_ammoIndicator;

	//laser sight for hand gun
	private LineRenderer m_laserSight;
	private Vector3 m_laserSightPointStart;
	private Vector3 m_laserSightPointEnd;
	/// <summary>
	/// Update sets this each frame to the linecast hit point, or to m_nullVector when nothing is
	/// hit.
	/// </summary>
	private Vector3 m_laserSightPointEndOverride = new Vector3(0, 0, 0);
	private RaycastHit m_laserSightRayTrace = new RaycastHit();
	/// <summary>
	/// Length of the beam, and of its linecast, when nothing blocks it.
	/// </summary>
	private float m_laserSightDist = 100f;

	//sprint timer
	private float m_sprintTimer = 0f;
	/// <summary>
	/// Seconds of unbroken forward movement before a purchased sprint takes effect.
	/// </summary>
	private float m_sprintTimerMax = 1.5f;
	/// <summary>
	/// True while sprint settings are applied. It lets Update restore clip speeds and the speed
	/// limit exactly once when forward movement stops.
	/// </summary>
	private bool m_sprintActive = false;

	//scale from original design, example iPad is designed for 1024, 768 
	//iPhone 4 is 480, 320, if its scaled wrong it might look funny in game
	private Vector2 m_baseScreenResolution = new Vector2();
	//keeps track of adjustments made relevant to current resolution
	private Vector2 m_screenRatio = new Vector2();

	//every gun the player has
	public GameObject[] m_guns;

	//shadow for player
	public GameObject m_shadow;
	//to fade in / out and shape shadow when player is moving
	private float m_shadowColorAlphaMax = 0.62f;
	/// <summary>
	/// SetShadow keeps the shadow alpha between this floor and m_shadowColorAlphaMax, raising it by
	/// m_shadowColorFadeSpeed per second.
	/// </summary>
	private float m_shadowColorAlphaMin = 0.15f;
	private float m_shadowColorFadeSpeed = 2;
	private Color m_shadowColor = new Color(1, 1, 1, 0.62f);

	//set by auto target script
	private GameObject m_target = null;

	//var to figure out if player has died
	private bool m_isDead = false;

	/// <summary>
	/// Weapons are created at this transform and parented to it. The laser's fallback end point is
	/// also measured from here.
	/// </summary>
	public GameObject m_gunAttachmentPoint;

	//icons for gun slots
	public Texture2D[] m_gunIcons;

	private GameObject m_switchGunsBtn;

	//used for hit indicator
	private float m_hitIndicatorDisplayVal = 0;
	/// <summary>
	/// Full-screen texture that OnGUI draws with m_hitIndicatorDisplayVal as its alpha.
	/// </summary>
	public Texture2D m_hitIndicatorDisplay;

	//sector that player is traversing
	private GameObject m_sector;

	/// <summary>
	/// Added to and then subtracted from the position on alternate FixedUpdate steps.
	/// </summary>
	Vector3 m_moveVector = new Vector3(0.0001f, 0, 0.0001f);
	/// <summary>
	/// Chooses whether the next FixedUpdate step adds or subtracts m_moveVector.
	/// </summary>
	bool m_moveTo = true;

	//direction player is running in
	private Vector3 m_direction = new Vector3(0, 0, 0);
	//used to determine player is colliding with something
	private Vector3 m_previousPos = new Vector3(0, 0, 0);
	//used to determine player is colliding with something
	private Quaternion m_previousRot = Quaternion.identity;

	/// <summary>
	/// Zero vector that marks "no laser hit" in m_laserSightPointEndOverride.
	/// </summary>
	private Vector3 m_nullVector = new Vector3(0, 0, 0);


	//keepin track of only x amount of mines being out etc
	private ArrayList m_proximityMinesLive = new ArrayList();
	/// <summary>
	/// Most proximity mines kept live. RegisterProximityMine auto-kills the oldest entries beyond
	/// this count.
	/// </summary>
	public int m_proximityMinesLiveMax = 3;

	private ArrayList m_chemicalBombsLive = new ArrayList();
	/// <summary>
	/// Same limit as for mines, applied by RegisterChemicalBomb.
	/// </summary>
	public int m_chemicalBombsLiveMax = 3;

	//guns that the player has
	private GameObject[] m_gunsHolder = new GameObject[2];
	
	public void SetLeftThumbStickInUse(bool a_inUse)
    {
        m_leftThumbStickInUse = a_inUse;
    }

    public bool IsLeftThumbStickInUse()
    {
        return m_leftThumbStickInUse;
    }

    public void SetRightThumbStickInUse(bool a_inUse)
    {
        m_rightThumbStickInUse = a_inUse;
    }

    public bool IsRightThumbStickInUse()
    {
        return m_rightThumbStickInUse;
    }
	
	/// <summary>
	/// Start sets m_owner to true on every instance, so this returns false only before Start has
	/// run.
	/// </summary>
	public bool DoIOwnThis()
	{
		return m_owner;
	}

	//for OpenFeint - record # of times repaired door
	public void IncreaseDoorRepairCount()
	{
		// The test is >= and the count keeps growing, so the unlock call runs on the 20th repair
		// and on every repair after it. The tagged achievement object is used without a null check
		// at that point.
		m_doorRepairCount++;
		
		if(m_doorRepairCount >= 20 )
		{
			GameObject openFeintObj = GameObject.FindWithTag("OpenfeintObj") ;
			openFeintObj.GetComponent<OpenFeintDOA>().UnlockAchievement(1143512);
			
		}
	}

	//for OpenFeint - record # of times used random box
	public void IncreaseRandomBoxUseCount()
	{
		// Works like IncreaseDoorRepairCount, with its own counter and achievement number.
		m_randomBoxUses++;
		
		if(m_randomBoxUses >= 20 )
		{
			GameObject openFeintObj = GameObject.FindWithTag("OpenfeintObj") ;
			openFeintObj.GetComponent<OpenFeintDOA>().UnlockAchievement(1143532);
			
		}
	}

	public void SetShadow(bool a_show)
	{
		// Each call raises alpha by fade speed times frame time. With speed 2 and 0.1 s frames,
		// alpha goes 0.15, 0.35, 0.55, then 0.75, which is clamped to 0.62.
		m_shadowColor.a += m_shadowColorFadeSpeed*Time.deltaTime;
		
		if(m_shadowColor.a > m_shadowColorAlphaMax )
		{
			m_shadowColor.a = m_shadowColorAlphaMax;
		}
		
		// Hiding sets the floor alpha straight away, with no fade out; the next showing call fades
		// up from there.
		if(!a_show)
		{
			m_shadowColor.a = m_shadowColorAlphaMin;
		}
		
		// The colour is tracked even with no shadow object; it is only applied when one is set.
		if(m_shadow)
		{
			m_shadow.renderer.material.SetColor("_Color",m_shadowColor); 
		}
	}
	
	
	public void RegisterProximityMine(GameObject a_mine)
	{
		// With a limit of 3 and four mines listed after the add, the loop runs once and auto-kills
		// entry 0. Five mines would kill entries 0 and 1. Entries are not removed here; only
		// ReleaseProximityMine removes them.
		m_proximityMinesLive.Add(a_mine);
		
		{
			int index = 0;
			for(int i = m_proximityMinesLiveMax; i < m_proximityMinesLive.Count; i++)
	        {
	            GameObject obj = m_proximityMinesLive[index] as GameObject;
		
	            if (obj)
	            {
	                obj.GetComponent<DropItem>().AutoKill();
	            }
	            index++;
	        }
		}
	}
	
	public void ReleaseProximityMine(GameObject a_mine)
	{
		{
	        // Removes the first entry equal to the given mine. The break stops the loop straight
	        // after the list changes.
	        for (int i = 0; i < m_proximityMinesLive.Count; i++)
	        {
	            GameObject obj = m_proximityMinesLive[i] as GameObject;
		
	            if (obj && obj == a_mine)
	            {
	                m_proximityMinesLive.Remove(obj);
					break;
	            }
	        }
		}
		
	}
	
	public void RegisterChemicalBomb(GameObject a_mine)
	{
		// Same rule as RegisterProximityMine: the oldest bombs beyond the limit are auto-killed,
		// and ReleaseChemicalBomb removes entries.
		m_chemicalBombsLive.Add(a_mine);
		
		{
			int index = 0;
			for(int i = m_chemicalBombsLiveMax; i < m_chemicalBombsLive.Count; i++)
	        {
	            GameObject obj = m_chemicalBombsLive[index] as GameObject;
		
	            if (obj)
	            {
	                obj.GetComponent<DropItem>().AutoKill();
	            }
	            index++;
	        }
		}
	}
	
	public void ReleaseChemicalBomb(GameObject a_mine)
	{
		{
	        // Removes the first matching bomb and stops, as ReleaseProximityMine does.
	        for (int i = 0; i < m_chemicalBombsLive.Count; i++)
	        {
	            GameObject obj = m_chemicalBombsLive[i] as GameObject;
		
	            if (obj && obj == a_mine)
	            {
	                m_chemicalBombsLive.Remove(obj);
					break;
	            }
	        }
		}
		
	}

	public int GetCurrentGunIndex()
	{
		// Returns 0 when slot 0 is empty or has none of the three weapon components, the same
		// value as a real weapon with index 0.
		int gunIndex = 0;
		if(m_gunsHolder[0])
		{
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				gunIndex = m_gunsHolder[0].GetComponent<Gun>().GetIndexID();
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				gunIndex = m_gunsHolder[0].GetComponent<Melee>().GetIndexID();
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				gunIndex = m_gunsHolder[0].GetComponent<Drop>().GetIndexID();
			}
		}
		return gunIndex;
	}

	public int GetSecondaryGunIndex()
	{
		// Same lookup for the spare slot, with the same 0 result when it is empty.
		int gunIndex = 0;
		if(m_gunsHolder[1])
		{
			if(m_gunsHolder[1].GetComponent<Gun>())
			{
				gunIndex = m_gunsHolder[1].GetComponent<Gun>().GetIndexID();
			}
			else if(m_gunsHolder[1].GetComponent<Melee>())
			{
				gunIndex = m_gunsHolder[1].GetComponent<Melee>().GetIndexID();
			}
			else if(m_gunsHolder[1].GetComponent<Drop>())
			{
				gunIndex = m_gunsHolder[1].GetComponent<Drop>().GetIndexID();
			}
		}
		return gunIndex;
	}

    public void SetDirection(Vector3 a_direction)
    {
        m_direction = a_direction;
    }

	public Vector3 GetDirection()
	{
		return m_direction;
	}

	public void SetSector(GameObject a_sector)
	{
		m_sector = a_sector;
	}

	public GameObject GetSector()
	{
		return m_sector;
	}

	void Awake () 
	{
		// The "ConstantObj"-tagged object must already exist when Awake runs, because the result
		// of the lookup is used directly.
		string selectedSpecs = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().GetSelectedMinimumSpecs();
		
		if(selectedSpecs == "low")
		{
			if(m_materialLow)
			{
				m_modelSkin.renderer.material 	= m_materialLow;
			}
			// The "low" branch returns here, so the clip speed loop below runs only for the other
			// settings.
			return;
		}
		else if(selectedSpecs == "medium")
		{
			if(m_materialMedium)
			{
				m_modelSkin.renderer.material 	= m_materialMedium;
			}
		}
		else if(selectedSpecs == "high")
		{
			if(m_materialHigh)
			{
				m_modelSkin.renderer.material 	= m_materialHigh;
			}
		}

		// Sets every clip on the model child to m_animationSpeed (1.45). Update later switches the
		// forward clips to 1.95 while sprinting.
		foreach(AnimationState state in transform.GetChild(m_playerModelChildIndex).animation)
		{
			state.speed = m_animationSpeed;
		}
}
	
	public GameObject GetSectorPoint()
	{
		if(m_sector != null)
		{
			// Asks the current sector's spawn trigger for a reposition point for this player.
			// Returns null when no sector has been set.
			return m_sector.GetComponent<EnemySpawnGroupTrigger>().GetRepositionPoint(gameObject);
		}
		return null;
	}
	
    private void UpdateCash()
    {
		if(m_labelCashObj)
		{
			// Shows the total with a "$" prefix, so 310 is shown as "$310".
			m_labelCashObj.GetComponent<SpriteText>().Text = "$" + GetCash();
		}
    }

    public int GetCash()
    {
		return m_cash;
    }

    public void AddCashEnemyKill()
    {
		// With the defaults, 300 starting cash becomes 310 after one kill. The label pulse is
		// shown before the text is refreshed.
		m_cash += m_enemyKillCash;
		m_labelCashObj.GetComponent<Pulse>().SetPlusEnabled(true, true);
        UpdateCash();
    }

	public void AddCash(int a_cash)
    {
		m_cash += a_cash;
		m_labelCashObj.GetComponent<Pulse>().SetPlusEnabled(true, true);
        UpdateCash();
    }
    public void SpendCash(int a_cash)
    {
		// Nothing here stops the total from going below zero.
		m_cash -= a_cash;
        UpdateCash();
    }

	public bool GetIsDead()
	{
		return m_isDead;
	}

	public void SetIsDead(bool a_dead)
	{
		m_isDead = a_dead;
		// Hides the laser beam and has every enemy pick a new target, whichever value is passed
		// in.
		m_laserSight.GetComponent<LineRenderer>().enabled = false;
		GameObject.FindWithTag("Scripts").GetComponent<WaveController>().AllEnemiesFindNewTarget();
	}
	
	public void SetAnimation(string a_name, bool a_blend = true)
	{

		
		// Once "death" is stored, every later request is refused, including one for "death"
		// itself. Only Revive clears the stored name.
		if(m_animationName == "death")
		{
			//if dead no other animation can be played
			return;
		}
		
		
		// Ignoring a repeat of the current clip stops a crossfade from restarting every time the
		// same movement is reported.
		if(m_animationName == a_name)
		{
			return;
		}
		
		m_animationName = a_name;
		
		// CrossFade blends from the current clip; Play switches at once.
		if(a_blend)
		{
			transform.GetChild(m_playerModelChildIndex).animation.CrossFade(a_name);
		}
		else
		{
			transform.GetChild(m_playerModelChildIndex).animation.Play(a_name);
		}

	}

	public void SetMovement(string a_name)
	{
		
		// With no held weapon the method returns before storing a_name, so m_movementName keeps
		// its old value.
		if(m_gunsHolder[0] == null)
		{
			return;
		}
		
		m_movementName = a_name;
		
		if(m_gunsHolder[0].GetComponent<Gun>())
		{
			m_lastGunIndex = m_gunsHolder[0].GetComponent<Gun>().GetIndexID();
			m_outOfAmmo = m_gunsHolder[0].GetComponent<Gun>().IsOutOfAmmo();
		}
		else if(m_gunsHolder[0].GetComponent<Melee>())
		{
			m_lastGunIndex = m_gunsHolder[0].GetComponent<Melee>().GetIndexID();
			m_outOfAmmo = m_gunsHolder[0].GetComponent<Melee>().IsOutOfFuel();
		}
		else if(m_gunsHolder[0].GetComponent<Drop>())
		{
			m_lastGunIndex = m_gunsHolder[0].GetComponent<Drop>().GetIndexID();
			m_outOfAmmo = m_gunsHolder[0].GetComponent<Drop>().IsOutOfAmmo();
		}
		
		// "sh" is the default clip prefix and "dh" is used for the weapon indices listed below.
		// Holding index 3 and moving forward plays "dhfoward"; holding index 0 plays "shfoward".
		string gunPrefix = "sh";
		//if 1 handed weapon
		if(m_lastGunIndex == 1 || // Pipe
		m_lastGunIndex == 2 || // Uzi
		m_lastGunIndex == 3 || // 1911 
		m_lastGunIndex == 4 || // 45
		m_lastGunIndex == 6 || // ContractUZI
		m_lastGunIndex == 8 || // MagUZI
		m_lastGunIndex == 9 || // AngleUzi
		m_lastGunIndex == 10 || // MineUSI
		m_lastGunIndex == 11 || // MineSD
		m_lastGunIndex == 12 || // FireExtUnique
		m_lastGunIndex == 13 )  // ExtinguisherUnique
		{
			gunPrefix = "dh";
		}
		
		
		// For indices 12 and 13 with nothing left, the prefix is dropped and "forward" or
		// "backwards" is remapped. The remapped name is stored, so Update's "forward" check does
		// not start a sprint in this state.
		if(m_lastGunIndex == 12 || m_lastGunIndex == 13)
		{
			if(m_outOfAmmo == true)
			{
				gunPrefix = string.Empty;
				
				if(a_name == "forward")
				{
					a_name = "walk";
					m_movementName = a_name;
				}
				
				if(a_name == "backwards")
				{
					a_name = "nogun_backwards";
					m_movementName = a_name;
				}			
			}
		}
		
		

		// Maps movement names to clip names: "forward" plays prefix + "foward" and "backwards"
		// plays prefix + "back". "walk" and "nogun_backwards" play their clips without a prefix.
		// Any other name plays nothing, but is still stored in m_movementName.
		if(a_name == "left")
		{
			SetAnimation(gunPrefix + a_name,true);
		}
		else if(a_name == "right")
		{
			SetAnimation(gunPrefix + a_name,true);
		}
		else if(a_name == "forward")
		{
			SetAnimation(gunPrefix + "foward",true);
		}
		else if(a_name == "backwards")
		{
			SetAnimation(gunPrefix + "back",true);
		}
		else if(a_name == "walk")
		{
			SetAnimation(a_name,true);
		}
		else if(a_name == "nogun_backwards")
		{
			SetAnimation("backwards",true);
		}		
		else if(a_name == "idle")
		{		 
			SetAnimation(gunPrefix + a_name,true);
		}
	}
	
	public void SetPlayerSpeed(float a_speed)
	{
		m_playerSpeed = a_speed;
	}
	
	public void Revive()
	{
		m_health = m_healthFull;
		m_armor = m_armorFull;
		m_isDead = false;
		// Clears the stored "death" clip name, which SetAnimation would otherwise hold on to.
		m_animationName = string.Empty;
	}
	
	private void UpdateHealthBar()
	{
		if(m_healthBarObj)
		{
			// The bar spans 10 units at full health. With 100 full health, 50 health gives a width
			// of 50 × 0.1 = 5.
			float barSize = 10 / m_healthFull;
			m_healthBarObj.GetComponent<UIProgressBar>().SetSize(m_health*barSize,0.75f);
		}
	}
	
	private void UpdateArmorBar()
	{
		
		
		// Without the armour purchase the bar is not updated; Start has already hidden it.
		if(m_armorBarObj && m_armorPurchased)
		{
			// With 50 full armour, 25 armour gives 25 × 0.2 = 5 units.
			float barSize = 10 / m_armorFull;
			m_armorBarObj.GetComponent<UIProgressBar>().SetSize(m_armor*barSize,0.25f);
		}
		
	}
	
	public void SetTarget(GameObject a_target)
	{
		m_target = a_target;
	}
	
	/// <summary>
	/// Armour, when bought and above zero, takes the whole hit and any overflow goes to health. For
	/// example, armour 10 and damage 25 leaves armour at 0 and takes 15 from health; later hits go
	/// straight to health.
	/// </summary>
	public void TakeDamage(float a_damageAmount)
	{
		// Once Update has set m_isDead, further hits do nothing, including the hit flash.
		if(m_isDead)
		{
			return;
		}
		
		if(!m_godMode)
		{
			if(m_armorPurchased && m_armor > 0)
			{
				m_armor-=a_damageAmount;
				if(m_armor < 0)
				{
					m_health-=Mathf.Abs(m_armor);
					m_armor = 0;
				}
				
			}
			else
			{
				m_health-=a_damageAmount;
			}
			UpdateHealthBar();
			UpdateArmorBar();
		}

		// The flash is set even in god mode. Update fades it by 0.5 per second, so 0.35 disappears
		// after 0.7 s.
		m_hitIndicatorDisplayVal = 0.35f;
			

		// Health at or below zero triggers the death animation and audio here. The death
		// animation latches, and SetAnimation refuses every later change.
		if(m_health <= 0)
		{
			// Health is clamped at 0 so the bar never shows a negative width.
			m_health = 0;
			SetAnimation("death");
			UpdateHealthBar();
			
			//play death audio
			if(m_audioDeath && m_audioDeathZombiesEating && audio)
			{
				audio.PlayOneShot(m_audioDeath);
				Instantiate(m_audioDeathZombiesEating, transform.position, transform.rotation);
			}
		}
	}

    public void SetSpeed(Vector3 a_direction)
    {
        // An input of length 30 gives 30 × 0.01 = 0.3. An input of length 60 gives 0.6, which the
        // default limit cuts to 0.4; during a sprint the limit is m_sprintSpeed.
        m_playerSpeed = a_direction.magnitude;

		m_playerSpeed = m_playerSpeed*m_speed;
        if (m_playerSpeed > m_speedMax)
        {
            m_playerSpeed = m_speedMax;
        }
    }

	/// <summary>
	/// Returns false when no weapon is held. For Melee it reports full fuel.
	/// </summary>
	public bool IsAmmoFull()
	{
		if(m_gunsHolder[0])
		{
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				return m_gunsHolder[0].GetComponent<Gun>().IsAmmoFull();
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				return m_gunsHolder[0].GetComponent<Melee>().IsFuelFull();
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				return m_gunsHolder[0].GetComponent<Drop>().IsAmmoFull();
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns false when there is no spare weapon.
	/// </summary>
	public bool IsOutOfAmmoSecondaryGun()
	{
		if(m_gunsHolder[1])
		{
			if(m_gunsHolder[1].GetComponent<Gun>())
			{
				return m_gunsHolder[1].GetComponent<Gun>().IsOutOfAmmo();
			}
			else if(m_gunsHolder[1].GetComponent<Melee>())
			{
				return m_gunsHolder[1].GetComponent<Melee>().IsOutOfFuel();
			}
			else if(m_gunsHolder[1].GetComponent<Drop>())
			{
				return m_gunsHolder[1].GetComponent<Drop>().IsOutOfAmmo();
			}
		}
		
		return false;
	}

	public void Fire(bool a_isOwner)
	{
		if(a_isOwner)
		{
		}
		
		// Blocks firing until 0.5 s have passed since the last weapon swap.
		if(m_swapWeaponPrematureFireCoolDown < m_swapWeaponPrematureFireCoolDownMax)
		{
			return;
		}
		
		// Passes this player and the target set through SetTarget to whichever weapon component
		// the held object has.
		if(m_gunsHolder[0])
		{
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				m_gunsHolder[0].GetComponent<Gun>().Fire(gameObject, m_target);
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				m_gunsHolder[0].GetComponent<Melee>().Fire(gameObject, m_target);
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				m_gunsHolder[0].GetComponent<Drop>().Fire(gameObject, m_target);
			}
		}
	}
	
	
	public void ReloadManual()
	{
		// Only Gun weapons reload by hand; Melee and Drop are ignored.
		if(m_gunsHolder[0] && m_gunsHolder[0].GetComponent<Gun>())
		{
			m_gunsHolder[0].GetComponent<Gun>().ReloadManual();
		}	
	}


	private void SetPosition(Vector3 newPos)
	{
		// A destroyed component compares false in Unity, so no position is written after
		// destruction.
		if(!this)
		{
			return;
		}
		transform.position = newPos;
	}
	
    private void SetRotation(Quaternion rotation)
    {
		if(!this)
		{
			return;
		}
		transform.rotation = rotation;
    }
	
	void Start ()
	{
		// Every instance marks itself as owner here.
		m_owner = true;
		m_scriptsObject = GameObject.FindWithTag("Scripts");

		//fix main menu scale
		m_baseScreenResolution = GameObject.Find("Scripts").GetComponent<GameSettings>().m_baseScreenResolution;
		// The ratio is the smaller resolution divided by the larger in both branches, so it is 1
		// or less. With a base of 1024×768, a 2048×1536 screen gives 0.5, and a 480×320 screen
		// gives about 0.47×0.42.
		if(Screen.width >=  m_baseScreenResolution.x)
		{	
			m_screenRatio.x = m_baseScreenResolution.x/Screen.width;
			m_screenRatio.y = m_baseScreenResolution.y/Screen.height;
		}
		else
		{
			m_screenRatio.x = Screen.width/m_baseScreenResolution.x;
			m_screenRatio.y = Screen.height/m_baseScreenResolution.y;
		}

		
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if(constantObj)
		{
			// Each unlocked purchase code turns on its upgrade. Upgrades are only turned on here,
			// never off.
			if(constantObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_purchaseCodeSprinting))
			{
				m_sprintPurchased = true;
			}
			
			if(constantObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_purchaseCodeArmor))
			{
				m_armorPurchased= true;
			}
			
			if(constantObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_purchaseCodeCash))
			{
				m_cash = m_instantCashAmount;
			}
		}

		//register for pause
		m_inGameMenu = GameObject.FindWithTag("InGameMenu");
		m_scripts = GameObject.FindWithTag("Scripts");
		
		m_xperiaController = GameObject.FindWithTag("XperiaController");
		m_labelCashObj = GameObject.FindWithTag("CashTotal");
		
		UpdateCash();

		m_gunSlot1Obj = GameObject.FindWithTag("GunSlot1");
		m_gunSlot2Obj = GameObject.FindWithTag("GunSlot2");
		
		m_healthBarObj = GameObject.FindWithTag("HealthBar");
		m_ammoIndicator = GameObject.FindWithTag("AmmoIndicator");
		m_armorBarObj = GameObject.FindWithTag("ArmorBar");
		// Without armour, the bar and its first three children are hidden. UpdateArmorBar also
		// skips the bar in that case.
		if(!m_armorPurchased && m_armorBarObj)
		{
			m_armorBarObj.renderer.enabled = false;
			if(m_armorBarObj.transform.GetChild(0))
			{
				m_armorBarObj.transform.GetChild(0).renderer.enabled = false;
			}
			if(m_armorBarObj.transform.GetChild(1))
			{
				m_armorBarObj.transform.GetChild(1).renderer.enabled = false;
			}
			if(m_armorBarObj.transform.GetChild(2))
			{
				m_armorBarObj.transform.GetChild(2).renderer.enabled = false;
			}
		}
		

		// Health and armour are filled before the first weapon is equipped.
		m_health 	= m_healthFull;
		m_armor 	= m_armorFull;

		// The holder is empty at this point, so SwitchWeapons takes its first branch and creates
		// slot 0.
		SwitchWeapons(m_playerStartGun);

		// On mobile the PC input component is removed from this object.
		if(GameObject.FindWithTag("Scripts").GetComponent<GameSettings >().IsForMobile())
		{
			Destroy(GetComponent<PCControls>());
		}
		
		//create laser sight
		m_laserSight = GetComponent<LineRenderer>();
		m_laserSightPointStart = m_gunAttachmentPoint.transform.position;
		m_laserSightPointEnd = m_gunAttachmentPoint.transform.position + transform.forward * m_laserSightDist;

		//setup hit screen display
		m_GUIHealthRect.x =  Screen.width / 2  - m_GUIHealthRect.width/2;
		
		//setup cash display
		m_cashRect.x = Screen.width - (260*m_screenRatio.x);
		m_cashRect.y = 5;

		// Records the non-sprint speed limit for Update to restore after a sprint.
		m_speedMaxStore = m_speedMax;
	}

	private void Update()
	{

		// Counts seconds since the last weapon swap for Fire's cooldown check.
		m_swapWeaponPrematureFireCoolDown += 1*Time.deltaTime;
		
		// Physics velocity is cleared every frame; movement comes only from the direct position
		// update below.
		rigidbody.velocity = new Vector3(0, 0, 0);
		
		if(m_camera)
		{
			m_camera.GetComponent<PlayerCamera>().PositionCamera(transform.position);
		}

		Vector3 playerPos = transform.position;
		// The direction is normalized, so only m_playerSpeed sets the pace. Direction (3,0,4)
		// becomes (0.6,0,0.8), and at speed 0.4 with 0.02 s frames the player moves 0.008 units.
		playerPos +=  m_direction.normalized * m_playerSpeed * Time.deltaTime;
		// Height is fixed at 1 whatever the movement or collisions do.
		playerPos.y = 1;
		transform.position = playerPos;
		// Keeps only the y and w parts of the rotation, dropping the x and z parts.
		transform.rotation = new Quaternion(0,transform.rotation.y,0,transform.rotation.w);
		
        // Death is latched here through SetIsDead once health reaches zero.
        if (m_health <= 0 && !m_isDead)
        {
			SetIsDead(true);
		}
		
		if (m_isDead)
        {
			//follow same code from AI.cs script
			transform.rotation = new Quaternion(0, 1, 0, 1);
			// Returning here skips sprint, regeneration, hit fade and laser updates, so a hit
			// flash still above zero keeps being drawn by OnGUI.
			return;
        }

		//note: must be an easier / more optimal way to setup sprint functonality
		if(m_movementName == "forward")
		{
			// After 1.5 s of unbroken "forward" movement with sprint bought, the forward clips run
			// at 1.95 and the speed limit becomes m_sprintSpeed. The timer keeps counting but only
			// takes effect once.
			if(m_sprintPurchased)
			{
				m_sprintTimer+= 1*Time.deltaTime;
				if(m_sprintTimer > m_sprintTimerMax && m_sprintActive == false)
				{
					m_model.gameObject.transform.animation["shfoward"].speed = 1.95f;
					m_model.gameObject.transform.animation["dhfoward"].speed = 1.95f;
					m_speedMax = m_sprintSpeed;
					m_sprintActive = true;
				}
			}
		}
		else
		{
			// Any movement other than "forward" ends the sprint. Clip speeds and the speed limit
			// are restored, and the timer restarts from 0.
			if(m_sprintActive)
			{
					m_model.gameObject.transform.animation["shfoward"].speed = m_animationSpeed;
					m_model.gameObject.transform.animation["dhfoward"].speed = m_animationSpeed;
				m_speedMax = m_speedMaxStore;
				m_sprintActive = false;
				m_sprintTimer = 0;
			}
			
 		}

		// Health regenerates at 1 per second, so 60 of 100 reaches full after 40 s.
		if(m_health < m_healthFull && !m_isDead)
		{
			m_health += 1*Time.deltaTime;
			if(m_health > m_healthFull )
			{
				m_health = m_healthFull;
			}
			UpdateHealthBar();
		}

		if(m_hitIndicatorDisplayVal > 0)
		{
			// Fades the hit flash set by TakeDamage and clamps it at 0.
			m_hitIndicatorDisplayVal -= 0.5f*Time.deltaTime;
			if(m_hitIndicatorDisplayVal < 0)
			{
				m_hitIndicatorDisplayVal = 0;
			}
		}



		//update laser sight
		if(m_laserSight && m_gunsHolder[0].GetComponent<Gun>())
		{
			// The beam starts at the held weapon's first child and runs forward from the player
			// for m_laserSightDist.
			Vector3 lineDrawStart = m_gunsHolder[0].transform.GetChild(0).transform.position;
			Vector3 lineDrawEnd = m_gunsHolder[0].transform.GetChild(0).transform.position + transform.forward * m_laserSightDist;
			//hit a wall or something hit raytrace
		
			int layerMask = (1<<8);//LevelGeometry
			int layerMaskTwo = (1<<19);//ObjectsNoBlockPlayer
		
			// Only the layers in the two masks can shorten the beam, and the nearest hit becomes
			// its end.
			if (Physics.Linecast (lineDrawStart, lineDrawEnd, out m_laserSightRayTrace, layerMask | layerMaskTwo) == true)
			{
				m_laserSightPointEndOverride = m_laserSightRayTrace.point;
			}
			else
			{
				m_laserSightPointEndOverride = m_nullVector;
			}		
		
			// A hit exactly at the world origin cannot be told apart from no hit, and gives the
			// full-length beam.
			if(m_laserSightPointEndOverride != m_nullVector)
			{
				m_laserSightPointEnd = m_laserSightPointEndOverride;
			}
			else
			{
				// With no hit, the end point is measured from the attachment point rather than
				// from the weapon's first child.
				m_laserSightPointEnd = m_gunAttachmentPoint.transform.position + transform.forward * m_laserSightDist;
			}
		
		
			m_laserSightPointStart = m_gunsHolder[0].transform.GetChild(0).transform.position;
			m_laserSight.SetPosition(0,m_laserSightPointStart);
			m_laserSight.SetPosition(1,m_laserSightPointEnd);
		}
		
		
		m_rigidbodySleep+= 1*Time.deltaTime;
		if(m_rigidbodySleep > 0.5f)
		{
			m_rigidbodySleep = 0;
		}
		

	}

	private void FixedUpdate()
	{

		// The position moves by +m_moveVector on one physics step and −m_moveVector on the next,
		// so the body is nudged every step while its net position stays the same.
		if(m_moveTo)
		{
			transform.position = transform.position + m_moveVector;
			m_moveTo = false;
		}
		else
		{
			transform.position = transform.position - m_moveVector;
			m_moveTo = true;
		}
	}

	public void SwitchWeapons(int a_projectileIndex)
	{

		// First case: nothing is held. The requested prefab is created, parented to the attachment
		// point and marked in use. A Drop weapon sets the controller flag to false.
		if(m_gunsHolder[0] == null)
		{

			bool useThumbStick = true;
			//first time use - create new weapon
			m_gunsHolder[0] = Instantiate ( m_guns[a_projectileIndex],
			                               m_gunAttachmentPoint.transform.position,
			                               m_guns[a_projectileIndex].transform.rotation) as GameObject;
		
			//refresh rotation
			m_gunAttachmentPoint.transform.rotation = Quaternion.identity;
			// The attachment point is reset to identity before parenting, so the prefab's rotation
			// becomes the weapon's rotation relative to it.
			m_gunsHolder[0].transform.rotation = Quaternion.identity;
		
			m_gunsHolder[0].transform.rotation = m_guns[a_projectileIndex].transform.rotation;
		
			//setup parent	
			m_gunsHolder[0].transform.parent = m_gunAttachmentPoint.transform;	
		
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				m_gunsHolder[0].GetComponent<Gun>().SetIndexID(a_projectileIndex);
				m_gunsHolder[0].GetComponent<Gun>().SetBeingUsed(true);
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				m_gunsHolder[0].GetComponent<Melee>().SetIndexID(a_projectileIndex);
				m_gunsHolder[0].GetComponent<Melee>().SetBeingUsed(true);
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				m_gunsHolder[0].GetComponent<Drop>().SetIndexID(a_projectileIndex);
				m_gunsHolder[0].GetComponent<Drop>().SetBeingUsed(true);
				useThumbStick = false;
			}
			
			SetController(useThumbStick);
			
		}
		//if secondary gun is empty
		else if(m_gunsHolder[1] == null)
		{

			//check if gun is not the same as the one player already has if yes update this one

			int currentHandGunIndex = 0;
			
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				currentHandGunIndex = m_gunsHolder[0].GetComponent<Gun>().GetIndexID();
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				currentHandGunIndex = m_gunsHolder[0].GetComponent<Melee>().GetIndexID();
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				currentHandGunIndex = m_gunsHolder[0].GetComponent<Drop>().GetIndexID();
			}
	
			//if current held gun is the same just restock it 
			if(currentHandGunIndex == a_projectileIndex)
			{
				
				if( m_gunsHolder[0])
				{
					Destroy(m_gunsHolder[0].gameObject);
					Destroy(m_gunsHolder[0]);
					m_gunsHolder[0] = null;
				}
				
				m_gunsHolder[0] = Instantiate ( m_guns[a_projectileIndex],
				                               m_gunAttachmentPoint.transform.position,
				                               m_guns[a_projectileIndex].transform.rotation) as GameObject;
				
				//refresh rotation
				m_gunAttachmentPoint.transform.rotation = Quaternion.identity;
				m_gunsHolder[0].transform.rotation = Quaternion.identity;
				
				m_gunsHolder[0].transform.rotation = m_guns[a_projectileIndex].transform.rotation;
				
				//setup parent	
				m_gunsHolder[0].transform.parent = m_gunAttachmentPoint.transform;
				
				if(m_gunsHolder[0].GetComponent<Gun>())
				{
					m_gunsHolder[0].GetComponent<Gun>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Gun>().SetBeingUsed(true);
				}
				else if(m_gunsHolder[0].GetComponent<Melee>())
				{
					m_gunsHolder[0].GetComponent<Melee>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Melee>().SetBeingUsed(true);
				}
				else if(m_gunsHolder[0].GetComponent<Drop>())
				{
					m_gunsHolder[0].GetComponent<Drop>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Drop>().SetBeingUsed(true);
				}

			}
			else
			{
				// Second case with a different index: the new weapon is created in the spare slot,
				// not in use. SwitchWeaponFocus then swaps it into hand, and the old weapon
				// becomes the spare.
				m_gunsHolder[1] = Instantiate ( m_guns[a_projectileIndex],
				                               m_gunAttachmentPoint.transform.position,
				                               m_guns[a_projectileIndex].transform.rotation) as GameObject;
				
				//refresh rotation
				m_gunAttachmentPoint.transform.rotation = Quaternion.identity;
				m_gunsHolder[1].transform.rotation = Quaternion.identity;
				
				m_gunsHolder[1].transform.rotation = m_guns[a_projectileIndex].transform.rotation;
				
				//setup parent	
				m_gunsHolder[1].transform.parent = m_gunAttachmentPoint.transform;
				
				if(m_gunsHolder[1].GetComponent<Gun>())
				{
					m_gunsHolder[1].GetComponent<Gun>().SetIndexID(a_projectileIndex);
					m_gunsHolder[1].GetComponent<Gun>().SetBeingUsed(false);
				}
				else if(m_gunsHolder[1].GetComponent<Melee>())
				{
					m_gunsHolder[1].GetComponent<Melee>().SetIndexID(a_projectileIndex);
					m_gunsHolder[1].GetComponent<Melee>().SetBeingUsed(false);
				}
				else if(m_gunsHolder[1].GetComponent<Drop>())
				{
					m_gunsHolder[1].GetComponent<Drop>().SetIndexID(a_projectileIndex);
					m_gunsHolder[1].GetComponent<Drop>().SetBeingUsed(false);
				}
				
				//make switch active
				SwitchWeaponFocus();
				
			}
			
			
		}
		else //already have 2 guns
		{
		
			//refill secondary gun
			bool useThumbStick = true;
			
			bool emptySecondaryGun = false;
			int index = 0;
			
			if(m_gunsHolder[1].GetComponent<Gun>())
			{
				emptySecondaryGun = m_gunsHolder[1].GetComponent<Gun>().IsOutOfAmmo();
				index = m_gunsHolder[1].GetComponent<Gun>().GetIndexID();
			}
			else if(m_gunsHolder[1].GetComponent<Melee>())
			{
				emptySecondaryGun = m_gunsHolder[1].GetComponent<Melee>().IsOutOfFuel();
				index = m_gunsHolder[1].GetComponent<Melee>().GetIndexID();
			}
			else if(m_gunsHolder[1].GetComponent<Drop>())
			{
				emptySecondaryGun = m_gunsHolder[1].GetComponent<Drop>().IsOutOfAmmo();
				index = m_gunsHolder[1].GetComponent<Drop>().GetIndexID();
			}
			
		
			// Third case: both slots are full. If the spare is empty and is the requested weapon,
			// the slots are swapped without repositioning and the now-held empty weapon is
			// replaced with a fresh copy.
			if(emptySecondaryGun == true && index == a_projectileIndex)
			{
				// With false, the incoming weapon's RepositionGun is not called; it is replaced
				// straight after.
				SwitchWeaponFocus(false);
				
				//new gun
				if( m_gunsHolder[0])
				{
					Destroy(m_gunsHolder[0].gameObject);
					Destroy(m_gunsHolder[0]);
					m_gunsHolder[0] = null;
				}
				
				m_gunsHolder[0] = Instantiate ( m_guns[a_projectileIndex],
				                               m_gunAttachmentPoint.transform.position,
				                               m_guns[a_projectileIndex].transform.rotation) as GameObject;
			
				
				//refresh rotation
				m_gunAttachmentPoint.transform.rotation = Quaternion.identity;
				m_gunsHolder[0].transform.rotation = Quaternion.identity;
				
				m_gunsHolder[0].transform.rotation = m_guns[a_projectileIndex].transform.rotation;
				
				//setup parent	
				m_gunsHolder[0].transform.parent = m_gunAttachmentPoint.transform;
				
				if(m_gunsHolder[0].GetComponent<Gun>())
				{
					m_gunsHolder[0].GetComponent<Gun>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Gun>().SetBeingUsed(true);
				}
				else if(m_gunsHolder[0].GetComponent<Melee>())
				{
					m_gunsHolder[0].GetComponent<Melee>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Melee>().SetBeingUsed(true);
				}
				else if(m_gunsHolder[0].GetComponent<Drop>())
				{
					m_gunsHolder[0].GetComponent<Drop>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Drop>().SetBeingUsed(true);
					useThumbStick = false;
				}
				
				
			}
			else
			{
					//new gun
				if( m_gunsHolder[0])
				{
					Destroy(m_gunsHolder[0].gameObject);
					Destroy(m_gunsHolder[0]);
					m_gunsHolder[0] = null;
				}
				
				m_gunsHolder[0] = Instantiate ( m_guns[a_projectileIndex],
				                               m_gunAttachmentPoint.transform.position,
				                               m_guns[a_projectileIndex].transform.rotation) as GameObject;
				
				
				//refresh rotation
				m_gunAttachmentPoint.transform.rotation = Quaternion.identity;
				m_gunsHolder[0].transform.rotation = Quaternion.identity;
				
				m_gunsHolder[0].transform.rotation = m_guns[a_projectileIndex].transform.rotation;
				
				//setup parent	
				m_gunsHolder[0].transform.parent = m_gunAttachmentPoint.transform;
				
				if(m_gunsHolder[0].GetComponent<Gun>())
				{
					m_gunsHolder[0].GetComponent<Gun>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Gun>().SetBeingUsed(true);
				}
				else if(m_gunsHolder[0].GetComponent<Melee>())
				{
					m_gunsHolder[0].GetComponent<Melee>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Melee>().SetBeingUsed(true);
				}
				else if(m_gunsHolder[0].GetComponent<Drop>())
				{
					m_gunsHolder[0].GetComponent<Drop>().SetIndexID(a_projectileIndex);
					m_gunsHolder[0].GetComponent<Drop>().SetBeingUsed(true);
					useThumbStick = false;
				}
			}
			
			SetController(useThumbStick);
			
		}
		
		// Every case ends by replaying the movement clip and refreshing the laser and slot
		// displays for the new held weapon.
		SwitchWeaponsButtonStatus();
		
	}
	
	//a_skipOnUp - on up if triggered more then once it can cause problems which is why this var was added
	public void SwitchWeaponFocus(bool a_repositionGuns = true, bool a_skipOnUp = false)
	{ 

        // A swap is refused while an advert is showing, while the game is paused, or after death.
        // When refused, the fire cooldown is not reset.
        if (m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
        {
            return;
        }
		
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		if(GetComponent<Player>().GetIsDead())
		{
			return;
		}

		
		// Restarts the 0.5 s window in which Fire does nothing.
		m_swapWeaponPrematureFireCoolDown = 0;
		
		if(m_scriptsObject)
		{
			m_scriptsObject.GetComponent<Gameplay>().SetStoppedFiring(false);
		}
		
		if(m_gunsHolder[1])
		{
			bool useThumbStick = true;

			// Swaps the slots only when a spare exists. With a single weapon, only the laser and
			// display refresh below run.
			GameObject temp_gun = m_gunsHolder[0];
			
			m_gunsHolder[0] = m_gunsHolder[1];
			m_gunsHolder[1] = temp_gun;
			
			
			m_gunsHolder[0].transform.position = m_gunAttachmentPoint.transform.position;
			// The displaced weapon stays alive but is parked far away from the play area.
			m_gunsHolder[1].transform.position = new Vector3(-9999, -9999, -9999);//out of range

			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				m_gunsHolder[0].GetComponent<Gun>().SetBeingUsed(true);
				
				// When a_repositionGuns is false, the incoming weapon's RepositionGun call is
				// skipped.
				if(a_repositionGuns)
				{
					m_gunsHolder[0].GetComponent<Gun>().RepositionGun();
				}
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				m_gunsHolder[0].GetComponent<Melee>().SetBeingUsed(true);
				
				if(a_repositionGuns)
				{
					m_gunsHolder[0].GetComponent<Melee>().RepositionGun();
				}
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				m_gunsHolder[0].GetComponent<Drop>().SetBeingUsed(true);
				
				if(a_repositionGuns)
				{
					m_gunsHolder[0].GetComponent<Drop>().RepositionGun();
				}
				useThumbStick = false;
			}
			
			//make displaced gun inactive
			if(m_gunsHolder[1].GetComponent<Gun>())
			{
				m_gunsHolder[1].GetComponent<Gun>().SetBeingUsed(false);
			}
			else if(m_gunsHolder[1].GetComponent<Melee>())
			{
				m_gunsHolder[1].GetComponent<Melee>().SetBeingUsed(false);
			}
			else if(m_gunsHolder[1].GetComponent<Drop>())
			{
				m_gunsHolder[1].GetComponent<Drop>().SetBeingUsed(false);
			}
			

			// Replays the current movement so the clip prefix matches the weapon now held.
			SetMovement(m_movementName);
			
			SetController(useThumbStick, a_skipOnUp);
		}
		
		// The beam shows only when the held weapon is a Gun that reports it needs a laser sight.
		if(m_laserSight && m_gunsHolder[0].GetComponent<Gun>())
		{
			m_laserSight.GetComponent<LineRenderer>().enabled = m_gunsHolder[0].GetComponent<Gun>().RequiresLaserSight();
		}
		else if(m_laserSight)
		{
			m_laserSight.GetComponent<LineRenderer>().enabled = false;
		}
		
		WeaponsStatsDisplay();
		
		// The "Scripts"-tagged object must carry a BuyBtn component, because the lookup result is
		// used directly.
		GameObject.FindWithTag("Scripts").GetComponent<BuyBtn>().RefreshDescription();	
	}
	
     public void SetController( bool a_useThumbStick, bool a_skipOnUP = false)
    {

		// Looks up the right thumbstick by tag on every call, and passes a_skipOnUP to its Show
		// when one is found.
		GameObject rightThumbStick = GameObject.FindWithTag("ThumbRight");
		if(rightThumbStick)
		{
			rightThumbStick.GetComponent<ThumbRight>().Show(a_skipOnUP);
		}
	}

	public void SwitchWeaponsButtonStatus()
	{
		// Replays the movement clip and refreshes the laser and slot displays for the current held
		// weapon.
		SetMovement(m_movementName);
		
		GameObject switchWeaponsBtn = GameObject.FindWithTag("SwitchWeaponsBtn");
		if(m_gunsHolder[1] && switchWeaponsBtn)
		{
		}
		else if(switchWeaponsBtn)
		{
		}
		
		if(m_laserSight && m_gunsHolder[0].GetComponent<Gun>())
		{
			m_laserSight.GetComponent<LineRenderer>().enabled = m_gunsHolder[0].GetComponent<Gun>().RequiresLaserSight();
		}
		else if(m_laserSight)
		{
			m_laserSight.GetComponent<LineRenderer>().enabled = false;
		}
		
		WeaponsStatsDisplay();
	}
	
	//method updates weapon slots with new gun objects
	public void WeaponsStatsDisplay()
	{
		// Reads the held weapon's count: projectile ammo for Gun, fuel for Melee, ammo for Drop.
		// Melee and Drop values are cut to whole numbers.
		int clip = 0;
		string final =string.Empty;
		
		if(m_gunsHolder[0])
		{
			
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				clip = m_gunsHolder[0].GetComponent<Gun>().GetProjectileAmmo();
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				clip = (int)m_gunsHolder[0].GetComponent<Melee>().GetFuel();
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				clip = (int)m_gunsHolder[0].GetComponent<Drop>().GetAmmo();
			}
		}
		
		// A count of -1 is shown as "-".
		if(clip == -1)
		{
			final = "-";
		}
		else
		{
			final = clip.ToString();
		}
		
		string clips = string.Empty;


		if(m_gunsHolder[0] && m_gunsHolder[0].GetComponent<Gun>())
		{
			// Only Gun has a second figure. If GetProjectileClip gives 12 and the count is 48, the
			// text reads "12 / 48".
			clips = m_gunsHolder[0].GetComponent<Gun>().GetProjectileClip().ToString() ;
		}

        
		if(m_gunsHolder[0] && m_gunSlot1Obj)
		{
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				m_gunSlot1Obj.renderer.material.mainTexture = m_gunIcons[m_gunsHolder[0].GetComponent<Gun>().GetIndexID()];
				m_ammoIndicator.GetComponent<SpriteText>().Text = clips + " / " + final;
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				m_gunSlot1Obj.renderer.material.mainTexture = m_gunIcons[m_gunsHolder[0].GetComponent<Melee>().GetIndexID()];
				m_ammoIndicator.GetComponent<SpriteText>().Text = final;
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				m_gunSlot1Obj.renderer.material.mainTexture = m_gunIcons[m_gunsHolder[0].GetComponent<Drop>().GetIndexID()];
				m_ammoIndicator.GetComponent<SpriteText>().Text = final;
			}

		}
		

		// The slot 2 icon is shown only when a spare exists and hidden otherwise. Icons are looked
		// up in m_gunIcons by each weapon's index.
		if(m_gunsHolder[1] && m_gunSlot2Obj)
		{
			if(m_gunsHolder[1].GetComponent<Gun>())
			{
				m_gunSlot2Obj.renderer.material.mainTexture = m_gunIcons[m_gunsHolder[1].GetComponent<Gun>().GetIndexID()];
			}
			else if(m_gunsHolder[1].GetComponent<Melee>())
			{
				m_gunSlot2Obj.renderer.material.mainTexture = m_gunIcons[m_gunsHolder[1].GetComponent<Melee>().GetIndexID()];
			}
			else if(m_gunsHolder[1].GetComponent<Drop>())
			{
				m_gunSlot2Obj.renderer.material.mainTexture = m_gunIcons[m_gunsHolder[1].GetComponent<Drop>().GetIndexID()];
			}
			
			m_gunSlot2Obj.renderer.enabled = true;

		}
		else if(m_gunSlot2Obj)
		{
			m_gunSlot2Obj.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Refills weapons by re-equipping the same indices through SwitchWeapons. With only one weapon
	/// held, that takes the restock branch.
	/// </summary>
	public void MaxAmmo()
	{
		//re-fill primary gun
		if(m_gunsHolder[0])
		{
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				SwitchWeapons(m_gunsHolder[0].GetComponent<Gun>().GetIndexID());
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				SwitchWeapons(m_gunsHolder[0].GetComponent<Melee>().GetIndexID());
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				SwitchWeapons(m_gunsHolder[0].GetComponent<Drop>().GetIndexID());
			}
		}
		
		//re-fill secondary gun
		if(m_gunsHolder[1])
		{
			// Brings the spare into hand, re-equips it to refill it, then swaps back. Each swap
			// goes through SwitchWeaponFocus's pause, advert and death checks.
			SwitchWeaponFocus();

			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				SwitchWeapons(m_gunsHolder[0].GetComponent<Gun>().GetIndexID());
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				SwitchWeapons(m_gunsHolder[0].GetComponent<Melee>().GetIndexID());
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				SwitchWeapons(m_gunsHolder[0].GetComponent<Drop>().GetIndexID());
			}
			
			SwitchWeaponFocus();

		}
		
		//if the held gun has index 0 then swap to the other gun
		if(m_gunsHolder[0] && m_gunsHolder[1])
		{
			int ind = 0;
			
			if(m_gunsHolder[0].GetComponent<Gun>())
			{
				ind = m_gunsHolder[0].GetComponent<Gun>().GetIndexID();
			}
			else if(m_gunsHolder[0].GetComponent<Melee>())
			{
				ind = m_gunsHolder[0].GetComponent<Melee>().GetIndexID();
			}
			else if(m_gunsHolder[0].GetComponent<Drop>())
			{
				ind = m_gunsHolder[0].GetComponent<Drop>().GetIndexID();
			}
			
			
			// If the weapon in hand after refilling has index 0, the spare is swapped into hand.
			if(ind == 0)
			{
				SwitchWeaponFocus();
			}
		}
	}
	
	
	
    void OnGUI()
    {
		//hit indicator
		if(m_hitIndicatorDisplayVal > 0)
		{
			// Uses the fading hit value as GUI alpha and stretches the hit texture over the whole
			// screen.
			Color newColor = new Color(GUI.color.r, GUI.color.g, GUI.color.b, m_hitIndicatorDisplayVal );
			GUI.color = newColor;
			Rect recPos = new Rect(0, 0,Screen.width,Screen.height);
			GUI.DrawTexture(recPos,m_hitIndicatorDisplay);
		}
		
	}
	
	void OnCollisionEnter(Collision a_object)
	{
		// An enemy touching the player switches to its attack clip, targets this player and stops
		// moving, and is recorded in m_objectsAttacking.
		if(a_object.gameObject.tag == "Enemy")
		{
			a_object.gameObject.GetComponent<AI>().SetAnimation("attack");
			a_object.gameObject.GetComponent<AI>().SetAttacking(gameObject);
			
			a_object.gameObject.GetComponent<AI>().m_speed = 0;

			m_objectsAttacking.Add(a_object.gameObject);
		}
	}
	

	void OnCollisionExit( Collision a_object )
	{
		if(a_object.gameObject.tag == "Enemy")
		{
			
		    // Only an enemy recorded in m_objectsAttacking is sent back to running with its speed
		    // restored and its target cleared. Only its first entry is removed.
		    for (int i = 0; i < m_objectsAttacking.Count; i++)
	        {
	            GameObject obj = m_objectsAttacking[i] as GameObject;
		
	            if (obj && obj == a_object.gameObject)
	            {
					obj.GetComponent<AI>().SetAnimation("run");
					
					obj.GetComponent<AI>().RestoreSpeed();
					obj.GetComponent<AI>().SetAttacking(null);
		
	                m_objectsAttacking.Remove(obj);
					break;
	            }
	        }
		}
	}
}
