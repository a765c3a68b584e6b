/*
 * Shrinks an effect's x and z scale each frame and drifts it toward its parent. It destroys itself
 * once a short minimum time has passed and the x or z scale has reached zero.
 */
using UnityEngine;

public class PFXObjectOneShot : MonoBehaviour
{
	private bool m_init = false;

	private float m_timeToShowFor = 0;
	private float m_timeToShowForMax = 0.05f;

	private GameObject m_follow = null;

	Vector3 m_scale = new Vector3(0,0,0);
	float m_scaleVal = 17.5f;
	float m_driftSpeed = 7.0f;

	public void SetFollow(GameObject a_follow)
	{
		m_follow = a_follow;
	}

	void Start()
	{
		m_scale = transform.localScale;
	}

	void Update()
	{
		// At 17.5 units per second, a starting x scale of 1 reaches zero in about 0.057 seconds; y
		// is clamped but never reduced.
		m_scale.x -= m_scaleVal * Time.deltaTime;
		if( m_scale.x < 0 )
			m_scale.x = 0;
		if( m_scale.y < 0 )
			m_scale.y = 0;
		m_scale.z -= m_scaleVal * Time.deltaTime;
		if( m_scale.z < 0 )
			m_scale.z = 0;

		transform.localScale = m_scale;





		Vector3 pos = transform.position;
		// Subtracting the direction away from the parent moves the object toward it, so a parent
		// transform is required.
		Vector3 dir = pos - transform.parent.position;
		pos = pos - ( dir.normalized * (m_driftSpeed * Time.deltaTime) );
		transform.position = pos;


		m_timeToShowFor += 1.0f * Time.deltaTime;

		if( m_timeToShowFor > m_timeToShowForMax )
		{
			if( m_scale.x <= 0 || m_scale.z <= 0)
			{
				Kill();
			}
		}

		// When a follow target is set, this runs after the drift and replaces its result.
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
