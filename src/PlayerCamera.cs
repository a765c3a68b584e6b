/*
 * Moves the camera to follow a position passed to PositionCamera, adding a fixed offset and a
 * brief left-right shake on X. Awake caches the tagged on-screen controls and spawns a dust effect
 * as a child of the camera. Start removes the touch controls when not on mobile. Update keeps any
 * remaining thumbsticks placed at the camera and advances the shake timers that PositionCamera
 * reads.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour 
{
	GameObject m_rightThumbStick;
	GameObject m_leftThumbStick;
	GameObject m_inputBtn;
	public GameObject m_pfxDust;
	float m_pfxDustPosY = 20.0f;
	float m_pfxDustPosZ = 10.0f;

	public Vector3 m_cameraPosOffset = new Vector3(0.0f, 0.0f, -20.0f);

	bool m_shake;
	float m_shakeTimer;
	float m_shakeDurationTimer;
	float m_shakeTimerSwitch = 0.05f;
	float m_shakeDurationTimerMax = 0.4f;
	float m_shakeMovement = 0.5f;
	float m_shakeMovementVal;
	bool m_shakeToTheLeft;

	float m_cameraPosY;

	public GameObject GetInputButton()
	{
		return m_inputBtn;
	}

	/// <summary>
	/// Restarts the shake from zero with the side offset at +m_shakeMovement, so calling it
	/// mid-shake begins a full new duration.
	/// </summary>
	public void SetCameraShake (bool a_shake)
	{
		m_shake = a_shake;
		m_shakeMovementVal = m_shakeMovement;
		m_shakeTimer = 0.0f;
		m_shakeDurationTimer = 0.0f;
	}

	public void Awake()
	{
		m_cameraPosY = transform.position.y;
		m_inputBtn = GameObject.FindWithTag("InputBtn");
		m_rightThumbStick = GameObject.FindWithTag("ThumbRight");
		m_leftThumbStick = GameObject.FindWithTag("ThumbLeft");
		
		if(m_pfxDust)
		{
			// The clone replaces the prefab reference in this field and is placed 20 units below
			// and 10 along Z from the camera; parenting keeps it moving with the camera.
			m_pfxDust = Instantiate(m_pfxDust, new Vector3(transform.position.x, transform.position.y - m_pfxDustPosY, transform.position.z + m_pfxDustPosZ), m_pfxDust.transform.rotation) as GameObject;
			m_pfxDust.transform.parent = gameObject.transform;
		}
	}

	void Start () 
	{
		GameSettings gameSettings = GameObject.FindWithTag("Scripts").GetComponent<GameSettings>();

		if(!gameSettings.IsForMobile())
		{
			// Destroyed objects compare equal to null in Unity, so Update stops positioning these
			// thumbsticks from the next frame.
			Destroy(m_rightThumbStick);
			Destroy(m_leftThumbStick);
			Destroy(GameObject.FindWithTag("DropBtn"));
		}
	}

	void Update()
	{
		if(m_rightThumbStick != null)
		{
			ThumbRight c_thumbRightController = m_rightThumbStick.GetComponent<ThumbRight>();
			c_thumbRightController.PositionThumbStick(transform.position);
		}

		if(m_leftThumbStick != null)
		{
			ThumbLeft c_thumbLeftController = m_leftThumbStick.GetComponent<ThumbLeft>();
			c_thumbLeftController.PositionThumbStick(transform.position);
		}

		if(m_shake)
		{
			m_shakeDurationTimer += 1.0f * Time.deltaTime;

			if(m_shakeDurationTimer < m_shakeDurationTimerMax)
			{
				m_shakeTimer += 1.0f * Time.deltaTime;

				// With a 0.05 s switch inside a 0.4 s duration, the offset flips sign about seven
				// times before the shake stops.
				if(m_shakeTimer > m_shakeTimerSwitch)
				{
					if(m_shakeToTheLeft)
					{
						m_shakeToTheLeft = false;
					}
					else
					{
						m_shakeToTheLeft = true;
					}

					m_shakeMovementVal = -m_shakeMovementVal;
					m_shakeTimer = 0.0f;
				}
			}
			else
			{
				// PositionCamera adds the side offset only while shaking, so the camera settles
				// back once the shake ends.
				m_shake = false;
			}
		}
	}

	public void PositionCamera(Vector3 a_pos)
	{
		// Y is the camera's height at start plus the offset, so only X and Z follow the given
		// position.
		transform.position = new Vector3(a_pos.x + m_cameraPosOffset.x + (m_shake ? m_shakeMovementVal : 0.0f), m_cameraPosY + m_cameraPosOffset.y, a_pos.z + m_cameraPosOffset.z);
	}
}
