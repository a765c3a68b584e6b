/*
 * Runs one enemy. Each frame it walks straight toward the player, scaled by a freeze factor, keeps
 * its height at 1, and strikes whatever SetAttacking named once a repeat interval has passed. Hits
 * arrive through TakeDamage, either at once or after a distance-based delay through
 * QueueProjectileToHit. TakeDamage tints the model for the hit type, spawns blood, and passes the
 * new health to SetHealth. At zero health, SetHealth picks a death style from the id of the last
 * weapon that hit, and the DieBy methods start the kill timer. Update then grows a blood splatter,
 * marks the enemy dead, drops an object, fades m_alphaVal and calls Kill, which destroys every
 * spawned piece.
 */
using System.Collections;
using UnityEngine;

public class AI : MonoBehaviour
{
	/// <summary>
	/// Movement speed in world units per second toward the player, multiplied by m_freezeSpeed in
	/// Update; Start copies it into m_speedStore so RestoreSpeed can put it back.
	/// </summary>
	public float m_speed;

	public GameObject m_bloodSplatter;
	private GameObject m_bloodSplatterStore;
	public Transform m_bloodSplatterSpawnPos;
	/// <summary>
	/// Y height at which the death blood splatter is spawned; the flame deaths lower it to 0.3 and
	/// the headless and cut-in-half deaths set it to 1.0.
	/// </summary>
	private float m_bloodSplatterSpawnPosFloorHeight = 1.0f;
	private float m_speedStore = 0.1f;
	public float m_health = 3;
	public float m_damageRepeatTime = 1.0f;
	public float m_damage = 10.0f;

	/// <summary>
	/// Seconds since the splatter appeared; once growth starts it is held at m_bloodSplatterDelay
	/// so the growth condition stays true.
	/// </summary>
	private float m_bloodSplatterTime = 0;
	private bool m_bloodSplatterEnabled = true;
	/// <summary>
	/// Advanced in FixedUpdate while a player is set; Damage only strikes once it exceeds
	/// m_damageRepeatTime and then zeroes it. Start sets it equal to the repeat time, so the first
	/// strike lands after the next tick.
	/// </summary>
	private float m_damageRepeatCurrectTime = 0;
	/// <summary>
	/// Seconds since health reached zero; the splatter spawns once this passes
	/// m_bloodSplatterTimerMax, which is 1.45, or 1.0 after a headless or cut-in-half death.
	/// </summary>
	private float m_bloodSplatterTimer = 0;
	private float m_bloodSplatterTimerMax = 1.45f;
	public float m_bloodSplatterDelay = 2.0f;
	public float m_bloodSplatterScaleMax = 0.9f;
	private bool m_isDead = false;
	private string m_animationName = string.Empty;
	public int m_damgeCashAmount = 1;
	/// <summary>
	/// Live blood decals from hits; TakeDamage keeps at most three and the death fade or
	/// KillInstantly tells each one to Kill.
	/// </summary>
	private ArrayList m_bloodDecals = new ArrayList();

	public GameObject m_pfxBloodSpray;
	public GameObject m_bloodDecal;
	public GameObject m_SFXHitPlayer;
	public GameObject m_SFXTakeDamage;
	public GameObject m_SFXTakeDamageFreezeRay;
	public GameObject m_SFXTakeDamageExplode;
	public GameObject m_SFXDie;
	public GameObject m_SFXCrossbowHit;

	public GameObject m_SFXBodyFall;
	private bool m_playBodyFallAudio = true;

	private bool m_deviceSoundEnabled = false;

	private GameObject m_player;
	public GameObject m_renderObject;
	private bool m_hitColourActive = false;
	/// <summary>
	/// Counts frames, not seconds, since a hit tint; when it passes m_framesTillNormalColor the
	/// colour returns to white.
	/// </summary>
	private int m_hitColourActiveCounter = 0;
	/// <summary>
	/// Set by KillTimerOn with time 0 or by KillAllNetwork; once health is zero it makes Update
	/// fade m_alphaVal and call Kill when alpha goes below 0.
	/// </summary>
	private bool m_kill = false;
	/// <summary>
	/// Alpha used in every tint colour; it falls by 0.2 per second during the death fade, so from 1
	/// it takes about five seconds to go negative.
	/// </summary>
	private float m_alphaVal = 1;
	/// <summary>
	/// Starts at 10; laser and flame hits raise it to 400 and chemical hits to 100, and nothing in
	/// this class lowers it again.
	/// </summary>
	private int m_framesTillNormalColor = 10;

	private bool m_hitByFreezeRay = false;
	private float m_freezeRayTimer = 0;
	private float m_freezeRayTimerMax = 5.0f;
	public GameObject m_pfxFreezeTrail;
	private GameObject m_pfxFreezeTrailStore;
	/// <summary>
	/// Multiplier for movement and walk/run animation speed: 0.2 while frozen, 1 otherwise.
	/// </summary>
	private float m_freezeSpeed = 1;
	// Walk and run speed set by SetInitAnimationSpeed, restored when a freeze wears off.
	private float m_initAnimationSpeed = 1;

	public GameObject m_pfxFlamesTrail;
	private GameObject m_pfxFlamesTrailStore;
	/// <summary>
	/// Each flame tick deals 1 damage every 0.5 seconds while the flame trail effect exists.
	/// </summary>
	private float m_flameDamage = 1;
	private float m_flameDamageTimer = 0;
	private float m_flameDamageTimerMax = 0.5f;

