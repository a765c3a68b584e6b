using System.Collections;
using UnityEngine;

/// <summary>
/// Close range weapon, the third kind beside Gun and Drop. It runs on fuel instead of ammo: each
/// hit spends m_fuelPerShot and damages every enemy within m_reach in front of the player. A new
/// instance starts full, so the player refills it by instantiating the prefab again.
/// </summary>
public class Melee : MonoBehaviour
{
	//this is the id of the weapon, read back by the Player and by AI.SetHealth
	private int m_indexID;

	public float m_fuel = 100.0f;
	public float m_fuelPerShot = 1.0f;
	private float m_fuelStore;

	/// <summary>
	/// The timer grows at three units per second, as in Gun, so a fire rate max of 0.5 allows a
	/// hit about every sixth of a second.
	/// </summary>
	private float m_fireRate = 3.0f;
	public float m_fireRateMax = 0.5f;
	private float m_fireRateTimer;

	public float m_fireDelay = 0.5f;
	public float m_reach = 10.0f;
	public float m_damage = 1.0f;

	private bool m_beingUsed;
	private GameObject m_player;
	private GameObject m_scriptsObject;

	//enemies held by the blade, they deal no damage until they are let go
	private ArrayList m_enemiesHeld = new ArrayList();

	public Vector3 m_offsetGun = new Vector3(0, 0, 0);
	private Vector3 m_nullVector = new Vector3(0, 0, 0);
	//----------------------------------------------
	public void SetIndexID(int a_indexID)
	{
		m_indexID = a_indexID;
	}
	//----------------------------------------------
	public int GetIndexID()
	{
		return m_indexID;
	}
	//----------------------------------------------
	public void SetBeingUsed(bool a_value)
	{
		m_beingUsed = a_value;
	}
	//----------------------------------------------
	public float GetFuel()
	{
		return m_fuelStore;
	}
	//----------------------------------------------
	public bool IsOutOfFuel()
	{
		return m_fuelStore <= 0.0f;
	}
	//----------------------------------------------
	public bool IsFuelFull()
	{
		return m_fuelStore >= m_fuel;
	}
	//----------------------------------------------
	//reposition the weapon
	public void RepositionGun()
	{
		//if there is an offset then use it, it is added to the current local position
		if (m_offsetGun != m_nullVector)
		{
			Vector3 reposition = transform.localPosition;
			reposition.x += m_offsetGun.x;
			reposition.y += m_offsetGun.y;
			reposition.z += m_offsetGun.z;
			transform.localPosition = reposition;
		}

		CheckFireDelay();
	}
	//----------------------------------------------
	public void Fire(GameObject a_player, GameObject a_target)
	{
		m_player = a_player;

		if (IsOutOfFuel() || m_fireRateTimer < m_fireRateMax)
		{
			return;
		}

		m_fireRateTimer = 0.0f;

		m_fuelStore -= m_fuelPerShot;
		if (m_fuelStore < 0.0f)
		{
			m_fuelStore = 0.0f;
		}

		//every enemy in reach in front of the player, on the layer the guns hit (8)
		ArrayList enemiesHit = new ArrayList();
		RaycastHit[] hits = Physics.RaycastAll(a_player.transform.position, a_player.transform.forward, m_reach, (1 << 8));
		for (int i = 0; i < hits.Length; i++)
		{
			HitEnemy(hits[i].transform.gameObject, enemiesHit);
		}

		//the locked target is hit too when it is in reach
		if (a_target && (a_target.transform.position - a_player.transform.position).magnitude <= m_reach)
		{
			HitEnemy(a_target, enemiesHit);
		}

		//out of fuel, let go of everyone and switch weapons primary/secondary
		if (IsOutOfFuel())
		{
			HoldEnemies(new ArrayList());
			m_player.GetComponent<Player>().SwitchWeaponFocus(true, true);
		}
		else
		{
			HoldEnemies(enemiesHit);
		}

		//update players gun display too
		m_player.GetComponent<Player>().WeaponsStatsDisplay();
	}
	//----------------------------------------------
	private void HitEnemy(GameObject a_enemy, ArrayList a_enemiesHit)
	{
		AI ai = a_enemy.GetComponent<AI>();

		// Map pieces on layer 8 have no AI; each enemy is hit once per swing.
		if (!ai || ai.IsDead() || a_enemiesHit.Contains(a_enemy))
		{
			return;
		}

		ai.SetHitByMeleeWeapon(gameObject);
		ai.TakeDamage(m_damage, gameObject, "normal", m_indexID);
		a_enemiesHit.Add(a_enemy);
	}
	//----------------------------------------------
	//let go of the held enemies that are not in the new list
	private void HoldEnemies(ArrayList a_enemies)
	{
		for (int i = 0; i < m_enemiesHeld.Count; i++)
		{
			GameObject enemy = m_enemiesHeld[i] as GameObject;

			if (enemy && !a_enemies.Contains(enemy) && enemy.GetComponent<AI>())
			{
				enemy.GetComponent<AI>().SetHitByMeleeWeapon(null);
			}
		}

		m_enemiesHeld = a_enemies;
	}
	//----------------------------------------------
	private void CheckFireDelay()
	{
		//mobile
		GameObject thumbRight = GameObject.FindWithTag("ThumbRight");
		if (thumbRight)
		{
			thumbRight.GetComponent<ThumbRight>().SetFireDelay(m_fireDelay);
		}

		//xperia
		GameObject xperiaController = GameObject.FindWithTag("XperiaController");
		if (xperiaController)
		{
			xperiaController.GetComponent<XperiaControls>().SetFireDelay(m_fireDelay);
		}
	}
	//----------------------------------------------
	void Awake()
	{
		//a new weapon starts full and ready to fire
		m_fuelStore = m_fuel;
		m_fireRateTimer = m_fireRateMax;
	}
	//----------------------------------------------
	void Start()
	{
		RepositionGun();

		m_scriptsObject = GameObject.FindWithTag("Scripts");
	}
	//----------------------------------------------
	void Update()
	{
		m_fireRateTimer += m_fireRate * Time.deltaTime;

		//let go of the enemies once the weapon is put away or the player stops firing
		if (m_enemiesHeld.Count > 0)
		{
			if (!m_beingUsed || (m_scriptsObject && m_scriptsObject.GetComponent<Gameplay>().GetStoppedFiring()))
			{
				HoldEnemies(new ArrayList());
			}
		}
	}
}
