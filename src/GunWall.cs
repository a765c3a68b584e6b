/*
 * Pulses the tint alpha of this object's material between about 0 and 1 each physics step, at
 * m_flashSpeed per second.
 */
using UnityEngine;

public class GunWall : MonoBehaviour {
	private Color m_tintColor = new Color(0.32f, 0.85f, 1f, 1f);
	public float m_flashSpeed = 1;
	private bool m_decrease = true;
	
	public  void SetColor(Color a_color){
		// The alpha of a_color becomes the new starting point of the pulse.
		m_tintColor = a_color;	
	}
	
	void FixedUpdate(){
		if(m_decrease){
			m_tintColor.a -= m_flashSpeed * Time.deltaTime;
			// Alpha can pass slightly beyond 0 or 1 before the direction flips.
			if(m_tintColor.a < 0)
				m_decrease = false;
		}else{
			m_tintColor.a += m_flashSpeed * Time.deltaTime;
			if(m_tintColor.a > 1)
				m_decrease = true;
		}
		renderer.material.SetColor("_TintColor", m_tintColor);
	}
}