	/// <summary>
	/// Any non-null value makes Damage return without hurting anything.
	/// </summary>
	private GameObject m_hitByMeleeWeapon = null;

	public GameObject m_pfxFlamesLaser;
	private GameObject m_pfxFlamesLaserStore;

	private bool m_killTimerActive = false;
	/// <summary>
	/// Seconds after KillTimerOn before Update forces SetHealth(0); every caller in this class
	/// passes 0.
	/// </summary>
	private float m_killTimerMax = 0;
	private float m_killTimer = 0;

	public GameObject m_crossbowBolt;
	public Transform m_crossbowBoltAttachPoint;
	private GameObject m_crossbowBoltStore;

	private Material m_normalMaterial;
	public Material m_burntMaterial;
	public Material m_burntFireMaterial;
	public Material m_freezeMaterial;

	private GameObject m_bodyExplodeStore;
	public GameObject[] m_bodyExplode;

	private GameObject m_lastProjectileThatHit;
	public GameObject m_pathRadius;
	private float m_rigidbodySleep = 3.0f;
	public GameObject m_model;
	private int m_modelChildIndex = 3;

	public GameObject m_headlessModel;
	private GameObject m_headlessModelStore;

	public GameObject m_cutInHalfModel;
	private GameObject m_cutInHalfModelStore;

	/// <summary>
	/// "normal" until a flame death sets "fire" or half of crossbow kills set "crossbow"; other
	/// code reads it through GetDeathPhase.
	/// </summary>
	private string m_deathPhase = "normal";

	public AI()
	{

	}

	public void SetHitByMeleeWeapon(GameObject a_meleeWeapon)
	{
		m_hitByMeleeWeapon = a_meleeWeapon;
	}

	public GameObject m_shadow;
	private GameObject m_objToAttack;

	public int GetChildIndex()
	{
		return m_modelChildIndex;
	}

	private bool m_hasAttacked = false;
	/// <summary>
	/// Set true by SetAnimation("attack") and not reset anywhere in this class.
	/// </summary>
	public bool HasAttacked()
	{
		return m_hasAttacked;
	}

	public string GetDeathPhase()
	{
		return m_deathPhase;
	}

	/// <summary>
	/// Update calls Damage on this object every frame, and the repeat timer limits how often it is
	/// actually hit; null stops attacks.
	/// </summary>
	public void SetAttacking(GameObject a_object)
	{
		m_objToAttack = a_object;
	}

    private System.Collections.ArrayList m_projectilesHit = new System.Collections.ArrayList();

	private float m_eyeTimerMax = 2.0f;
	public TrailRenderer m_eye1;
	public TrailRenderer m_eye2;
	private float m_eyeTimer;
	private bool m_showEyes = false;

	/// <summary>
	/// Hides both eye trails and re-arms them; Update turns them back on once m_eyeTimer passes
	/// m_eyeTimerMax (2 seconds).
	/// </summary>
	public void ResetEyes()
	{
		if(m_eye1)
		{
			m_eye1.enabled = false;
		}
		if(m_eye2)
		{
			m_eye2.enabled = false;
		}

		m_eyeTimer = 0;
		m_showEyes = true;
	}

	private float m_projectileHitTimer = 0.0f; 
	private ArrayList m_queuedProjectiles = new ArrayList();
	public void QueueProjectileToHit(float a_damageAmount, GameObject a_projectile, string a_hitStatus, float a_distToTarget)
	{
		// The distance becomes a delay in seconds compared against m_projectileHitTimer, so a
		// target 300 units away is hit after about 3 seconds.
		a_distToTarget = a_distToTarget * 0.01f;

		ProjectileQueuedObj projObj = new ProjectileQueuedObj();
		projObj.SetProjectileQueuedObj(a_damageAmount, a_projectile, a_hitStatus, a_distToTarget);

		m_queuedProjectiles.Add(projObj);
	}

	public void RestoreSpeed()
	{
		m_speed = m_speedStore;
	}

	/// <summary>
	/// Applies delayed hits one at a time. The timer only advances while something is queued and
	/// the enemy is alive. When it passes the head entry's delay, only index 0 is applied, because
	/// the loop breaks after its first pass, and the timer restarts. Each later entry therefore
	/// waits its own full delay from that moment. A dead enemy keeps its queue but never advances
	/// it.
	/// </summary>
	private void ProcessQueuedProjectilesToHit()
	{
		if(m_queuedProjectiles.Count > 0)
		{
			if(m_health <= 0 || m_isDead == true)
			{
				return;
			}

			m_projectileHitTimer += 1.0f * Time.deltaTime;

			ProjectileQueuedObj projObj = m_queuedProjectiles[0] as ProjectileQueuedObj;

			if(m_projectileHitTimer > projObj.GetDistanceToTarget())
			{
				for(int i=0; i<m_queuedProjectiles.Count; i++)
				{
					ProjectileQueuedObj projObj2 = m_queuedProjectiles[i] as ProjectileQueuedObj;

					// The player is paid m_damgeCashAmount for each applied hit before the damage
					// is dealt, and a bullet hit is counted in Gameplay when a Scripts object
					// exists.
					GameObject.FindWithTag("Player").GetComponent<Player>().AddCash(m_damgeCashAmount);
					TakeDamage(projObj2.GetDamageAmount(), projObj2.GetProjectile(), projObj2.GetHitStatus(), projObj2.GetGunID());

					if(GameObject.FindWithTag("Scripts"))
					{
						GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().AddToBulletsHitEnemies();
					}

					m_queuedProjectiles.RemoveAt(i);

					break;
				}

				m_projectileHitTimer = 0;
			}
		}
	}

