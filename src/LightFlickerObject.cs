/*
 * Trigger zone that starts the Lighting flicker while the player is inside it. On exit it ends the
 * flicker and restores full lights.
 */
using UnityEngine;

public class LightFlickerObject : MonoBehaviour {
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){
			GameObject.FindWithTag("Scripts").GetComponent<Lighting>().SetLightsFlicker(true);
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Player"){
			GameObject.FindWithTag("Scripts").GetComponent<Lighting>().EndFlicker();
		}
	}
}
