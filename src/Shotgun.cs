/*
 * A projectile that spawns a kill-radius child at start and parents it so it moves with the shot.
 * On Kill it damages enemies around that radius before the base destroys the shot.
 */
using UnityEngine;

public class Shotgun : Projectile 
{
	public GameObject m_killRadius;
	
	void Start () 
	{
		if(m_killRadius)
		{
			m_killRadius = Instantiate(m_killRadius, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
			m_killRadius.transform.parent = gameObject.transform;
		}
	}

	public override void Kill()
	{
		if(m_killRadius)
		{
			m_killRadius.GetComponent<KillRadius>().DamageSurroundEnemies();
		}

		base.Kill();
	}
}
