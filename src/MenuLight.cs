/*
 * Makes a menu object flicker: it stays dim for a random wait, turns bright until a second random
 * time, then dims and starts over. Each switch sets the emission colour of the renderer's shared
 * material and the intensity and range of the Light on its first child.
 */
using UnityEngine;

public class MenuLight : MonoBehaviour
{
	private	bool	m_lightsFlicker;
	
	private	float	m_flickerRandomNum;
	
	private	float	m_flickerTimer;
	
	private	float	m_flickTimerWait	= 0.28f;
	
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_flickTimerWait <= 0.0f)
		{
			m_flickTimerWait	= Random.Range(0.55f, 1.5f);
		}
		
		// Example: a wait of 1.0 and a bright limit of 2.0 give dim from 0 to 1.0 s and bright
		// from 1.0 to 2.0 s, because both are measured on the same timer.
		if (	(m_flickerTimer	> m_flickTimerWait))
		{
			
			
			if (m_flickerRandomNum <= 0.0f)
			{
				AllLightsIntensity(0.4f, new Color(1.5f, 1.5f, 1.5f), 85);
				m_flickerRandomNum	= Random.Range(1.55f, 3.5f);
			}
			
			if (m_flickerTimer > m_flickerRandomNum)
			{
				AllLightsIntensity(0.1f, new Color(0.1f, 0.1f, 0.1f), 85);
				m_flickerTimer	= 0.0f;
				m_flickerRandomNum = 0.0f;
				m_flickTimerWait = 0.0f;
			}
			
			
			
		}
		
		m_flickerTimer	+= 1.0f * Time.deltaTime;
	}
	
	private void AllLightsEnabled(bool a_value)
	{
		GameObject obj	= base.gameObject;
		
		obj.renderer.sharedMaterial.SetColor("_Emission", new Color(0.0f, 0.0f, 0.0f));
	}
	
	private void AllLightsIntensity(float a_lightIndesity, Color a_objectColor, int a_lightRange)
	{
		GameObject obj	= base.gameObject;
		
		obj.renderer.sharedMaterial.SetColor("_Emission", a_objectColor);
		
		obj.transform.GetChild(0).GetComponent<Light>().intensity	= a_lightIndesity;
		obj.transform.GetChild(0).GetComponent<Light>().range		= a_lightRange;
	}
}
