/*
 * Emits particles for m_dieTime seconds and then stops emission. Once the remaining particles are
 * gone, it destroys its object or, with m_dontDestroy set, disables its own timer.
 */
using UnityEngine;

public class PFXTimed : MonoBehaviour
{
	public float m_dieTime = 10.0f;
	[HideInInspector]
	public bool m_timerEnabled = true;
	private float m_dieTimer = 0;
	public bool m_dontDestroy = false;
	public bool m_disableOnInit = false;
	private GameObject m_follow = null;


	public void SetFollow(GameObject a_follow)
	{
		m_follow = a_follow;
	}

	public void Reset()
	{
		{
			m_timerEnabled = false;
			particleEmitter.emit = true;
			// Restarts the countdown from zero so a reused effect runs its full m_dieTime.
			m_dieTimer = 0;
			
			m_init = false;

			if( audio )
			{
				if( !audio.isPlaying )
				{
					audio.Play();
				}
			}
		}
	}

	private bool m_init = false;
	void Awake()
	{
		if( m_disableOnInit )
			particleEmitter.emit = false;
	}

	void Update()
	{
		if( !m_timerEnabled )
			return;

		m_dieTimer += 1.0f * Time.deltaTime;
		if( m_dieTimer > m_dieTime )
		{
			// m_init first becomes true on the first frame past m_dieTime, so removal waits at
			// least one more frame after emission stops.
			if( particleEmitter.particleCount <= 0 && m_init )
			{
				if( !m_dontDestroy )
				{
					Kill();
				}
				else
				{
					m_timerEnabled = false;
					m_dieTimer = 0;
					m_init = false;
				}
			}

			m_init = true;

			
			particleEmitter.emit = false;
		}

		if( m_follow )
			transform.position = m_follow.transform.position;
	}

	void Kill()
	{
		Object.Destroy(particleEmitter);
		Object.Destroy(gameObject);
		Object.Destroy(this);
	}
}