	/// <summary>
	/// Callable over legacy Unity networking; only the "Attack" name plays this object's
	/// AudioSource, and other names do nothing.
	/// </summary>
	[RPC]
	public void PlaySound(string a_soundName)
	{
		if(a_soundName == "Attack")
		{
			audio.Play();
		}
	}

	/// <summary>
	/// The sound plays only when no player was set before; the player is also given to the
	/// PathController unless a_sendToPathController is false.
	/// </summary>
	public void SetPlayer(GameObject a_player, bool a_sendToPathController = true)
	{
		if(!m_player)
		{
			audio.Play();
		}

		m_player = a_player;	

		if(a_sendToPathController)
		{
			GetComponent<PathController>().SetPlayer(m_player);
		}
	}

	public GameObject GetPlayer()
	{
		return m_player;
	}

	/// <summary>
	/// Marking dead forces health to 0, while passing false leaves health unchanged.
	/// </summary>
	[RPC]
	public void SetIsDead(bool a_value)
	{
		m_isDead = a_value;

		if(a_value == true)
		{	
			m_health = 0;
		}
	}

	public bool IsDead()
	{
		return m_isDead;
	}

	public void TakeDamage(float a_damageAmount, GameObject a_projectile, string a_hitStatus, int a_gunID = -1)
	{
		// A kill is paid once: an enemy killed this frame is only marked dead on its next Update,
		// so a second hit before then (a blast, a mine, the chainsaw) would die and pay again.
		if(m_health <= 0 || m_isDead == true)
		{
			return;
		}

		m_health -= a_damageAmount;

		m_lastProjectileThatHit = a_projectile;

		// Normal and splash hits tint red only while no freeze trail exists, so an active freeze
		// keeps its blue look; only normal hits play the damage sound, and only when device sound
		// is enabled.
		if(a_hitStatus == "normal" && !m_pfxFreezeTrailStore)
		{
	  		m_renderObject.renderer.material.color = new Color (1.0f, 0.0f, 0.0f, m_alphaVal);
			m_hitColourActive = true;


			if(m_SFXTakeDamage && m_deviceSoundEnabled)
			{
				if(m_SFXTakeDamage.GetComponent<MultiAudio>())
				{
					m_SFXTakeDamage.GetComponent<MultiAudio>().Play();
				}
			}
		}
		else if(a_hitStatus == "splash" && !m_pfxFreezeTrailStore)
		{
			m_renderObject.renderer.material.color = new Color (1.0f, 0.0f, 0.0f, m_alphaVal);
			m_hitColourActive = true;
		}
		else if(a_hitStatus == "lazer")
		{
			m_renderObject.renderer.material.color = new Color (0.0f, 1.0f, 0.0f, m_alphaVal);
			m_hitColourActive = true;
			m_framesTillNormalColor = 400;
		}
		else if(a_hitStatus == "chemical")
		{
			m_renderObject.renderer.material.color = new Color (0.0f, 1.0f, 0.0f, m_alphaVal);
			m_hitColourActive = true;
			m_framesTillNormalColor = 100;
		}
		else if(a_hitStatus == "flames")
		{
			m_renderObject.renderer.material.color = new Color (0.0f, 0.0f, 0.0f, m_alphaVal);
			m_hitColourActive = true;
			m_framesTillNormalColor = 400;

			if(m_pfxFlamesTrail && !m_pfxFlamesTrailStore)
			{
				// The trail is spawned once at height 3 and parented to the splatter point; while
				// it exists Update deals flame ticks and SetHealth calls DieByFire at death.
				m_pfxFlamesTrailStore = Instantiate(m_pfxFlamesTrail, new Vector3 (m_bloodSplatterSpawnPos.position.x, 3.0f, m_bloodSplatterSpawnPos.position.z), Quaternion.identity) as GameObject;
				m_pfxFlamesTrailStore.transform.parent = m_bloodSplatterSpawnPos;
			}
		}
		else if(a_hitStatus == "freeze")
		{
			m_renderObject.renderer.material.color = new Color (0.29f, 0.67f, 1.0f, m_alphaVal);
			m_hitByFreezeRay = true;
			// Freezing slows walk and run to 0.2 and restarts the 5 second freeze timer on every
			// freeze hit, even while already frozen.
			m_freezeSpeed = 0.2f;
			m_freezeRayTimer = 0;

			m_model.animation["walk"].speed = m_freezeSpeed;
			m_model.animation["run"].speed = m_freezeSpeed;

			if(m_freezeMaterial)
			{
				m_renderObject.renderer.material = m_freezeMaterial;
			}

			if(m_pfxFreezeTrail && !m_pfxFreezeTrailStore)
			{
				m_pfxFreezeTrailStore = Instantiate(m_pfxFreezeTrail, transform.position, Quaternion.identity) as GameObject;
				m_pfxFreezeTrailStore.transform.parent = m_bloodSplatterSpawnPos;
			}

			//Play sfx
			if(m_SFXTakeDamageFreezeRay)
			{	
				if(m_SFXTakeDamageFreezeRay.GetComponent<MultiAudio>())
				{
					m_SFXTakeDamageFreezeRay.GetComponent<MultiAudio>().Play();
				}
			}
		}

		if(m_pfxBloodSpray && m_player)
		{
			// The spray goes 2.5 units from the enemy toward the player at height 7.5, so an enemy
			// at (0,1,0) facing a player at (10,1,0) sprays at (2.5,7.5,0).
			Vector3 pos = m_player.transform.position - transform.position;
			Vector3 newPos = transform.position + pos.normalized * 2.5f;
			newPos.y = 7.5f;
			 
			GameObject.Instantiate(m_pfxBloodSpray, newPos, Quaternion.identity);

			GameObject decal = null;

			// With more than two decals the oldest is killed and removed before the new one is
			// added, keeping three at most.
			if(m_bloodDecals.Count > 2)
			{
				decal = m_bloodDecals[0] as GameObject;

				if(decal)
				{
					decal.GetComponent<Decal>().Kill();
					m_bloodDecals.RemoveAt(0);
				}
			}


			// Each decal is offset by up to 2 units on X and Z with a random sign, spun 0 to 299
			// degrees, and grown by 0.1 to 1.7 on every axis.
			int randSign = Random.Range(0, 2);
			int randSign2 = Random.Range(0, 2);
			float randX = Random.Range(0f, 2f);
			float randZ = Random.Range(0f, 2f);

			if(randSign == 1)
			{
				randX = -randX;
			}

			if(randSign2 == 1)
			{
				randZ = -randZ;
			}

			decal = Instantiate(m_bloodDecal, new Vector3(newPos.x + randX, 0.3f, newPos.z + randZ), m_bloodDecal.transform.rotation) as GameObject;

			int rand = Random.Range(0, 300);
			decal.transform.Rotate(Vector3.forward, rand);

			float random = Random.Range(0.1f, 1.7f);
			decal.transform.localScale += new Vector3(random, random, random);

			m_bloodDecals.Add(decal);
		}

		// While the instant-kill drop is active any hit is lethal; this needs an object tagged
		// ObjectDropController.
		if(GameObject.FindWithTag("ObjectDropController").GetComponent<ObjectDropController>().GetInstantKillActive())
		{
			m_health = 0;
		}

		// Death handling, weapon-specific deaths and kill cash all happen in SetHealth.
		SetHealth(m_health, a_gunID);
	}

