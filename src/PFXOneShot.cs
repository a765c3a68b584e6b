/*
 * Runs a particle effect until it has no live particles. It then destroys its object or, with
 * m_dontDestroy set, stops its own timer until Reset.
 */
using UnityEngine;

public class PFXOneShot : MonoBehaviour
{
	private bool m_init = false;

	[HideInInspector]
	public bool m_timerEnabled = true;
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

	void Awake()
	{
		if( m_disableOnInit )
			particleEmitter.emit = false;
	}

	void Update()
	{
		if( !m_timerEnabled )
			return;

		// m_init is set only after the first enabled Update, so the first frame, before any
		// particles exist, never triggers removal.
		if( particleEmitter.particleCount <= 0 && m_init )
		{
			if( !m_dontDestroy )
			{
				Kill();
			}
			else
			{
				m_timerEnabled = false;
				m_init = false;
			}
		}

		m_init = true;


		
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
