/*
 * A projectile that trails a smoke effect following it and carries a kill-radius child. On Kill it
 * shakes the main camera, damages enemies around the kill radius and stops the smoke emitting,
 * then the base destroys the rocket.
 */
using UnityEngine;

public class Rocket : Projectile 
{
	public GameObject m_pfxSmoke;
	float m_pfxSmokePosOffset;
	public GameObject m_killRadius;

	void Start () 
	{
		if(m_pfxSmoke)
		{
			m_pfxSmoke = Instantiate(m_pfxSmoke, new Vector3(transform.position.x, transform.position.y - m_pfxSmokePosOffset, transform.position.z), m_pfxSmoke.transform.rotation) as GameObject;
			m_pfxSmoke.GetComponent<PFXTimed>().SetFollow(gameObject);
		}

		if(m_killRadius)
		{
			m_killRadius = Instantiate(m_killRadius, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
			m_killRadius.transform.parent = gameObject.transform;
		}
	}

	public override void Kill()
	{
		GameObject cameraObj = GameObject.FindWithTag("MainCamera");

		if(cameraObj)
		{
			cameraObj.GetComponent<PlayerCamera>().SetCameraShake(true);
		}

		if(m_killRadius)
		{
			m_killRadius.GetComponent<KillRadius>().DamageSurroundEnemies();
		}

		if(m_pfxSmoke)
		{
			// The smoke follows the rocket but is not parented to it, so destroying the rocket
			// leaves it in place; only its emission is turned off here.
			m_pfxSmoke.particleEmitter.emit = false;
		}

		base.Kill();
	}
}
