/*
 * Marks a gun box spawn point: it registers itself with the GunBoxController tagged object on
 * Awake, and it switches its bulbs on request.
 */
using UnityEngine;

public class GunBoxRandomPos : MonoBehaviour {
	
	public GameObject[] m_lightBlubs;
	
	private void Awake(){
		GameObject.FindWithTag("GunBoxController").GetComponent<GunBoxController>().RegisterPosition(this.gameObject);
	}
	
	public void SwitchLights(bool a_on){
		for(int i = 0; i < m_lightBlubs.Length; i++){
			GameObject l_bulb = m_lightBlubs[i];
			// Empty bulb slots are skipped.
			if(l_bulb){
				l_bulb.GetComponent<LightBulb>().LightSwitch(a_on);	
			}
		}
	}
}
