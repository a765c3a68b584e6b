/*
 * Removes this object once it has existed for just over 0.1 seconds of scaled game time.
 */
using UnityEngine;

public class MuzzleFlashLight : MonoBehaviour 
{
	private float m_muzzleFlashLightDisplayTimer;
    private float m_muzzleFlashLightDisplayTimerMax = 0.1f;    

	void Update()
	{ 
		m_muzzleFlashLightDisplayTimer += 1.0f * Time.deltaTime; 
		
		if(m_muzzleFlashLightDisplayTimer > m_muzzleFlashLightDisplayTimerMax)
		{
			Destroy(gameObject);
			Destroy(this);
		}
	}
}