	public void QueueAnimation(string a_name)
	{
		m_model.animation.CrossFadeQueued(a_name, 0.3f, QueueMode.PlayNow);
	}

	/// <summary>
	/// Asking again for the death animation that is already playing is ignored so it does not
	/// restart; any other name, even repeated, cross-fades again.
	/// </summary>
	public void SetAnimation(string a_name)
	{
		if(m_animationName == "death" && a_name == "death")
		{
			return;
		}

		if(m_animationName == "death flame" && a_name == "death flame")
		{
			return;
		}

		if(m_animationName == "death crossbow" && a_name == "death crossbow")
		{
			return;
		}


		m_animationName = a_name;

		if(m_animationName == "attack")
		{
			m_hasAttacked = true;
		}

		m_model.animation.CrossFade(a_name);
	}

	public void SetInitAnimationSpeed(float a_animationSpeed)
	{
		// The input is scaled by 0.15 and capped at 1.5, so 6 gives 0.9 and 20 gives 3.0, clamped
		// to 1.5; there is no lower bound.
		a_animationSpeed = a_animationSpeed * 0.1f;

		a_animationSpeed = a_animationSpeed * 1.5f;


		if(a_animationSpeed > 1.5f)
		{
			a_animationSpeed = 1.5f;
		}

		m_initAnimationSpeed = a_animationSpeed;
		m_model.animation["walk"].speed = a_animationSpeed;
		m_model.animation["run"].speed = a_animationSpeed;
	}

	void Awake()
	{
		
	}

	// Use this for initialization
	void Start()
	{
		// Caches the starting material so the end of a freeze can restore it, and spawns the
		// path-radius helper with this enemy as its parent. Reading the device sound flag needs an
		// object tagged ConstantObj.
		m_model.animation["attack"].speed = 1.5f;

		m_normalMaterial = m_renderObject.renderer.material;

		m_damageRepeatCurrectTime = m_damageRepeatTime;

		if(m_pathRadius)
		{
			GameObject pathRad = Instantiate(m_pathRadius, transform.position, m_pathRadius.transform.rotation) as GameObject;
			pathRad.GetComponent<PathRadius>().SetParent(gameObject);
		}

		m_speedStore = m_speed;

		m_deviceSoundEnabled = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().DeviceSoundEnabled();
	}
	

