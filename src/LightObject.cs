/*
 * A light fixture that spawns its spark effect as a child at start and registers itself with
 * Lighting. Lighting calls Flicker to fire the sparks on every light change.
 */
using UnityEngine;

public class LightObject : MonoBehaviour {
	
	public GameObject m_pfxSparks;
	private GameObject m_pfxSparksStore;
	
	public GameObject m_light;
	
	void Start () {
		if(m_pfxSparks){
			 m_pfxSparksStore = GameObject.Instantiate(m_pfxSparks, this.transform.position, this.transform.rotation)as GameObject;
			 m_pfxSparksStore.transform.parent = this.transform;
		}
		
		GameObject.FindWithTag("Scripts").GetComponent<Lighting>().RegisterLight(this.gameObject);
	}
	
	public void Flicker(){
		// The sparks fire only if the spawned effect has a PFXPool.
		if(m_pfxSparksStore && m_pfxSparksStore.GetComponent<PFXPool>()){
			m_pfxSparksStore.GetComponent<PFXPool>().SetActive(true);
		}
	}
	
	
}
