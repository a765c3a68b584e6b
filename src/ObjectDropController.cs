/*
 * Rolls random pickup drops at given positions and runs the timed power-ups they grant. DropObject
 * picks a prefab from m_dropObjects and keeps at most one live instance for each of drop IDs 1, 2
 * and 3. Pickups call ActivateBulletTime or ActivateInstantKill, and Update counts each active
 * effect down and hides its icon when it ends. The two icons share two screen spots, and
 * CheckIconPositions moves a newly relevant icon into the first spot whenever that spot's icon is
 * hidden.
 */
using UnityEngine;

public class ObjectDropController : MonoBehaviour 
{
	public GameObject[] m_dropObjects;
	public float m_dropPercentage = 5.0f;
	
	GameObject m_dropObjectBulletTime;
    GameObject m_dropObjectMaxAmmo;
    GameObject m_dropObjectInstantKill;

	bool m_bulletTimeActive;
	float m_bulletTimeTimer;

    bool m_instantKillActive;
    float m_instantKillTimer;

	public float m_bulletTimeTimerMax = 5.0f; 
    public float m_instantKillTimerMax = 10.0f;
	
	public GameObject m_iconBulletTime;
    public GameObject m_iconInstantKill;		
	
	/// <summary>
	/// Icon currently sitting in the first spot; it starts as the bullet-time icon.
	/// </summary>
	GameObject m_firstPos;
	
	public bool GetInstantKillActive()
	{ return m_instantKillActive; }
	
	void Start()
	{  
		m_iconBulletTime.renderer.enabled = false;
        m_iconInstantKill.renderer.enabled = false;
		
		m_firstPos = m_iconBulletTime;
	}

	public void ActivateBulletTime()
	{
        CheckIconPositions(m_iconBulletTime);

		m_bulletTimeActive = true;
		// The timer below uses scaled deltaTime, so at 0.4 speed the default 5 seconds last 12.5
		// real seconds.
		Time.timeScale = 0.4f;
		// Resetting here makes a second pickup during an active effect restart the full duration.
		m_bulletTimeTimer = 0;
 
		m_iconBulletTime.renderer.enabled = true;
	}

    public void ActivateInstantKill()
    {
        CheckIconPositions(m_iconInstantKill);

        m_instantKillActive = true;
        m_instantKillTimer = 0;

        m_iconInstantKill.renderer.enabled = true;
    }

    void CheckIconPositions(GameObject a_icon)
    {
        // Swaps only when the icon is not already first and the first-spot icon is hidden. For
        // example, with bullet time off, activating instant kill moves its icon into the first
        // spot, and the bullet-time icon takes its old place.
        if (m_firstPos != a_icon && !m_firstPos.renderer.enabled)
        {
            Vector3 _tmpPos = a_icon.transform.position;
            a_icon.transform.position = m_firstPos.transform.position;
            m_firstPos.transform.position = _tmpPos;
            m_firstPos = a_icon;
        }
    }

    public void DropObject(Vector3 a_dropPosition)
	{
        // Values 0 to 99 are possible, so with the default 5, rolls 0 through 5 pass, a
        // six-in-a-hundred chance.
        int _percentage = Random.Range(0, 100);
        if (_percentage <= m_dropPercentage)
		{ 	
			int _dropObjectID = Random.Range(0, m_dropObjects.Length);
			
			GameObject _drop = m_dropObjects[_dropObjectID];

            bool _alreadyDropped = false;

            // Destroyed Unity objects test false, so once a tracked pickup is collected or
            // expires, its ID can drop again; a roll matching a live one drops nothing, with no
            // reroll.
            if (m_dropObjectBulletTime && m_dropObjectBulletTime.GetComponent<ObjectDropType>().m_dropObjectID == _drop.GetComponent<ObjectDropType>().m_dropObjectID)
            {
                _alreadyDropped = true;
            }

            if (m_dropObjectMaxAmmo && m_dropObjectMaxAmmo.GetComponent<ObjectDropType>().m_dropObjectID == _drop.GetComponent<ObjectDropType>().m_dropObjectID)
            {
                _alreadyDropped = true;
            }

            if (m_dropObjectInstantKill && m_dropObjectInstantKill.GetComponent<ObjectDropType>().m_dropObjectID == _drop.GetComponent<ObjectDropType>().m_dropObjectID)
            {
                _alreadyDropped = true;
            }

            if (!_alreadyDropped)
            {
                GameObject _dropObj = Instantiate(_drop, a_dropPosition, _drop.transform.rotation) as GameObject;
                // Only IDs 1, 2 and 3 are tracked; any other ID can drop any number of times.
                if (_dropObj.GetComponent<ObjectDropType>().m_dropObjectID == 1)
                {
                    m_dropObjectBulletTime = _dropObj;
                }
                else if (_dropObj.GetComponent<ObjectDropType>().m_dropObjectID == 2)
                {
                    m_dropObjectMaxAmmo = _dropObj;
                }
                else if (_dropObj.GetComponent<ObjectDropType>().m_dropObjectID == 3)
                {
                    m_dropObjectInstantKill = _dropObj;
                }
            }
		}		
	}	
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bulletTimeActive)
		{
			m_bulletTimeTimer += 1.0f * Time.deltaTime;
			
			//End				
			if(m_bulletTimeTimer >= m_bulletTimeTimerMax)
			{
				m_bulletTimeActive = false;
				Time.timeScale = 1.0f;
				m_bulletTimeTimer = 0;
				
				m_iconBulletTime.renderer.enabled = false;

                // With the bullet-time icon just hidden, the instant-kill icon moves into the
                // first spot if it is not already there.
                CheckIconPositions(m_iconInstantKill);
			}
		}

        if (m_instantKillActive)
        {
            m_instantKillTimer += 1.0f * Time.deltaTime;

            //End				
            if (m_instantKillTimer >= m_instantKillTimerMax)
            {
                m_instantKillActive = false;
                m_instantKillTimer = 0;

                m_iconInstantKill.renderer.enabled = false;

                CheckIconPositions(m_iconBulletTime);
            }
        }
	}
}
