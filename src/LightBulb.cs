/*
 * Switches every listed light object between an on material and an off material. Each bulb starts
 * off in Awake.
 */
using UnityEngine;

public class LightBulb : MonoBehaviour {
	
	public Material m_materialOn;
	public Material m_materialOff;
	public GameObject[] m_lightObject;
	
	private void Awake(){
		LightSwitch(false);
	}
	
	public void LightSwitch(bool a_on){
		// Does nothing if no objects are listed or either material is unset.
		if(m_lightObject.Length <= 0 || m_materialOn == null || m_materialOff == null)
			return;
		
		if(a_on){
			for(int i = 0; i < m_lightObject.Length; i++){
				m_lightObject[i].renderer.material = m_materialOn;	
			}
		}else{
			for(int i = 0; i < m_lightObject.Length; i++){
				m_lightObject[i].renderer.material = m_materialOff;	
			}
		}
	}
}
