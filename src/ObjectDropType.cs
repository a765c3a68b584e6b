/*
 * Runs a pickup that spins, flashes near the end of its life and removes itself after
 * m_onScreenTimeMax seconds unless the player touches it first. Touching applies the effect for
 * its drop ID: 1 and 3 start timed effects on the ObjectDropController, and 2 refills the player's
 * ammo. It then spawns the optional sound and voice objects and goes through Kill, which also
 * spawns the pickup effect.
 */
using UnityEngine;

public class ObjectDropType : MonoBehaviour 
{
	public int m_dropObjectID;
	GameObject m_ObjectDropController;
	
	float m_onScreenTime;
	float m_onScreenTimeMax = 12.0f;
	float m_onScreenTimeFlash = 3.0f;
	
	public float m_flashSpeed = 1.0f;
	Color m_tintColor = new Color(1.0f, 0.27f, 0.0f, 1.0f);
	bool m_decrease = true;
	
	public bool m_rotateUp = true;
	
	public GameObject m_pickupPFX;
	public GameObject m_SFXPickup;
	
	public GameObject m_audioVoiceOver;

    // Use this for initialization
    void Start () 
	{
        // If no controller is found, ActivateObject returns early and touching the pickup does
        // nothing.
        m_ObjectDropController = GameObject.FindWithTag("ObjectDropController");
	}
	
	public void ActivateObject()
	{
        if (!m_ObjectDropController)
        {
            return;
        }

		//Bullet Time
		if(m_dropObjectID == 1)
		{
			m_ObjectDropController.GetComponent<ObjectDropController>().ActivateBulletTime();
		}		
		//Max Ammo
		else if(m_dropObjectID == 2)
		{
			// Needs an object tagged Player that carries a Player component.
			GameObject _playerObj = GameObject.FindWithTag("Player");
			_playerObj.GetComponent<Player>().MaxAmmo();
		}
        //Instant Kill
        else if (m_dropObjectID == 3)
        {
            m_ObjectDropController.GetComponent<ObjectDropController>().ActivateInstantKill();
        }

        if (m_SFXPickup)
        {
            Instantiate(m_SFXPickup, transform.position, transform.rotation);
        }
        if (m_audioVoiceOver)
        {
            Instantiate(m_audioVoiceOver, transform.position, transform.rotation);
        }

        Kill();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(m_rotateUp)
		{
			transform.Rotate(Vector3.up, (15 * Time.deltaTime));
		}
		else
		{
			transform.Rotate(Vector3.forward, (15 * Time.deltaTime));
		}
		
		//Timer
		m_onScreenTime += 1.0f * Time.deltaTime;
		
		//Icon Flashing
		if(m_onScreenTime > (m_onScreenTimeMax - m_onScreenTimeFlash))
		{
			if(m_decrease)
			{
				// Alpha slides at m_flashSpeed per second and reverses after crossing 0 or 1, so
				// at speed 1 each fade takes about a second.
				m_tintColor.a -= m_flashSpeed * Time.deltaTime;
				
				if(m_tintColor.a < 0.0f)
				{
					m_decrease = false;
				}
			}
			else
			{
				m_tintColor.a += m_flashSpeed * Time.deltaTime;
				
				if(m_tintColor.a > 1.0f)
				{
					m_decrease = true;
				}
			}
			
			// The material must expose a _TintColor property for the flash to show.
			renderer.material.SetColor("_TintColor", m_tintColor);
		}		
		
		//Kill
		if(m_onScreenTime > m_onScreenTimeMax)
		{
			// Expiry also goes through Kill, so the pickup effect spawns even when the pickup is
			// not collected.
			Kill();
		}
	}
	
	void Kill()
	{
		if(m_pickupPFX)
		{
			Instantiate(m_pickupPFX, transform.position, transform.rotation);
		}
		
		Destroy(gameObject);
		Destroy(this);
	}
	
	void OnTriggerEnter(Collider a_object)
    {
        if (a_object.tag == "Player")
        {
			ActivateObject();            
        }
    }
}