	public virtual void Update()
	{
		// Order matters: queued hits and damage-over-time run before the death check, so a hit
		// this frame is handled by the death branch in the same Update.
		ProcessQueuedProjectilesToHit();

		m_eyeTimer += 1.0f * Time.deltaTime;

		if(m_eyeTimer > m_eyeTimerMax)
		{
			if(m_showEyes)
			{
				if(m_eye1)
				{
					m_eye1.enabled = true;
				}
				if(m_eye2)
				{
					m_eye2.enabled = true;
				}

				m_showEyes = false;
			}
		}

		if(m_pfxFlamesTrailStore)
		{
			// Flame damage uses status "flames", which also refreshes the dark tint each tick.
			m_flameDamageTimer += 1.0f * Time.deltaTime * 1;

			if(m_flameDamageTimer > m_flameDamageTimerMax)
			{
				TakeDamage(m_flameDamage, null, "flames");
				m_flameDamageTimer = 0;
			}
		}

		if(m_hitByFreezeRay)
		{
			m_freezeRayTimer += 1.0f * Time.deltaTime * 1;

			// After 5 seconds the material, tint, trail and walk/run speed (1 times the initial
			// speed) are restored; while frozen the hit-colour counter does not run because of the
			// else-if.
			if(m_freezeRayTimer > m_freezeRayTimerMax)
			{
				if(m_normalMaterial)
				{
					m_renderObject.renderer.material = m_normalMaterial;
				}

				if(m_pfxFreezeTrailStore)
				{
					Destroy(m_pfxFreezeTrailStore.GetComponent<ParticleEmitter>());
					Destroy(m_pfxFreezeTrailStore.gameObject);
					Destroy(m_pfxFreezeTrailStore);
				}

				m_renderObject.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, m_alphaVal);

				m_hitByFreezeRay = false;
				m_freezeRayTimer = 0;
				m_freezeSpeed = 1;
				m_model.animation["walk"].speed = m_freezeSpeed * m_initAnimationSpeed;
				m_model.animation["run"].speed = m_freezeSpeed * m_initAnimationSpeed;
			}
		}
		else if(m_hitColourActive)
		{
			m_hitColourActiveCounter++;

			if(m_hitColourActiveCounter > m_framesTillNormalColor)
			{
				m_renderObject.renderer.material.color = new Color (1.0f, 1.0f, 1.0f, m_alphaVal);

				m_hitColourActive = false;
				m_hitColourActiveCounter = 0;
			}
		}

		// Death branch. AddToDeadBodies and DropObject run only while m_isDead is still false, and
		// SetIsDead is called later in this same block, so each runs once.
		if(m_health <= 0)
		{
			if(!m_isDead)
			{
				GameObject.FindWithTag("Scripts").GetComponent<WaveController>().AddToDeadBodies(gameObject);
			}

			m_bloodSplatterTimer += 1.0f * Time.deltaTime;

			// The splatter is spawned once, only if KillTimerOn left it enabled; explode, flame,
			// fire and cut-in-half deaths turn it off. After a headless death it spawns at the
			// headless model's attachment point.
			if(m_bloodSplatterEnabled)
			{
				if(m_bloodSplatterTimer > m_bloodSplatterTimerMax)
				{
					if(!m_bloodSplatterStore)
					{
						if(m_headlessModelStore)
						{
							m_bloodSplatterSpawnPos = m_headlessModelStore.GetComponent<Headless>().m_bloodSplatterAttachmentPoint;
						}

						m_bloodSplatterStore = Instantiate(m_bloodSplatter, new Vector3 (m_bloodSplatterSpawnPos.position.x, m_bloodSplatterSpawnPosFloorHeight, m_bloodSplatterSpawnPos.position.z), Quaternion.identity) as GameObject;
						m_bloodSplatterStore.transform.localScale = new Vector3(0, 0, 0);

						int rand = Random.Range(0, 300);
						m_bloodSplatterStore.transform.Rotate(Vector3.up, rand);
					}
				}
			}

			if(m_bloodSplatterStore != null)
			{
				m_bloodSplatterTime += Time.deltaTime * 1;

				// After m_bloodSplatterDelay seconds the splatter grows 1 unit per second on each
				// axis until X reaches m_bloodSplatterScaleMax, about 0.9 seconds at the defaults.
				// Each growth frame calls KillAllNetwork, which sets m_kill.
				if(m_bloodSplatterStore.transform.localScale.x < m_bloodSplatterScaleMax && m_bloodSplatterTime >= m_bloodSplatterDelay)
				{
					m_bloodSplatterTime = m_bloodSplatterDelay;

					Vector3 scale = m_bloodSplatterStore.transform.localScale;
					scale.x += Time.deltaTime * 1;
					scale.y += Time.deltaTime * 1;
					scale.z += Time.deltaTime * 1;

					m_bloodSplatterStore.transform.localScale = scale;

					KillAllNetwork();
				}
			}

			if(!m_isDead)
			{
				SetIsDead(true);
				GameObject.FindWithTag("ObjectDropController").GetComponent<ObjectDropController>().DropObject(new Vector3(transform.position.x, 5.5f, transform.position.z));
			}

			if(m_kill)
			{
				m_alphaVal -= 0.2f * Time.deltaTime;

				if(m_renderObject)
				{
					// Decals are killed on the first fade frame and the list is cleared, so later
					// frames find it empty.
					for(int i=0; i<m_bloodDecals.Count; i++)
					{
						GameObject decal = m_bloodDecals[i] as GameObject;
						decal.GetComponent<Decal>().Kill();
						m_bloodDecals[i] = null;
					}

					m_bloodDecals.Clear();
				}

				if(m_alphaVal < 0)
				{
					Kill();
				}
			}

			// Returning here keeps a dead enemy from moving, ticking the kill timer or attacking.
			return;
		}

