/*
 * Holds the details of a queued projectile hit through plain getters and setters: damage, the
 * projectile object, a hit status, a distance to target and the gun ID.
 */
using UnityEngine;

public class ProjectileQueuedObj 
{
	private float m_damageAmount;
	private GameObject m_projectile;
	/// <summary>
	/// These defaults stay until set: distance 0.1, gun ID -1 and an empty hit status.
	/// </summary>
	private float m_distToTarget = 0.1f;
	private int m_gunID = -1;
	private string m_hitStatus = string.Empty;

	public float GetDamageAmount()
	{
		return m_damageAmount;
	}

	public void SetDamageAmount(float a_damageAmount)
	{
		m_damageAmount = a_damageAmount;
	}

	public GameObject GetProjectile()
	{
		return m_projectile;
	}

	public void SetProjectile(GameObject a_projectile)
	{
		m_projectile = a_projectile;
	}

	public int GetGunID()
	{
		return m_gunID;
	}

	public void SetGunID(int a_gunID)
	{
		m_gunID = a_gunID;
	}

	public string GetHitStatus()
	{
		return m_hitStatus;
	}

	public void SetHitStatus(string a_hitStatus)
	{
		m_hitStatus = a_hitStatus;
	}

	public float GetDistanceToTarget()
	{
		return m_distToTarget;
	}

	public void SetDistanceToTarget(float a_distToTarget)
	{
		m_distToTarget = a_distToTarget;
	}

	/// <summary>
	/// Fills every field at once. The gun ID is read from the projectile's Projectile component, so
	/// the projectile must be non-null and must carry one.
	/// </summary>
	public void SetProjectileQueuedObj(float a_damageAmount, GameObject a_projectile, string a_hitStatus, float a_distToTarget)
	{
		SetDamageAmount(a_damageAmount);
		SetProjectile(a_projectile);
		SetHitStatus(a_hitStatus);
		SetDistanceToTarget(a_distToTarget);
		SetGunID(a_projectile.GetComponent<Projectile>().GetGunID());
	}
}
