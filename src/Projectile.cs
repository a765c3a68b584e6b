/*
 * Moves a shot along its direction each frame until it times out, comes near a recorded hit
 * position, or enters certain triggers. It then may spawn an environment hit effect and destroys
 * itself through Kill. Callers set the direction, gun ID and hit position, some of them through
 * RPC, and read flags such as whether damage was dealt. Rocket and Shotgun override Kill to add
 * their own effects.
 */
using UnityEngine;

public class Projectile : MonoBehaviour 
{
	int m_gunID;
	public float m_damage = 1.0f;
	public int m_ammo = -1;
	public int m_clip = 15;
	public float m_reloadRate = 5.0f;
	bool m_hasCollided;
	bool m_hasCollidedWithEnemy;
	public bool m_pfxExplosionOnEnemy;
	float m_offsetExplosion;
	public bool m_maxDistance;

	Vector3 m_direction = new Vector3(0.0f, 0.0f, 0.0f);
	public float m_offScreenDistance = 70.0f;
	Vector3 m_nullVector3 = new Vector3(0.0f, 0.0f, 0.0f);
	public string m_hitStatus = "normal";

	#region NetworkStuff
	
	[RPC] public void SetDirection(Vector3 a_direction)
	{
		m_direction = a_direction;
	}
	
	[RPC] void SetPosition(Vector3 newPos)
	{
		transform.position = newPos;
	}

	#endregion NetworkStuff

	public void HasCollidedWithEnemy(bool a_hasCollided)
	{
		m_hasCollidedWithEnemy = a_hasCollided;
	}

	public void SetHasDealtDamage(bool a_value)
	{
		m_hasDealtDamage = a_value;
	}

	public bool HasDealtDamage()
	{
		return m_hasDealtDamage;
	}

	public int GetGunID()
	{
		return m_gunID;
	}

	public void SetGunID(int a_gunID)
	{
		m_gunID = a_gunID;
	}

	public void SetHitPos(Vector3 a_hitPos)
	{
		m_hitPos = a_hitPos;
	}

	string m_doubleAmmoItemID = "com.galderen.deadonarrival.doubleammo";

	/// <summary>
	/// Doubles the stored ammo when the constant object reports the item as unlocked, so 40 becomes
	/// 80 and the default -1 becomes -2; without that object the plain value is returned.
	/// </summary>
	public int GetAmmo()
	{
		GameObject constatObj = GameObject.FindWithTag("ConstantObj");
		
		if(constatObj)
		{
			if(constatObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_doubleAmmoItemID))
			{
				return m_ammo * 2;
			}
		}

		return m_ammo;
	}

	void Start () 
	{
		m_scriptsObject = GameObject.FindWithTag("Scripts");

		m_offset.x = Random.Range(-0.1f, 0.1f);
		m_offset.z = Random.Range(-0.1f, 0.1f);
	}

	float m_speed = 100.0f;
	Vector3 m_offset = new Vector3(0.0f, 0.0f, 0.0f);
	public GameObject m_player;
	public GameObject m_pfxHitEnvironment;
	GameObject m_pfxHitEnvironmentStore;
	public GameObject m_audioReload;
	GameObject m_scriptsObject;
	float m_dieTimer;
	float m_dieTime = 1.5f;
	bool m_hasDealtDamage;
	Vector3 m_hitPos = new Vector3(0.0f, 0.0f, 0.0f);
	float m_hitDistThreshold = 10.0f;

	void Update () 
	{
		m_dieTimer += 1.0f * Time.deltaTime;

		if(m_dieTimer > m_dieTime)
		{
			m_hasCollided = true;
		}

		// A zero vector means no hit position has been set, so a hit exactly at the origin is
		// never checked.
		if(m_hitPos != m_nullVector3)
		{
			Vector3 distVector = m_hitPos - transform.position;
			float distMag = distVector.magnitude;

			if(distMag < m_hitDistThreshold)
			{
				m_hasCollided = true;
			}
		}

		if(m_hasCollided)
		{
			if(!m_hasCollidedWithEnemy)
			{
				if(m_pfxHitEnvironment)
				{
					if(!m_pfxHitEnvironmentStore)
					{
						// The effect is placed at the projectile, moved toward the player by
						// m_offsetExplosion, and needs m_player to be set.
						Vector3 c_offset = m_player.transform.position - transform.position;

						m_pfxHitEnvironmentStore = Instantiate(m_pfxHitEnvironment, transform.position + c_offset.normalized * m_offsetExplosion, m_player.transform.rotation) as GameObject;
					}
				}
			}
			
			Kill();
		}
		else
		{
			// A zero direction normalizes to zero, so the projectile stays in place until
			// SetDirection is called.
			transform.position += m_direction.normalized * (m_speed * Time.deltaTime);

			// Guns 1 and 2 also take an extra step each frame of one unit along the direction plus
			// the random jitter from Start, and this step is not scaled by frame time. At 60
			// frames per second that adds about 1 unit to the 1.67-unit speed step.
			if(m_gunID == 1 || m_gunID == 2)
			{
				transform.position += (m_direction.normalized + m_offset);
			}
		}
	}

	void OnTriggerEnter (Collider collision) 
	{
		if(m_hasCollided)
			return;

		// Every trigger entry clears the enemy-hit flag, so an enemy hit flagged earlier no longer
		// stops the environment effect from spawning.
		m_hasCollidedWithEnemy = false;

		if(collision.gameObject.tag == "Player")
		{
			if(m_player)
				m_hasCollided = true;
		}
		
		if(collision.gameObject.tag == "PFXCollider")
		{
			if(collision.gameObject.GetComponent<PFXCollider>())
			{
				collision.gameObject.GetComponent<PFXCollider>().SpawnPFX();
			}
			
			m_hasCollided = true;
		}

		if(collision.gameObject.layer == 19 || collision.gameObject.layer == 14)
		{
			m_hasCollided = true;
		}
	}

	[RPC] public void SetHasCollided(bool a_value)
	{
		m_hasCollided = a_value;
	}

	public virtual void Kill()
	{
		Destroy(gameObject);
		Destroy(rigidbody);
		Destroy(this);
	}
}