		if(m_killTimerActive)
		{
			m_killTimer += 1.0f * Time.deltaTime;

			// Forces death through SetHealth once the kill timer passes its limit; with a limit of
			// 0 that happens on the first frame with any elapsed time.
			if(m_killTimer > m_killTimerMax)
			{
				m_killTimer = 0;
				SetHealth (0);
				m_killTimerActive = false;
			}
		}

		if(m_player != null)
		{	
			Vector3 dir = m_player.transform.position - transform.position;
			dir = dir.normalized;
			
			// Straight-line chase at m_speed times the freeze factor; the Y component is discarded
			// when height is pinned to 1 below.
			dir *= (m_speed * m_freezeSpeed) * Time.deltaTime;
			transform.position += dir;
		}
		else
		{
			// Without a player the rotation is reset to Quaternion.identity.
			transform.rotation = Quaternion.identity;
		}
		
		transform.position = new Vector3(transform.position.x, 1, transform.position.z);

		if(m_objToAttack)
		{
			Damage(m_objToAttack);
		}
	}

	/// <summary>
	/// Inside FixedUpdate Time.deltaTime returns the fixed step, so the attack timer advances at
	/// physics rate; it stops once the enemy is dead or at zero health.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(m_isDead)
		{
			return;
		}

		if(m_health <= 0)
		{
			return;
		}
		
		if(m_player != null)
		{
			// Facing uses the full vector to the player, including any height difference.
			transform.forward = m_player.transform.position - transform.position;
			
			m_damageRepeatCurrectTime += 1.0f * Time.deltaTime;
		}
	}	

	[RPC]
	void SetPosition(Vector3 newPos)
	{
		// A destroyed Unity object compares as false, so a late call on a removed enemy does
		// nothing.
		if(!this)
		{
			return;
		}

		transform.position = newPos;
	}

	/// <summary>
	/// When health reaches zero this plays the death sound, removes the shadow, and takes the enemy
	/// off the wave list. It then chooses a death style from the weapon id and pays kill cash.
	/// Otherwise some weapons still trigger a death style; those call KillTimerOn, whose timer
	/// makes Update call SetHealth(0) on a later frame.
	/// </summary>
	void SetHealth(float a_health, int a_gunID = -1)
	{
		if(!this)
		{
			return;
		}

		m_health = a_health;

		if(m_health <= 0 && !m_isDead)
		{
			m_health = 0;

			if(m_SFXDie)
			{
				if(m_SFXDie.GetComponent<MultiAudio>())
				{
					m_SFXDie.GetComponent<MultiAudio>().Play();
				}
			}

			if(m_shadow)
			{
				Destroy(m_shadow);
			}

			GameObject.FindWithTag("Scripts").GetComponent<WaveController>().RemoveEnemyFromList(gameObject);

			// The id comes from the last thing that hit: Projectile, Melee or DropItem, in that
			// order. It overrides the a_gunID argument.
			if(m_lastProjectileThatHit)
			{
				if(m_lastProjectileThatHit.GetComponent<Projectile>())
				{
					a_gunID = m_lastProjectileThatHit.GetComponent<Projectile>().GetGunID();
				}
				else if(m_lastProjectileThatHit.GetComponent<Melee>())
				{
					a_gunID = m_lastProjectileThatHit.GetComponent<Melee>().GetIndexID();
				}
				else if(m_lastProjectileThatHit.GetComponent<DropItem>())
				{
					a_gunID = m_lastProjectileThatHit.GetComponent<DropItem>().GetIndexID();
				}
			}

			// Several styles can be requested in turn; each DieBy method skips if a conflicting
			// model already exists, so the first spawned body wins.
			if(a_gunID == 3)
			{
				DieByExplode();
			}
			if(a_gunID == 12)
			{
				DieByExplode();
			}


			Vector3 playerPos = GameObject.FindWithTag("Player").transform.position;
			Vector3 dir = playerPos - transform.position;
			float dist = dir.magnitude;
			float proxNumHitPlayer = 14.0f;

			// Weapon 6 within 14 units of the player explodes or beheads, each with even odds.
			if(a_gunID == 6 && dist < proxNumHitPlayer)
			{
				int rand = Random.Range(0, 2);

				if(rand == 0)
				{	
					DieByExplode();
				}
				else
				{
					DieByHeadless();
				}
			}

			if(a_gunID == 0 || a_gunID == 1 || a_gunID == 2 || a_gunID == 8)
			{
				int num = Random.Range(0, 100);

				// Random.Range(0,100) gives 0 to 99, so 26 of the 100 values behead for weapons 0,
				// 1, 2 and 8.
				if(num <= 25)
				{
					DieByHeadless();
				}
			}
			if(a_gunID == 10)
			{
				DieByCutInHalf();
			}

			if(a_gunID == 5)
			{
				print ("DieByFlames");
				DieByFlames();
			}

			if(a_gunID == 7)
			{
				if(m_crossbowBolt)
				{
					// The bolt is parented to the attach point so it moves with the body, and its
					// first child is turned to the enemy's facing.
					m_crossbowBoltStore = Instantiate(m_crossbowBolt, m_crossbowBoltAttachPoint.position, transform.rotation) as GameObject;
					m_crossbowBoltStore.transform.parent = m_crossbowBoltAttachPoint;
					m_crossbowBoltStore.transform.GetChild(0).rotation = transform.rotation;

					if(m_SFXCrossbowHit)
					{
						if(m_SFXCrossbowHit.GetComponent<MultiAudio>())
						{
							m_SFXCrossbowHit.GetComponent<MultiAudio>().Play();
						}
					}

					KillTimerOn(0, true);

					int rand = Random.Range(0, 2);

					if(rand == 0)
					{
						m_deathPhase = "crossbow";
					}
				}
			}

			if(a_gunID == 9)
			{
				DieByHeadless();
			}
		
			if(m_pfxFlamesTrailStore)
			{
				DieByFire();
			}

			// Kill cash is paid even when no death style matched, and needs an object tagged
			// Player.
			GameObject.FindWithTag("Player").GetComponent<Player>().AddCashEnemyKill();
		}
		else
		{
			// A non-lethal hit from weapons 5, 7, 9, 10 or 12, or while burning, still starts a
			// death style, and its kill timer finishes the enemy.
			if(m_lastProjectileThatHit)
			{
				if(m_lastProjectileThatHit.GetComponent<Projectile>())
				{
					a_gunID = m_lastProjectileThatHit.GetComponent<Projectile>().GetGunID();
				}
				else if(m_lastProjectileThatHit.GetComponent<Melee>())
				{
					a_gunID = m_lastProjectileThatHit.GetComponent<Melee>().GetIndexID();
				}
				else if(m_lastProjectileThatHit.GetComponent<DropItem>())
				{
					a_gunID = m_lastProjectileThatHit.GetComponent<DropItem>().GetIndexID();
				}

				if(a_gunID == 5)
				{
					print ("INSANT - DieByFlames");
					DieByFlames();
				}
				if(a_gunID == 7)
				{
					if(m_crossbowBolt)
					{
						m_crossbowBoltStore = Instantiate(m_crossbowBolt, m_crossbowBoltAttachPoint.position, transform.rotation) as GameObject;
						m_crossbowBoltStore.transform.parent = m_crossbowBoltAttachPoint;
						m_crossbowBoltStore.transform.GetChild(0).rotation = transform.rotation;

						if(m_SFXCrossbowHit)
						{
							if(m_SFXCrossbowHit.GetComponent<MultiAudio>())
							{
								m_SFXCrossbowHit.GetComponent<MultiAudio>().Play();
							}
						}

						KillTimerOn(0, true);

						int rand = Random.Range(0, 2);

						if(rand == 0)
						{
							m_deathPhase = "crossbow";
						}
					}
				}
				if(a_gunID == 9)
				{
					DieByHeadless();
				}

				if(a_gunID == 10)
				{
					DieByCutInHalf();
				}
				if(m_pfxFlamesTrailStore)
				{
					DieByFire();
				}
				if(a_gunID == 12)
				{
					DieByExplode();
				}
			}
		}
	}	

	/// <summary>
	/// Runs only once and never after a headless death. A random prefab from m_bodyExplode replaces
	/// the hidden model and faces drop item 12 if that caused the hit. No splatter follows.
	/// </summary>
	public void DieByExplode()
	{
		if(!m_bodyExplodeStore && !m_headlessModelStore)
		{
			int num = Random.Range(0, m_bodyExplode.Length);
			m_bodyExplodeStore = Instantiate(m_bodyExplode[num], transform.position, transform.rotation) as GameObject;

			if(m_lastProjectileThatHit && m_lastProjectileThatHit.GetComponent<DropItem>() && m_lastProjectileThatHit.GetComponent<DropItem>().GetIndexID() == 12)
			{
				m_bodyExplodeStore.transform.LookAt(m_lastProjectileThatHit.transform);
			}

			if(m_SFXTakeDamageExplode)
			{
				if(m_SFXTakeDamageExplode.GetComponent<MultiAudio>())
				{
					m_SFXTakeDamageExplode.GetComponent<MultiAudio>().Play();
				}
			}

			m_renderObject.renderer.enabled = false;
			KillTimerOn(0, false);
		}
	}

	/// <summary>
	/// Spawns the flame-laser effect once, applies the burnt material, sets the death phase to
	/// "fire" and starts the kill timer without a splatter.
	/// </summary>
	public void DieByFlames()
	{
		if(m_pfxFlamesLaser && !m_pfxFlamesLaserStore)
		{
			m_pfxFlamesLaserStore = Instantiate(m_pfxFlamesLaser, new Vector3 (m_bloodSplatterSpawnPos.position.x, 3.0f, m_bloodSplatterSpawnPos.position.z), Quaternion.identity) as GameObject;
			m_pfxFlamesLaserStore.transform.parent = m_bloodSplatterSpawnPos.transform;
			m_bloodSplatterSpawnPosFloorHeight = 0.3f;

			KillTimerOn(0, false);
			m_deathPhase = "fire";

			if(m_burntMaterial)
			{
				m_renderObject.renderer.material = m_burntMaterial;
			}
		}
	}

	public void DieByFire()
	{
		// Only acts while the burning trail from a flame hit exists, and uses the burnt-fire
		// material instead.
		if(m_pfxFlamesTrailStore)
		{
			m_bloodSplatterSpawnPosFloorHeight = 0.3f;

			KillTimerOn(0, false);
			m_deathPhase = "fire";

			if(m_burntFireMaterial)
			{
				m_renderObject.renderer.material = m_burntFireMaterial;
			}
		}
	}

	/// <summary>
	/// Swaps in the headless model, moves the splatter to its attachment point and shortens both
	/// splatter timings to 1 second. Unlike the other styles, it keeps the splatter enabled.
	/// </summary>
	public void DieByHeadless()
	{
		if(m_headlessModel && !m_headlessModelStore && !m_bodyExplodeStore)
		{
			m_headlessModelStore = Instantiate(m_headlessModel, transform.position, transform.rotation) as GameObject;
			m_bloodSplatterSpawnPos = m_headlessModelStore.GetComponent<Headless>().m_bloodSplatterAttachmentPoint;
			m_bloodSplatterTimerMax = 1.0f;
			m_bloodSplatterSpawnPosFloorHeight = 1.0f;
			m_renderObject.renderer.enabled = false;
			m_bloodSplatterDelay = 1.0f;

			KillTimerOn(0, true);
		}
	}

	public void DieByCutInHalf()
	{
		// Skipped if the enemy was already beheaded, exploded, laser-burnt or cut in half.
		if(m_cutInHalfModel && !m_cutInHalfModelStore && !m_headlessModelStore && !m_bodyExplodeStore  && !m_pfxFlamesLaserStore)
		{
			m_cutInHalfModelStore = Instantiate(m_cutInHalfModel, transform.position, transform.rotation) as GameObject;

			m_bloodSplatterTimerMax = 1.0f;
			m_bloodSplatterSpawnPosFloorHeight = 1.0f;
			m_renderObject.renderer.enabled = false;
			m_bloodSplatterDelay = 1.0f;

			KillTimerOn(0, false);
		}
	}

	public void KillTimerOn(float a_time, bool a_showBloodSplatter)
	{
		m_killTimerMax = a_time;
		m_killTimerActive = true;
		m_bloodSplatterEnabled = a_showBloodSplatter;

		// A zero time also sets m_kill at once, so the fade toward Kill begins as soon as health
		// is zero.
		if(a_time == 0)
		{
			m_kill = true;
		}
	}




	/// <summary>
	/// Marks the enemy dead and starts its removal without changing health.
	/// </summary>
	public void KillNetwork()
	{
		m_isDead = true;
		KillAllNetwork();
		return;
	}

	/// <summary>
	/// Also called on every splatter growth frame, so RemoveEnemyFromList can be called many times
	/// for one enemy.
	/// </summary>
	public void KillAllNetwork()
	{
		m_kill = true;

		GameObject.FindWithTag("Scripts").GetComponent<WaveController>().RemoveEnemyFromList(gameObject);
	}

	/// <summary>
	/// Looks up the player by tag, hands it to the PathController, starts walking and plays the
	/// attack sound.
	/// </summary>
	public void FindPlayer()
	{
		GameObject charObject = GameObject.FindWithTag("Player");
		SetPlayer(charObject, true);
		SetAnimation("walk");
		PlaySound("Attack");
	}

	/// <summary>
	/// Destroys the spawned death pieces, then the enemy object, its rigidbody, the splatter and
	/// this component; Unity runs these destroys at the end of the frame.
	/// </summary>
	public void Kill()
	{
		if(m_crossbowBoltStore)
		{
			Destroy(m_crossbowBoltStore);
		}

		if(m_pfxFlamesLaserStore)
		{
			Destroy(m_pfxFlamesLaserStore.GetComponent<ParticleEmitter>());
			Destroy(m_pfxFlamesLaserStore);
		}

		if(m_headlessModelStore)
		{
			Destroy(m_headlessModelStore);
		}

		if(m_cutInHalfModelStore)
		{
			Destroy(m_cutInHalfModelStore);
		}

		Destroy(gameObject);
		Destroy(rigidbody);
		Destroy(m_bloodSplatterStore);
		Destroy(this);
	}

	/// <summary>
	/// Skips the fade: decals are killed, the enemy leaves the wave list, and everything is
	/// destroyed this frame.
	/// </summary>
	public void KillInstantly()
	{
		for(int i=0; i<m_bloodDecals.Count; i++)
		{
			GameObject decal = m_bloodDecals[i] as GameObject;
			decal.GetComponent<Decal>().Kill();
			m_bloodDecals[i] = null;
		}

		KillAllNetwork();
		Kill();
	}

	public void Damage(GameObject a_object)
	{
		// While a melee weapon is set, this enemy deals no damage.
		if(m_hitByMeleeWeapon)
		{
			return;
		}

		if(m_player && m_damageRepeatCurrectTime > m_damageRepeatTime)
		{
			if(a_object.tag == "Player")
			{		
				// The hit sound plays only if the player is still alive after taking the damage.
				a_object.GetComponent<Player>().TakeDamage(m_damage);

				if(m_SFXHitPlayer)
				{
					if(!a_object.GetComponent<Player>().GetIsDead())
					{
						m_SFXHitPlayer.audio.PlayOneShot(m_SFXHitPlayer.audio.clip);
					}
				}
			}
			else if(a_object.tag == "EntryPoint")
			{
				a_object.GetComponent<EntryPoint>().TakeDamage(m_damage);
				// Hitting an entry point resets the PathController's time since it targeted the
				// player.
				GetComponent<PathController>().SetTimeSinceTargetedPlayer(0);
			}

			// The repeat timer restarts after every attempt that passed the checks, even when the
			// target has neither tag.
			m_damageRepeatCurrectTime = 0;
		}
	}

	void OnTriggerEnter(Collider collision)
	{
	}
}
