/*
 * Tracks whether a pooled particle object is in use. While emitting, it returns itself to the pool
 * when a one-shot effect runs out of particles or a timed effect exceeds m_dieTime.
 */
using UnityEngine;

public class PFXPool : MonoBehaviour
{
	private bool m_active = false;
	public bool m_oneShotPFX = false;
	private bool m_init = false;
	public bool m_timedPFX = false;
	private float m_dieTimer = 0;
	public float m_dieTime = 10.0f;


	public bool IsActive()
	{
		return m_active;
	}

	public void SetActive( bool a_value )
	{
		particleEmitter.emit = true;
		m_active = true;
	}

	void Start()
	{
		particleEmitter.emit = false;
	}

	void Update()
	{
		if( particleEmitter.emit == true )
		{
			if( m_oneShotPFX )
			{
				if( particleEmitter.particleCount <= 0 && m_init )
				{
					Kill();
				}
				
				m_init = true;
			}
			
			if( m_timedPFX )
			{
				m_dieTimer += 1.0f * Time.deltaTime;
				if( m_dieTimer > m_dieTime )
				{
					Kill();
				}
			}		
		}
	}

	/// <summary>
	/// Only clears state; the object stays where it is rather than moving off screen.
	/// </summary>
	void Kill()
	{
		m_active = false;
		particleEmitter.emit = false;

		m_init = false;
		m_dieTimer = 0;
	}
}
